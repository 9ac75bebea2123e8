namespace ZalmeNia.Core {
using System.Runtime.CompilerServices;

/// <summary>
/// Lays out a graph. Call CanLayout before DoLayout.
/// </summary>
public interface ILayouter
{
	void DoLayout(eval_b0 graph);
	bool CanLayout(eval_b0 graph);
}
}
