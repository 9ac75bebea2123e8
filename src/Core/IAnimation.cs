namespace ZalmeNia.Core
{
	/// <summary>
	/// Animation contract whose running object is obtained through GetAnimator.
	/// </summary>
	public interface IAnimation : ICursor
	{
		Vector2d imethod_4();
	}
}
