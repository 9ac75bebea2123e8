namespace ZalmeNia.Core {
using System.Runtime.CompilerServices;

/// <summary>
/// Position and size of a node in a layout. eval_ae moves the node and eval_af resizes it.
/// </summary>
public interface INodeLayout
{
	[SpecialName]
	double imethod_0();
	[SpecialName]
	double imethod_1();
	[SpecialName]
	double eval_ab();
	[SpecialName]
	double eval_aa();
	void eval_ae(double x, double y);
	void eval_af(double width, double height);
}
}
