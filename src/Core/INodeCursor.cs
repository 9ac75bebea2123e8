/*
 * Extends the ICursor contract with imethod_5, which returns an eval_c4.
 */
namespace ZalmeNia.Core {
public interface INodeCursor : ICursor
{

	eval_c4 imethod_5();
}
}
