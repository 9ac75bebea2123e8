namespace ZalmeNia.Core
{
	/// <summary>
	/// Cursor over the points of a path; imethod_4 gives the current point.
	/// </summary>
	public interface IAnimation : ICursor
	{
		Vector2d imethod_4();
	}
}
