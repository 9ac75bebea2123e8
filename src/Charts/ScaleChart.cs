/*
 * Computes a y value span from the items' values and draws the scale, columns' labels and axes
 * behind a chart's content. CommonValidateModel builds one ScaleChartData per published item,
 * widens min and max over its values, then calls InitRange and InitValuesProportion, so Reset has
 * to run first or bounds and columnCount carry over from the last pass. CalculateBackgroundRect
 * measures the y scale texts, the axis texts and the x scale texts and shrinks the base rect by
 * them. UpdateBackground then draws into backgroundPanel with the same scale values, placing each
 * value through Skyline, ValidHeight and range.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using ZalmeNia.Core;

namespace ZalmeNia.Charts {
    /// <summary>
    /// Chart with a y scale from min to max and columns along x. The background rect is what is
    /// left after the y scale texts and the y axis text on the left and the x scale texts and the x
    /// axis text below; the background draws the y scale lines and texts, the x scale texts and
    /// both axes.
    /// </summary>
    public abstract class ScaleChart<TData> : ChartBase<TData> where TData : class, IData {
        /// <summary>
        /// Bounds of the scale, shared with the chart layouts: Reset seeds them,
        /// CommonValidateModel widens them and InitRange pads min.
        /// </summary>
        internal double min;
        internal double max;
        /// <summary>
        /// max minus min after InitRange; it is 0 when nothing lies away from zero, and it can be
        /// zero or negative when a lower limit is at or above max.
        /// </summary>
        internal double range;
        /// <summary>
        /// Number of value slots in the longest values list; it only grows inside
        /// CommonValidateModel.
        /// </summary>
        internal int columnCount;

        /// <summary>
        /// NaN means no limit; IsValidUpperLimit and IsValidLowerLimit also treat an infinity as no
        /// limit.
        /// </summary>
        private double upperLimit = double.NaN;
        private double lowerLimit = double.NaN;

        private string xAxisText;
        private Color xAxisTextColor;
        private FontFamily xAxisTextFont;
        private Color xAxisLineColor;
        private double xAxisLineWidth;

        private string yAxisText;
        private Color yAxisTextColor;
        private FontFamily yAxisTextFont;
        private Color yAxisLineColor;
        private double yAxisLineWidth;

        private IList<string> xScaleTexts;
        private FontFamily xScaleTextFont;
        private Color xScaleTextColor;
        private string xScaleTextOrientation;

        private bool yScaleTextVisible;
        private Color yScaleTextColor;
        private FontFamily yScaleTextFont;
        private Color yScaleLineColor;
        private double yScaleLineWidth;
        private double yScaleValueGap;
        private double yScalePixelGap;
        private bool yScaleMinTextVisible;

        /// <summary>
        /// Space between the scale texts and what they label.
        /// </summary>
        private const double TEXT_GAP = 3;

        protected ScaleChart(DataBox<TData> dataBox) : base(dataBox) {
        }

        /// <summary>
        /// Both ends start at 0, so zero is always inside the computed span unless an explicit
        /// limit replaces it.
        /// </summary>
        protected void Reset() {
            // Zeroed here because CommonValidateModel only raises it.
            this.columnCount = 0;
            this.max = 0;
            this.min = 0;
            // With a limit the end is fixed, and CommonValidateModel never moves it even for
            // values beyond it.
            if(this.IsValidUpperLimit) {
                this.max = this.upperLimit;
            }
            if(this.IsValidLowerLimit) {
                this.min = this.lowerLimit;
            }
        }

        /// <summary>
        /// Pads the lower bound by 10% of the span when no lower limit is fixed, the same way as
        /// the x range of BubbleChart. Example: min 0 and max 50 give min -5 and range 55.
        /// </summary>
        protected void InitRange() {
            if(!this.IsValidLowerLimit) {
                // max at or below min happens, for example, with an upper limit of -5, no lower
                // limit and no value under 0: min 0 becomes -5 - 0.5 = -5.5, then -5.55 after the
                // padding, so range is 0.55; with max 0 this gives min 0 and range 0.
                if(this.min >= this.max) {
                    this.min = this.max - Math.Abs(this.max) * 0.1;
                }
                this.min -= (this.max - this.min) * 0.1;
            }
            // With a lower limit there is no padding, so range is simply max minus the limit.
            this.range = this.max - this.min;
        }

        /// <summary>
        /// Proportions are the values divided by the range, one per value to keep indexes aligned.
        /// A NaN value and a zero range give 0, which the layouts skip as a gap.
        /// </summary>
        protected void InitValuesProportion() {
            // Proportions are appended, not cleared, so each info needs a fresh list, as
            // CommonValidateModel gives it.
            foreach(TData data in this.PublishedDatas) {
                ScaleChartData<TData> info = (ScaleChartData<TData>)this.GetChartInfo(data);
                foreach(double value in info.Values) {
                    // The proportion is measured from zero, not from min, to match Skyline as the
                    // y of 0: with range 55 a value of 50 gives about 0.909 and -5 gives about
                    // -0.091.
                    info.Proportions.Add(this.range == 0 || double.IsNaN(value) ? 0 : value / this.range);
                }
            }
        }

        /// <summary>
        /// Several values per item, one column per value index: columnCount grows to the longest
        /// values list, and min and max widen over all values unless a limit is set.
        /// </summary>
        protected void CommonValidateModel() {
            // Counts the items in PublishedDatas order; it becomes each info's Index.
            int x = 0;
            foreach(TData data in this.PublishedDatas) {
                IList<double> values = this.GetValues(data);
                // A null list is taken as empty: the item still gets an info but adds no columns
                // and no proportions.
                if(values == null) {
                    values = new List<double>();
                }
                if(values.Count > this.columnCount) {
                    this.columnCount = values.Count;
                }
                // InitInfo runs before AddChartInfo, so an override fills its attributes before
                // the info is stored.
                ScaleChartData<TData> info = new ScaleChartData<TData>() { Data = data, Values = values, Proportions = new List<double>(), Color = this.GetColor(data), Index = x };
                this.InitInfo(data, info);
                this.AddChartInfo(data, info);
                foreach(double value in values) {
                    // A NaN is left out of the bounds but stays in Values, so its proportion 0
                    // keeps the later indexes aligned.
                    if(double.IsNaN(value)) {
                        continue;
                    }
                    // Only an end without a limit widens; with both limits set the loop changes
                    // nothing.
                    if(!this.IsValidUpperLimit && value > this.max) {
                        this.max = value;
                    }
                    if(!this.IsValidLowerLimit && value < this.min) {
                        this.min = value;
                    }
                }
                ++x;
            }
            // InitRange must come first, because the proportions divide by the padded range.
            this.InitRange();
            this.InitValuesProportion();
        }

        /// <summary>
        /// Lets a chart add its drawing attributes to the info of one item.
        /// </summary>
        internal virtual void InitInfo(TData data, ScaleChartData<TData> info) {
        }

        protected bool IsValidUpperLimit {
            get {
                return !double.IsNaN(this.upperLimit) && !double.IsInfinity(this.upperLimit);
            }
        }

        protected bool IsValidLowerLimit {
            get {
                return !double.IsNaN(this.lowerLimit) && !double.IsInfinity(this.lowerLimit);
            }
        }

        public int ColumnCount {
            get { return this.columnCount; }
        }

        /// <summary>
        /// Columns are one width wide with half a width before each and after the last, so n
        /// columns take 1.5n + 0.5 widths.
        /// </summary>
        public double ColumnWidth {
            get {
                Rect? rect = this.BackgroundRect;
                // Example: 4 columns in a rect 650 wide give 650 / 6.5 = 100 per column.
                return rect.HasValue ? rect.Value.Width / (this.columnCount * 1.5 + 0.5) : 0;
            }
        }

        /// <summary>
        /// The height from min to max.
        /// </summary>
        public double ValidHeight {
            get {
                Rect? rect = this.BackgroundRect;
                return rect.HasValue ? rect.Value.Height : 0;
            }
        }

        /// <summary>
        /// The y of value 0: max lies at the top of the background rect and min at its bottom.
        /// </summary>
        public double Skyline {
            get {
                Rect? rect = this.BackgroundRect;
                if(!rect.HasValue) {
                    return 0;
                }
                // Example: Y 10, height 110, max 50 and range 55 give 10 + 110 * 50 / 55 = 110,
                // and min -5 then sits at 120, the bottom; a negative max puts the y of 0 above
                // the rect.
                return this.range == 0 ? rect.Value.Bottom : rect.Value.Y + rect.Value.Height * this.max / this.range;
            }
        }

        protected internal override Rect CalculateBackgroundRect() {
            Rect rect = base.CalculateBackgroundRect();
            // A rect without area is returned unchanged, so nothing gets measured.
            if(rect.Width == 0 || rect.Height == 0) {
                return rect;
            }
            double left = 0;
            double bottom = 0;
            if(this.yScaleTextVisible) {
                // The left margin is the widest formatted scale value plus the gap, measured with
                // the values for the base rect's full height.
                foreach(double value in this.GetYScaleValues(rect.Height)) {
                    left = Math.Max(left, this.CreateText(FormatValue(value), this.yScaleTextFont, this.yScaleTextColor).ActualWidth + TEXT_GAP);
                }
            }
            if(this.yAxisText != null) {
                // The y axis text adds its height, the same measure UpdateBackground uses to place
                // it left of the scale texts.
                left += this.CreateText(this.yAxisText, this.yAxisTextFont, this.yAxisTextColor).ActualHeight + TEXT_GAP;
            }
            if(this.xScaleTexts != null) {
                double height = 0;
                foreach(string text in this.xScaleTexts) {
                    TextBlock textBlock = this.CreateText(text, this.xScaleTextFont, this.xScaleTextColor);
                    // A vertical text is turned, so its width is what it takes downwards.
                    height = Math.Max(height, this.xScaleTextOrientation == "vertical" ? textBlock.ActualWidth : textBlock.ActualHeight);
                }
                bottom += height + TEXT_GAP;
            }
            if(this.xAxisText != null) {
                bottom += this.CreateText(this.xAxisText, this.xAxisTextFont, this.xAxisTextColor).ActualHeight + TEXT_GAP;
            }
            // The Math.Max calls keep the size at zero or above when the texts need more than the
            // rect has.
            return new Rect(rect.X + left, rect.Y, Math.Max(rect.Width - left, 0), Math.Max(rect.Height - bottom, 0));
        }

        protected internal override void UpdateBackground(Rect rect) {
            // Tracks the leftmost x any scale text reaches, so the y axis text can go left of all
            // of them.
            double textLeft = rect.X;
            IList<double> scaleValues = this.GetYScaleValues(rect.Height);
            for(int i = 0; i < scaleValues.Count; i++) {
                // Example: Skyline 110, ValidHeight 110, range 55 and value 25 give y 110 - 50 =
                // 60; with range 0 every line falls on Skyline.
                double y = this.Skyline - this.ValidHeight * (this.range == 0 ? 0 : scaleValues[i] / this.range);
                this.AddLine(rect.X, y, rect.Right, y, this.yScaleLineColor, this.yScaleLineWidth);
                // Index 0 is the lowest scale value, since GetYScaleValues lists them ascending;
                // its line is drawn even when its text is not.
                if(this.yScaleTextVisible && (i > 0 || this.yScaleMinTextVisible)) {
                    TextBlock textBlock = this.AddText(FormatValue(scaleValues[i]), this.yScaleTextFont, this.yScaleTextColor);
                    eval_a4.eval_a(textBlock, rect.X - TEXT_GAP, y, "left");
                    textLeft = Math.Min(textLeft, rect.X - TEXT_GAP - textBlock.ActualWidth);
                }
            }
            double textTop = rect.Bottom + TEXT_GAP;
            if(this.xScaleTexts != null) {
                double columnWidth = this.ColumnWidth;
                double height = 0;
                for(int i = 0; i < this.xScaleTexts.Count; i++) {
                    TextBlock textBlock = this.AddText(this.xScaleTexts[i], this.xScaleTextFont, this.xScaleTextColor);
                    // The middle of column i: half a width of margin plus half a column puts
                    // column 0 at 1 width, and each further column is 1.5 widths on; with width
                    // 100 that is 100, 250, 400.
                    double x = rect.X + columnWidth * (1 + i * 1.5);
                    if(this.xScaleTextOrientation == "vertical") {
                        eval_a4.eval_a(textBlock, x, textTop + textBlock.ActualWidth / 2);
                        height = Math.Max(height, textBlock.ActualWidth);
                    } else {
                        eval_a4.eval_a(textBlock, x, textTop, "bottom");
                        height = Math.Max(height, textBlock.ActualHeight);
                    }
                }
                // Moves below the tallest x scale text, so the x axis text goes under them.
                textTop += height + TEXT_GAP;
            }
            // The axes are added after the scale lines, so in the panel they lie over them.
            this.AddLine(rect.X, rect.Bottom, rect.Right, rect.Bottom, this.xAxisLineColor, this.xAxisLineWidth);
            this.AddLine(rect.X, rect.Y, rect.X, rect.Bottom, this.yAxisLineColor, this.yAxisLineWidth);
            if(this.xAxisText != null) {
                TextBlock textBlock = this.AddText(this.xAxisText, this.xAxisTextFont, this.xAxisTextColor);
                eval_a4.eval_a(textBlock, rect.X + rect.Width / 2, textTop, "bottom");
            }
            if(this.yAxisText != null) {
                TextBlock textBlock = this.AddText(this.yAxisText, this.yAxisTextFont, this.yAxisTextColor);
                // Centred on the rect's height, half its measured height to the left of textLeft
                // minus the gap.
                eval_a4.eval_a(textBlock, textLeft - TEXT_GAP - textBlock.ActualHeight / 2, rect.Y + rect.Height / 2);
            }
        }

        /// <summary>
        /// A vertical line through the middle of each column, for the charts that have x scale
        /// lines.
        /// </summary>
        protected void DrawXScaleLines(Rect rect, Color color, double width) {
            double columnWidth = this.ColumnWidth;
            for(int i = 0; i < this.columnCount; i++) {
                // The same x as the x scale text of column i, so a line and its label share a
                // middle.
                double x = rect.X + columnWidth * (1 + i * 1.5);
                this.AddLine(x, rect.Y, x, rect.Bottom, color, width);
            }
        }

        /// <summary>
        /// The values that get a scale line: the multiples of the value gap between min and max.
        /// Without a positive value gap, the gap is the range divided into steps of about
        /// YScalePixelGap pixels.
        /// </summary>
        private IList<double> GetYScaleValues(double height) {
            IList<double> values = new List<double>();
            double gap = this.yScaleValueGap;
            // The negated test also sends a NaN gap into the pixel branch.
            if(!(gap > 0)) {
                if(!(this.yScalePixelGap > 0) || height <= 0) {
                    return values;
                }
                // Example: range 55, height 110, pixel gap 30 give floor(3.67) = 3 steps and a gap
                // of about 18.33; Math.Max keeps at least one step when the height is under the
                // pixel gap.
                gap = this.range / Math.Max(1, Math.Floor(height / this.yScalePixelGap));
            }
            // A zero or negative range gives a gap of 0 or less here, and then no lines at all.
            if(!(gap > 0) || double.IsInfinity(gap)) {
                return values;
            }
            // The lines sit at multiples of the gap counted from zero, not from min: with min -5,
            // max 50 and gap 18.33, k runs from 0 and gives 0, 18.33 and 36.67, since 55 is over
            // max.
            for(double k = Math.Ceiling(this.min / gap); k * gap <= this.max; k++) {
                values.Add(k * gap);
            }
            return values;
        }

        private static string FormatValue(double value) {
            // Two decimals in the current culture's format, for example 18.3333 as "18.33".
            return Math.Round(value, 2).ToString();
        }

        private TextBlock CreateText(string text, FontFamily font, Color color) {
            // Not added to any panel; CalculateBackgroundRect uses it only to measure.
            TextBlock textBlock = new TextBlock();
            eval_a4.eval_a(textBlock, text, font, color);
            return textBlock;
        }

        private TextBlock AddText(string text, FontFamily font, Color color) {
            TextBlock textBlock = this.CreateText(text, font, color);
            // Every drawn text goes into backgroundPanel, the same panel the lines go to.
            this.backgroundPanel.Children.Add(textBlock);
            return textBlock;
        }

        private void AddLine(double x1, double y1, double x2, double y2, Color color, double width) {
            // A width of zero or less draws no line, which is how an axis or scale line is turned
            // off.
            if(width <= 0) {
                return;
            }
            Line line = new Line() { X1 = x1, Y1 = y1, X2 = x2, Y2 = y2, StrokeThickness = width, Stroke = eval_a4.eval_c(color) };
            this.backgroundPanel.Children.Add(line);
        }

        public double UpperLimit {
            get { return this.upperLimit; }
            // Only stores the limit and dispatches the change; min and max take it at the next
            // Reset, and the event fires even when the value is unchanged, as with every setter
            // below.
            set {
                double oldValue = this.upperLimit;
                this.upperLimit = value;
                this.DispatchPropertyChangeEvent("UpperLimit", oldValue, value);
            }
        }

        public double LowerLimit {
            get { return this.lowerLimit; }
            set {
                double oldValue = this.lowerLimit;
                this.lowerLimit = value;
                this.DispatchPropertyChangeEvent("LowerLimit", oldValue, value);
            }
        }

        public string XAxisText {
            get { return this.xAxisText; }
            // Null reserves no space below the rect and draws no text.
            set {
                string oldValue = this.xAxisText;
                this.xAxisText = value;
                this.DispatchPropertyChangeEvent("XAxisText", oldValue, value);
            }
        }

        public Color XAxisTextColor {
            get { return this.xAxisTextColor; }
            set {
                Color oldValue = this.xAxisTextColor;
                this.xAxisTextColor = value;
                this.DispatchPropertyChangeEvent("XAxisTextColor", oldValue, value);
            }
        }

        public FontFamily XAxisTextFont {
            get { return this.xAxisTextFont; }
            set {
                FontFamily oldValue = this.xAxisTextFont;
                this.xAxisTextFont = value;
                this.DispatchPropertyChangeEvent("XAxisTextFont", oldValue, value);
            }
        }

        public Color XAxisLineColor {
            get { return this.xAxisLineColor; }
            set {
                Color oldValue = this.xAxisLineColor;
                this.xAxisLineColor = value;
                this.DispatchPropertyChangeEvent("XAxisLineColor", oldValue, value);
            }
        }

        public double XAxisLineWidth {
            get { return this.xAxisLineWidth; }
            set {
                double oldValue = this.xAxisLineWidth;
                this.xAxisLineWidth = value;
                this.DispatchPropertyChangeEvent("XAxisLineWidth", oldValue, value);
            }
        }

        public string YAxisText {
            get { return this.yAxisText; }
            set {
                string oldValue = this.yAxisText;
                this.yAxisText = value;
                this.DispatchPropertyChangeEvent("YAxisText", oldValue, value);
            }
        }

        public Color YAxisTextColor {
            get { return this.yAxisTextColor; }
            set {
                Color oldValue = this.yAxisTextColor;
                this.yAxisTextColor = value;
                this.DispatchPropertyChangeEvent("YAxisTextColor", oldValue, value);
            }
        }

        public FontFamily YAxisTextFont {
            get { return this.yAxisTextFont; }
            set {
                FontFamily oldValue = this.yAxisTextFont;
                this.yAxisTextFont = value;
                this.DispatchPropertyChangeEvent("YAxisTextFont", oldValue, value);
            }
        }

        public Color YAxisLineColor {
            get { return this.yAxisLineColor; }
            set {
                Color oldValue = this.yAxisLineColor;
                this.yAxisLineColor = value;
                this.DispatchPropertyChangeEvent("YAxisLineColor", oldValue, value);
            }
        }

        public double YAxisLineWidth {
            get { return this.yAxisLineWidth; }
            set {
                double oldValue = this.yAxisLineWidth;
                this.yAxisLineWidth = value;
                this.DispatchPropertyChangeEvent("YAxisLineWidth", oldValue, value);
            }
        }

        /// <summary>
        /// One text under each column, in column order.
        /// </summary>
        public IList<string> XScaleTexts {
            // The count need not match columnCount: text i goes at the middle of column i even
            // past the last column.
            get { return this.xScaleTexts; }
            set {
                IList<string> oldValue = this.xScaleTexts;
                this.xScaleTexts = value;
                this.DispatchPropertyChangeEvent("XScaleTexts", oldValue, value);
            }
        }

        public FontFamily XScaleTextFont {
            get { return this.xScaleTextFont; }
            set {
                FontFamily oldValue = this.xScaleTextFont;
                this.xScaleTextFont = value;
                this.DispatchPropertyChangeEvent("XScaleTextFont", oldValue, value);
            }
        }

        public Color XScaleTextColor {
            get { return this.xScaleTextColor; }
            set {
                Color oldValue = this.xScaleTextColor;
                this.xScaleTextColor = value;
                this.DispatchPropertyChangeEvent("XScaleTextColor", oldValue, value);
            }
        }

        /// <summary>
        /// "horizontal" or "vertical"; vertical texts are turned by -90 degrees.
        /// </summary>
        public string XScaleTextOrientation {
            // Compared exactly with "vertical"; any other value, null included, lays the texts out
            // flat.
            get { return this.xScaleTextOrientation; }
            set {
                string oldValue = this.xScaleTextOrientation;
                this.xScaleTextOrientation = value;
                this.DispatchPropertyChangeEvent("XScaleTextOrientation", oldValue, value);
            }
        }

        public bool YScaleTextVisible {
            get { return this.yScaleTextVisible; }
            // When false the scale texts are neither measured nor drawn, but the scale lines still
            // are.
            set {
                bool oldValue = this.yScaleTextVisible;
                this.yScaleTextVisible = value;
                this.DispatchPropertyChangeEvent("YScaleTextVisible", oldValue, value);
            }
        }

        public Color YScaleTextColor {
            get { return this.yScaleTextColor; }
            set {
                Color oldValue = this.yScaleTextColor;
                this.yScaleTextColor = value;
                this.DispatchPropertyChangeEvent("YScaleTextColor", oldValue, value);
            }
        }

        public FontFamily YScaleTextFont {
            get { return this.yScaleTextFont; }
            set {
                FontFamily oldValue = this.yScaleTextFont;
                this.yScaleTextFont = value;
                this.DispatchPropertyChangeEvent("YScaleTextFont", oldValue, value);
            }
        }

        public Color YScaleLineColor {
            get { return this.yScaleLineColor; }
            set {
                Color oldValue = this.yScaleLineColor;
                this.yScaleLineColor = value;
                this.DispatchPropertyChangeEvent("YScaleLineColor", oldValue, value);
            }
        }

        public double YScaleLineWidth {
            get { return this.yScaleLineWidth; }
            set {
                double oldValue = this.yScaleLineWidth;
                this.yScaleLineWidth = value;
                this.DispatchPropertyChangeEvent("YScaleLineWidth", oldValue, value);
            }
        }

        /// <summary>
        /// The value between two scale lines; 0 or less (or NaN) uses YScalePixelGap instead.
        /// </summary>
        public double YScaleValueGap {
            get { return this.yScaleValueGap; }
            set {
                double oldValue = this.yScaleValueGap;
                this.yScaleValueGap = value;
                this.DispatchPropertyChangeEvent("YScaleValueGap", oldValue, value);
            }
        }

        /// <summary>
        /// The wished pixels between two scale lines when no value gap is set.
        /// </summary>
        public double YScalePixelGap {
            // With no positive value gap, a value of 0 or less here leaves the scale without
            // lines.
            get { return this.yScalePixelGap; }
            set {
                double oldValue = this.yScalePixelGap;
                this.yScalePixelGap = value;
                this.DispatchPropertyChangeEvent("YScalePixelGap", oldValue, value);
            }
        }

        /// <summary>
        /// Whether the lowest scale line gets its text.
        /// </summary>
        public bool YScaleMinTextVisible {
            // Applies to the first scale value, the lowest multiple of the gap at or above min,
            // which is not always min itself.
            get { return this.yScaleMinTextVisible; }
            set {
                bool oldValue = this.yScaleMinTextVisible;
                this.yScaleMinTextVisible = value;
                this.DispatchPropertyChangeEvent("YScaleMinTextVisible", oldValue, value);
            }
        }
    }
}
