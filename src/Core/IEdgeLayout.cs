namespace ZalmeNia.Core {
using System.Runtime.CompilerServices;

/// <summary>
/// Edge geometry in a layout: source and target points plus indexed bend points.
/// </summary>
public interface IEdgeLayout
{
	[SpecialName]
	Vector2d eval_i();
	[SpecialName]
	void eval_j(Vector2d point);
	[SpecialName]
	Vector2d eval_k();
	[SpecialName]
	void eval_l(Vector2d point);
	int eval_n();
	Vector2d eval_m(int index);
	/// <summary>
	/// Points are addressed by index from 0 to eval_n() - 1.
	/// </summary>
	void eval_o(int index, double x, double y);
	void eval_p(double x, double y);
	void eval_q();
}
}
