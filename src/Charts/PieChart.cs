/*
 * Pie chart model that turns each published data item into a PieChartData record and lays the
 * records out either as angular slices or as consecutive fractions of a line. ValidateModel makes
 * two passes. The first stores each value and color and sums them; the second derives proportions,
 * which needs the finished sum. Type picks the layout: "line" fills TotalProportion, and every
 * other value fills StartAngle and Arc. Each public setter stores the new value and then
 * dispatches a property change event with the old and new values, and PieChartItem reads these
 * properties when it draws.
 */
using System;
using System.Windows;
using ZalmeNia.Core;

namespace ZalmeNia.Charts {
    public class PieChart<TData> : ChartBase<TData> where TData : class, IData {
        /// <summary>
        /// Total of all item values from the last ValidateModel run; zero until the first run.
        /// </summary>
        private double sum = 0;

        public PieChart()
            : this(new DataBox<TData>()) {
        }

        private String type = Defaults.PIECHART_TYPE;

        private double selectOffset = Defaults.PIECHART_SELECT_OFFSET;

        private double lineRate = Defaults.PIECHART_LINE_RATE;

        private double donutRate = Defaults.PIECHART_DONUT_RATE;

        private double startAngle = Defaults.PIECHART_START_ANGLE;

        private double valuePosition = Defaults.PIECHART_VALUE_POSITION;

        private double innerDarkerRadius = Defaults.PIECHART_INNER_DARKER_RADIUS;

        private double outerBrighterRadius = Defaults.PIECHART_OUTER_BRIGHTER_RADIUS;

        public PieChart(DataBox<TData> dataBox)
            : base(dataBox) {
            // Both gaps use the default select offset rather than the SelectOffset property, so a
            // later change to SelectOffset leaves these gaps as they were.
            this.XGap = Defaults.PIECHART_SELECT_OFFSET * 1.5;
            this.YGap = Defaults.PIECHART_SELECT_OFFSET * 1.5;
        }

        public double Sum {
            get {
                return sum;
            }
        }

        public override void ValidateModel() {
            // Reset so that repeated validation does not add onto the totals of earlier runs.
            sum = 0;
            foreach(TData item in PublishedDatas) {
                double value = GetValue(item);
                AddChartInfo(item, new PieChartData<TData>() { Data = item, Value = value, Color = GetColor(item) });
                sum += value;
            }
            double startAngle_ = startAngle;
            double totalProportion_ = 0;
            // The second pass needs the complete sum. Example: values 1 and 3 give proportions
            // 0.25 and 0.75. In line mode TotalProportion is then 0 and 0.25; otherwise the arcs
            // are π/2 and 3π/2 radians, and the second starts at startAngle plus π/2.
            foreach(TData item in PublishedDatas) {
                PieChartData<TData> data = (PieChartData<TData>)GetChartInfo(item);
                // A zero total gives every item proportion 0 instead of a division by zero.
                data.Proportion = sum == 0 ? 0 : data.Value / sum;
                if(type == "line") {
                    data.TotalProportion = totalProportion_;
                    totalProportion_ += data.Proportion;
                } else {
                    data.StartAngle = startAngle_;
                    data.Arc = data.Proportion * Math.PI * 2;
                    startAngle_ += data.Arc;
                }
            }
        }

        /// <summary>
        /// Returns the area items draw in: the zoomed actual size less XGap and YGap on each side,
        /// clamped at zero, then passed with half the select offset to eval_a4.eval_a. Example:
        /// width 200, XZoom 1 and XGap 15 give a width of 170 before that call. A zero actual width
        /// or height returns the default Rect, whose zero size makes the items skip drawing.
        /// </summary>
        protected internal override Rect CalculateBackgroundRect() {
            if(ActualWidth == 0 || ActualHeight == 0) {
                return default(Rect);
            }
            double rectWidth = this.ActualWidth * XZoom - this.XGap * 2;
            double rectHeight = this.ActualHeight * YZoom - this.YGap * 2;
            if(rectWidth < 0) {
                rectWidth = 0;
            }
            if(rectHeight < 0) {
                rectHeight = 0;
            }
            Rect rect_ = new Rect(this.XGap, this.YGap, rectWidth, rectHeight);
            eval_a4.eval_a(ref rect_, selectOffset / 2, selectOffset / 2);
            return rect_;
        }

        /// <summary>
        /// Type of item created for each data entry of this chart.
        /// </summary>
        protected internal override Type ChartItemClass {
            get {
                return typeof(PieChartItem<TData>);
            }
        }

        /// <summary>
        /// PieChartItem draws shapes only for "oval", "circle", "donut", "ovalDonut" and "line";
        /// any other string still gets angles in ValidateModel but draws no shape. Like every
        /// setter here, this one fires its event even when the value is unchanged.
        /// </summary>
        public String Type {
            get {
                return type;
            }
            set {
                String oldValue = type;
                this.type = value;
                DispatchPropertyChangeEvent("Type", oldValue, value);
            }
        }

        public double SelectOffset {
            get {
                return selectOffset;
            }
            set {
                double oldValue = selectOffset;
                this.selectOffset = value;
                DispatchPropertyChangeEvent("SelectOffset", oldValue, value);
            }
        }

        /// <summary>
        /// Bar thickness in line mode, as a fraction of the plot height.
        /// </summary>
        public double LineRate {
            get {
                return lineRate;
            }
            set {
                double oldValue = lineRate;
                this.lineRate = value;
                DispatchPropertyChangeEvent("LineRate", oldValue, value);
            }
        }

        /// <summary>
        /// Radius of the donut hole, as a fraction of the outer radius.
        /// </summary>
        public double DonutRate {
            get {
                return donutRate;
            }
            set {
                double oldValue = donutRate;
                this.donutRate = value;
                DispatchPropertyChangeEvent("DonutRate", oldValue, value);
            }
        }

        /// <summary>
        /// Angle in radians where the first slice begins; the second pass of ValidateModel advances
        /// from it slice by slice.
        /// </summary>
        public double StartAngle {
            get {
                return startAngle;
            }
            set {
                double oldValue = startAngle;
                this.startAngle = value;
                DispatchPropertyChangeEvent("StartAngle", oldValue, value);
            }
        }

        /// <summary>
        /// Where value labels sit: a fraction of the radius for pies, of the ring width for donuts,
        /// and of the bar height in line mode.
        /// </summary>
        public double ValuePosition {
            get {
                return valuePosition;
            }
            set {
                double oldValue = valuePosition;
                this.valuePosition = value;
                DispatchPropertyChangeEvent("ValuePosition", oldValue, value);
            }
        }

        /// <summary>
        /// Width of the darker inner donut band: a value above 1 is taken as pixels, and a value up
        /// to 1 as a fraction of the radius.
        /// </summary>
        public double InnerDarkerRadius {
            get {
                return innerDarkerRadius;
            }
            set {
                double oldValue = innerDarkerRadius;
                this.innerDarkerRadius = value;
                DispatchPropertyChangeEvent("InnerDarkerRadius", oldValue, value);
            }
        }

        /// <summary>
        /// Width of the brighter outer donut band, read the same way as InnerDarkerRadius.
        /// </summary>
        public double OuterBrighterRadius {
            get {
                return outerBrighterRadius;
            }
            set {
                double oldValue = outerBrighterRadius;
                this.outerBrighterRadius = value;
                DispatchPropertyChangeEvent("OuterBrighterRadius", oldValue, value);
            }
        }
    }
}
