namespace ZalmeNia.Core
{
	/// <summary>
	/// Animation contract whose running object is obtained through GetAnimator.
	/// </summary>
	public interface IAnimation : eval_c7
	{
		eval_c4 GetAnimator();
	}
}
