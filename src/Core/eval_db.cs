/*
 * Animates one node's bounds: the constructor records its current rectangle, and each
 * UpdatePercent call interpolates location and size linearly toward the target rectangle.
 */
using System.Windows;

namespace ZalmeNia.Core
{
    /// <summary>
    /// Moves and resizes a node from its bounds at construction to the bounds given.
    /// </summary>
    internal class eval_db : PercentAnimation
    {
        private readonly Node node;
        private readonly Rect fromBounds;
        private readonly Rect toBounds;

        internal eval_db(Node node, Rect bounds)
        {
            this.node = node;
            // The start bounds are taken once here, so they are the node's bounds when the
            // animation is built.
            this.fromBounds = new Rect(node.X, node.Y, node.Width, node.Height);
            this.toBounds = bounds;
        }

        public override void UpdatePercent(double rate)
        {
            // Rate 0 gives the start bounds and 1 the target; X from 10 to 50 at rate 0.25 gives
            // 10 + 40 × 0.25 = 20.
            this.node.SetLocation(this.fromBounds.X + (this.toBounds.X - this.fromBounds.X) * rate, this.fromBounds.Y + (this.toBounds.Y - this.fromBounds.Y) * rate);
            this.node.SetSize(this.fromBounds.Width + (this.toBounds.Width - this.fromBounds.Width) * rate, this.fromBounds.Height + (this.toBounds.Height - this.fromBounds.Height) * rate);
        }
    }
}
