/*
 * Builds the line-chart model. ValidateModel resets state and builds through CommonValidateModel.
 * InitInfo then adds each item's line width, anchor size and anchor shape from replaceable
 * functions. LineChartItem reads those values, together with Interruptable, to draw each item's
 * line and anchors. The x scale line settings are used only when drawing the background.
 */
namespace ZalmeNia.Charts
{
    using System;
    using System.Windows;
    using System.Windows.Media;
    using ZalmeNia.Core;

    public class LineChart<TData> : ScaleChart<TData> where TData : class, IData
    {
        private Color xScaleLineColor = Defaults.LINECHART_XSCALE_LINE_COLOR;
        private double xScaleLineWidth = Defaults.LINECHART_XSCALE_LINE_WIDTH;
        /// <summary>
        /// Read by LineChartItem. When true, a zero proportion ends the current line segment and a
        /// new segment starts after it. When false, the points on both sides of the gap are joined.
        /// </summary>
        private bool interruptable = Defaults.LINECHART_INTERRUPTABLE;
        /// <summary>
        /// When a function is null, its getter returns 0 for width and size, or null for shape.
        /// </summary>
        private Func<IData, double> lineWidthFunction = Defaults.LINECHART_LINE_WIDTH_FUNCTION;
        private Func<IData, double> anchorSizeFunction = Defaults.LINECHART_ANCHOR_SIZE_FUNCTION;
        private Func<IData, string> anchorShapeFunction = Defaults.LINECHART_ANCHOR_SHAPE_FUNCTION;

        public LineChart() : this(new DataBox<TData>())
        {
            
        }

        /// <summary>
        /// Copies the LINECHART_ defaults into every limit, axis and scale setting. Axis texts and
        /// x scale texts start as null.
        /// </summary>
        public LineChart(DataBox<TData> dataBox) : base(dataBox)
        {
            this.UpperLimit = Defaults.LINECHART_UPPER_LIMIT;
            this.LowerLimit = Defaults.LINECHART_LOWER_LIMIT;

            this.XAxisText = null;
            this.XAxisTextColor = Defaults.LINECHART_XAXIS_TEXT_COLOR;
            this.XAxisTextFont = Defaults.LINECHART_XAXIS_TEXT_FONT;
            this.XAxisLineColor = Defaults.LINECHART_XAXIS_LINE_COLOR;
            this.XAxisLineWidth = Defaults.LINECHART_XAXIS_LINE_WIDTH;

            this.YAxisText = null;
            this.YAxisTextColor = Defaults.LINECHART_YAXIS_TEXT_COLOR;
            this.YAxisTextFont = Defaults.LINECHART_YAXIS_TEXT_FONT;
            this.YAxisLineColor = Defaults.LINECHART_YAXIS_LINE_COLOR;
            this.YAxisLineWidth = Defaults.LINECHART_YAXIS_LINE_WIDTH;

            this.XScaleTexts = null;
            this.XScaleTextFont = Defaults.LINECHART_XSCALE_TEXT_FONT;
            this.XScaleTextColor = Defaults.LINECHART_XSCALE_TEXT_COLOR;
            this.XScaleTextOrientation = Defaults.LINECHART_XSCALE_TEXT_ORIENTATION;

            this.YScaleTextVisible = Defaults.LINECHART_YSCALE_TEXT_VISIBLE;
            this.YScaleTextColor = Defaults.LINECHART_YSCALE_TEXT_COLOR;
            this.YScaleTextFont = Defaults.LINECHART_YSCALE_TEXT_FONT;
            this.YScaleLineColor = Defaults.LINECHART_YSCALE_LINE_COLOR;
            this.YScaleLineWidth = Defaults.LINECHART_YSCALE_LINE_WIDTH;
            this.YScaleValueGap = Defaults.LINECHART_YSCALE_VALUE_GAP;
            this.YScalePixelGap = Defaults.LINECHART_YSCALE_PIXEL_GAP;
            this.YScaleMinTextVisible = Defaults.LINECHART_YSCALE_MIN_TEXT_VISIBLE;
        }

        protected internal override Type ChartItemClass
        {
            get { return typeof(LineChartItem<TData>); }
        }

        public override void ValidateModel()
        {
            // Reset must run before CommonValidateModel, as in the bar chart's layer and group
            // modes.
            this.Reset();
            this.CommonValidateModel();
        }

        /// <summary>
        /// Fills the per-item drawing values from the current functions. A selected item is drawn 2
        /// units thicker, so a width of 1 becomes 3. The extra width follows the selection state at
        /// the time InitInfo runs.
        /// </summary>
        internal override void InitInfo(TData data, ScaleChartData<TData> info)
        {
            info.AnchorShape = this.GetAnchorShape(data);
            info.AnchorSize = this.GetAnchorSize(data);
            info.LineWidth = this.GetLineWidth(data);
            if(this.IsSelected(data))
            {
                info.LineWidth += 2;
            }
        }

        /// <summary>
        /// The base background is drawn first, then the x scale lines with this chart's own color
        /// and width.
        /// </summary>
        protected internal override void UpdateBackground(Rect rect)
        {
            base.UpdateBackground(rect);
            this.DrawXScaleLines(rect, this.xScaleLineColor, this.xScaleLineWidth);
        }

        /// <summary>
        /// A null function gives 0, which LineChartItem uses as the stroke thickness.
        /// </summary>
        public double GetLineWidth(TData data)
        {
            if(this.lineWidthFunction != null)
            {
                return this.lineWidthFunction(data);
            }
            return 0;
        }

        /// <summary>
        /// A size of 0 makes LineChartItem skip anchors entirely, since it collects anchor points
        /// only when the size is positive.
        /// </summary>
        public double GetAnchorSize(TData data)
        {
            if(this.anchorSizeFunction != null)
            {
                return this.anchorSizeFunction(data);
            }
            return 0;
        }

        /// <summary>
        /// A null function gives a null shape, which is passed on as is to ShapeUtils.CreateShape.
        /// </summary>
        public string GetAnchorShape(TData data)
        {
            if(this.anchorShapeFunction != null)
            {
                return this.anchorShapeFunction(data);
            }
            return null;
        }

        public Color XScaleLineColor
        {
            get { return this.xScaleLineColor; }
            set
            {
                Color color = this.xScaleLineColor;
                this.xScaleLineColor = value;
                this.DispatchPropertyChangeEvent("XScaleLineColor", color, value);
            }
        }

        public double XScaleLineWidth
        {
            get { return this.xScaleLineWidth; }
            set
            {
                double width = this.xScaleLineWidth;
                this.xScaleLineWidth = value;
                this.DispatchPropertyChangeEvent("XScaleLineWidth", width, value);
            }
        }

        /// <summary>
        /// The setter raises a change event with the old and new value, even when they are equal.
        /// </summary>
        public bool Interruptable
        {
            get { return this.interruptable; }
            set
            {
                bool b = this.interruptable;
                this.interruptable = value;
                this.DispatchPropertyChangeEvent("Interruptable", b, value);
            }
        }

        public Func<IData, double> LineWidthFunction
        {
            get { return this.lineWidthFunction; }
            set
            {
                Func<IData, double> function = this.lineWidthFunction;
                this.lineWidthFunction = value;
                this.DispatchPropertyChangeEvent("LineWidthFunction", function, value);
            }
        }

        public Func<IData, double> AnchorSizeFunction
        {
            get { return this.anchorSizeFunction; }
            set
            {
                Func<IData, double> function = this.anchorSizeFunction;
                this.anchorSizeFunction = value;
                this.DispatchPropertyChangeEvent("AnchorSizeFunction", function, value);
            }
        }

        public Func<IData, string> AnchorShapeFunction
        {
            get { return this.anchorShapeFunction; }
            set
            {
                Func<IData, string> function = this.anchorShapeFunction;
                this.anchorShapeFunction = value;
                this.DispatchPropertyChangeEvent("AnchorShapeFunction", function, value);
            }
        }
    }
}
