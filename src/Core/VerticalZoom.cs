/*
 * Animates only the chart's YZoom, from its value at construction to a target, starting
 * immediately; XZoom is not touched.
 */
using System;
using ZalmeNia.Charts;

namespace ZalmeNia.Core {
    public class VerticalZoom<T> : PercentAnimation where T : class, IData {
        private ChartBase<T> chartBase;
        private double yZoom = 0;
        private double yTo = 0;

        public VerticalZoom(ChartBase<T> chartBase_, double yToZoom)
            : this(chartBase_, yToZoom, null) {
        }
        public VerticalZoom(ChartBase<T> chartBase_, double yToZoom, Action callback)
            : base() {
            chartBase = chartBase_;
            yZoom = chartBase_.YZoom;
            yTo = yToZoom;
            Start(callback);
        }

        /// <summary>
        /// Linear: from 2 down to 1, rate 0.5 sets YZoom to 1.5.
        /// </summary>
        public override void UpdatePercent(double rate) {
            chartBase.YZoom = yZoom + (yTo - yZoom) * rate;
        }
    }
}
