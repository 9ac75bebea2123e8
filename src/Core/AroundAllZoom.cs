/*
 * Animates both zoom factors of a chart from their current values to target values, starting as
 * soon as the object is constructed.
 */
using System;
using ZalmeNia.Charts;

namespace ZalmeNia.Core {
    public class AroundAllZoom<T> : PercentAnimation where T : class, IData {
        private ChartBase<T> chartBase;
        private double xZoom = 0;
        private double xTo = 0;
        private double yZoom = 0;
        private double yTo = 0;

        public AroundAllZoom(ChartBase<T> chartBase_, double xToZoom, double yToZoom)
            : this(chartBase_, xToZoom, yToZoom, null) {
        }
        public AroundAllZoom(ChartBase<T> chartBase_, double xToZoom, double yToZoom, Action callback)
            : base() {
            chartBase = chartBase_;
            // Starting zooms are read before Start, so interpolation begins from the chart's state
            // at construction.
            xZoom = chartBase_.XZoom;
            xTo = xToZoom;
            yZoom = chartBase_.YZoom;
            yTo = yToZoom;
            Start(callback);
        }

        /// <summary>
        /// Linear: rate 0 gives the start and 1 the target; from 1 to 3, rate 0.5 sets 2.
        /// </summary>
        public override void UpdatePercent(double rate) {
            chartBase.XZoom = xZoom + (xTo - xZoom) * rate;
            chartBase.YZoom = yZoom + (yTo - yZoom) * rate;
        }
    }
}
