using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ZalmeNia.Core
{
    /// <summary>
    /// Animates the offsets of a scroll viewer.
    /// </summary>
    public class ScrollOffsetAnimation : PercentAnimation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScrollOffsetAnimation"/> class.
        /// </summary>
        /// <param name="scrollViewer">The scroll viewer.</param>
        /// <param name="horizontalOffset">The target horizontal offset.</param>
        /// <param name="verticalOffset">The target vertical offset.</param>
        public ScrollOffsetAnimation(ScrollViewer scrollViewer, Double horizontalOffset, Double verticalOffset)
            : base()
        {
            this.scrollViewer = scrollViewer;
            // The start offsets are captured when the animation is constructed, not when it
            // starts, so a scroll in between makes the first frame jump back.
            this.fromHorizontalOffset = scrollViewer.HorizontalOffset;
            this.fromVerticalOffset = scrollViewer.VerticalOffset;
            this.toHorizontalOffset = horizontalOffset;
            this.toVerticalOffset = verticalOffset;
        }
        /// <summary>
        /// Moves the offsets to the given rate of the way.
        /// </summary>
        /// <param name="rate">The rate.</param>
        public override void UpdatePercent(double rate)
        {
            // Linear interpolation between start and target. For example, from 100 to 300 at rate
            // 0.25 gives 100 + 200 * 0.25 = 150. Rate 0 gives the start and rate 1 gives the
            // target.
            this.scrollViewer.ScrollToHorizontalOffset(fromHorizontalOffset + (this.toHorizontalOffset - fromHorizontalOffset) * rate);
            this.scrollViewer.ScrollToVerticalOffset(this.fromVerticalOffset + (this.toVerticalOffset - this.fromVerticalOffset) * rate);
        }
        private ScrollViewer scrollViewer;
        private Double fromHorizontalOffset;
        private Double fromVerticalOffset;
        private Double toHorizontalOffset;
        private Double toVerticalOffset;
    }
}
