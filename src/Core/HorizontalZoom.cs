/*
 * Animates only the chart's XZoom, from its value at construction to a target, starting
 * immediately; YZoom is not touched.
 */
using System;
using ZalmeNia.Charts;

namespace ZalmeNia.Core {
    public class HorizontalZoom<T> : PercentAnimation where T : class, IData {
        private ChartBase<T> chartBase;
        private double xZoom = 0;
        private double xTo = 0;

        public HorizontalZoom(ChartBase<T> chartBase_, double xToZoom)
            : this(chartBase_, xToZoom, null) {
        }
        public HorizontalZoom(ChartBase<T> chartBase_, double xToZoom, Action callback)
            : base() {
            chartBase = chartBase_;
            xZoom = chartBase_.XZoom;
            xTo = xToZoom;
            Start(callback);
        }

        /// <summary>
        /// Linear: from 1 to 2, rate 0.25 sets XZoom to 1.25.
        /// </summary>
        public override void UpdatePercent(double rate) {
            chartBase.XZoom = xZoom + (xTo - xZoom) * rate;
        }
    }
}
