/*
 * An ILayouter that also exposes an accessor pair, eval_a7 and eval_a8, to read and assign another
 * ILayouter.
 */
namespace ZalmeNia.Core {
using System.Runtime.CompilerServices;

public interface ILayoutStage : ILayouter
{

	[SpecialName]
	ILayouter eval_a7();
	[SpecialName]
	void eval_a8(ILayouter layouter);
}
}
