namespace ZalmeNia.Core {
using System.Runtime.CompilerServices;

/// <summary>
/// Edge geometry in a layout: source and target points plus indexed bend points.
/// </summary>
public interface IEdgeLayout
{
	[SpecialName]
	eval_ax GetSourcePoint();
	[SpecialName]
	void SetSourcePoint(eval_ax point);
	[SpecialName]
	eval_ax GetTargetPoint();
	[SpecialName]
	void SetTargetPoint(eval_ax point);
	int PointCount();
	eval_ax GetPoint(int index);
	/// <summary>
	/// Points are addressed by index from 0 to PointCount() - 1.
	/// </summary>
	void SetPoint(int index, double x, double y);
	void AddPoint(double x, double y);
	void ClearPoints();
}
}
