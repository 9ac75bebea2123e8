/*
 * Extends the ICursor contract with imethod_4, which returns an eval_dg.
 */
namespace ZalmeNia.Core {
public interface IEdgeCursor : ICursor
{

	eval_dg imethod_4();
}
}
