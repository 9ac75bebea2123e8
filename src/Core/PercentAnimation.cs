namespace ZalmeNia.Core
{
    /// <summary>
    /// Animation whose subclasses move a value the given rate of the way from its start to its
    /// target.
    /// </summary>
    public abstract class PercentAnimation : Animation
    {
        public abstract void UpdatePercent(double rate);

        public sealed override void AdjustProperty(double percent)
        {
            this.UpdatePercent(percent);
        }
    }
}
