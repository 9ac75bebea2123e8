/*
 * Declares imethod_0, which takes an al argument and returns an INodeCursor; eval_q aliases
 * INodeCursor.
 */
using eval_q = ZalmeNia.Core.INodeCursor;
namespace ZalmeNia.Core {
public interface ICreator
{

	INodeCursor imethod_0(al source);
}
}
