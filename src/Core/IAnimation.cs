using eval_c7 = ZalmeNia.Core.ICursor;
namespace ZalmeNia.Core
{
	/// <summary>
	/// Cursor over the points of a path; imethod_4 gives the current point.
	/// </summary>
	public interface IAnimation : eval_c7
	{
		Vector2d imethod_4();
	}
}
