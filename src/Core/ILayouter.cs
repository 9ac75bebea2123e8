namespace ZalmeNia.Core {
using System.Runtime.CompilerServices;

/// <summary>
/// Lays out a graph. Call eval_y before eval_z.
/// </summary>
public interface ILayouter
{
	void eval_z(eval_b0 graph);
	bool eval_y(eval_b0 graph);
}
}
