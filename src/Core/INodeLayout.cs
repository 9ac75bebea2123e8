namespace ZalmeNia.Core {
using System.Runtime.CompilerServices;

/// <summary>
/// Position and size of a node in a layout. SetLocation moves the node and SetSize resizes it.
/// </summary>
public interface INodeLayout
{
	[SpecialName]
	double GetX();
	[SpecialName]
	double GetY();
	[SpecialName]
	double GetWidth();
	[SpecialName]
	double GetHeight();
	void SetLocation(double x, double y);
	void SetSize(double width, double height);
}
}
