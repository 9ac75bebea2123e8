namespace ZalmeNia.Core
{
    /// <summary>
    /// Keeps the node animation that runs now, so a new move or layout can stop it first.
    /// </summary>
    internal static class eval_c0
    {
        private static Animation current;

        internal static void smethod_0(Animation animation)
        {
            current = animation;
        }

        /// <summary>
        /// Stops the current animation where it is; its finish function still runs.
        /// </summary>
        internal static void eval_a()
        {
            Animation animation = current;
            current = null;
            if (animation != null)
            {
                animation.Stop();
            }
        }
    }
}
