/*
 * An empty interface extending IElement; it adds no members.
 */
namespace ZalmeNia
{
    public interface ISubNetwork : IElement
    {
    }
}
