namespace ZalmeNia.Core {
using System.Runtime.CompilerServices;

/// <summary>
/// Layouter that wraps a core layouter.
/// </summary>
public interface ILayoutStage : ILayouter
{

	[SpecialName]
	ILayouter GetCoreLayouter();
	[SpecialName]
	void SetCoreLayouter(ILayouter layouter);
}
}
