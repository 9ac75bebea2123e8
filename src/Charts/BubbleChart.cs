/*
 * Builds the model for a chart that places each item's points on two numeric axes. Separate x and
 * y value lists are read through replaceable functions. ValidateModel resets both scales, then
 * collects each item's lists into a ScaleChartData. It widens the y and x bounds from non-NaN
 * values on every side whose limit is not a finite number. Once all items are seen, InitRange and
 * InitXRange fix the ranges. Only then can InitXYValuesProportion turn each coordinate into a
 * fraction of its axis range, so that order must hold. The results are read back through XMin,
 * XMax and XRange.
 */
namespace ZalmeNia.Charts
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media;
    using ZalmeNia.Core;

    public class BubbleChart<TData> : ScaleChart<TData> where TData : class, IData
    {
        /// <summary>
        /// A NaN or infinite x limit means that bound comes from the data. A finite value is used
        /// as given.
        /// </summary>
        private double xAxisUpperLimit = Defaults.BUBBLECHART_XAXIS_UPPER_LIMIT;
        private double xAxisLowerLimit = Defaults.BUBBLECHART_XAXIS_LOWER_LIMIT;
        private Color xScaleLineColor = Defaults.BUBBLECHART_XSCALE_LINE_COLOR;
        private double xScaleLineWidth = Defaults.BUBBLECHART_XSCALE_LINE_WIDTH;
        /// <summary>
        /// Each function maps an item to one of its inputs. A null function makes the matching
        /// getter return null.
        /// </summary>
        private Func<IData, string> shapeFunction = Defaults.CHART_BUBBLE_SHAPE_FUNCTION;
        private Func<IData, IList<double>> xAxisValuesFunction = Defaults.CHART_XAXIS_VALUES_FUNCTION;
        private Func<IData, IList<double>> yAxisValuesFunction = Defaults.CHART_YAXIS_VALUES_FUNCTION;
        private Func<IData, IList<string>> namesFunction = Defaults.CHART_NAMES_FUNCTION;
        /// <summary>
        /// These are set only by ResetX, ValidateModel and InitXRange, and are read through XMin,
        /// XMax and XRange.
        /// </summary>
        internal double xMin;
        internal double xMax;
        internal double xRange;

        public BubbleChart() : this(new DataBox<TData>())
        {
        }

        /// <summary>
        /// Copies the BUBBLECHART_ defaults into every limit, axis and scale setting. Axis texts
        /// and x scale texts start as null.
        /// </summary>
        public BubbleChart(DataBox<TData> dataBox) : base(dataBox)
        {
            this.UpperLimit = Defaults.BUBBLECHART_UPPER_LIMIT;
            this.LowerLimit = Defaults.BUBBLECHART_LOWER_LIMIT;

            this.XAxisText = null;
            this.XAxisTextColor = Defaults.BUBBLECHART_XAXIS_TEXT_COLOR;
            this.XAxisTextFont = Defaults.BUBBLECHART_XAXIS_TEXT_FONT;
            this.XAxisLineColor = Defaults.BUBBLECHART_XAXIS_LINE_COLOR;
            this.XAxisLineWidth = Defaults.BUBBLECHART_XAXIS_LINE_WIDTH;

            this.YAxisText = null;
            this.YAxisTextColor = Defaults.BUBBLECHART_YAXIS_TEXT_COLOR;
            this.YAxisTextFont = Defaults.BUBBLECHART_YAXIS_TEXT_FONT;
            this.YAxisLineColor = Defaults.BUBBLECHART_YAXIS_LINE_COLOR;
            this.YAxisLineWidth = Defaults.BUBBLECHART_YAXIS_LINE_WIDTH;

            this.XScaleTexts = null;
            this.XScaleTextFont = Defaults.BUBBLECHART_XSCALE_TEXT_FONT;
            this.XScaleTextColor = Defaults.BUBBLECHART_XSCALE_TEXT_COLOR;
            this.XScaleTextOrientation = Defaults.BUBBLECHART_XSCALE_TEXT_ORIENTATION;

            this.YScaleTextVisible = Defaults.BUBBLECHART_YSCALE_TEXT_VISIBLE;
            this.YScaleTextColor = Defaults.BUBBLECHART_YSCALE_TEXT_COLOR;
            this.YScaleTextFont = Defaults.BUBBLECHART_YSCALE_TEXT_FONT;
            this.YScaleLineColor = Defaults.BUBBLECHART_YSCALE_LINE_COLOR;
            this.YScaleLineWidth = Defaults.BUBBLECHART_YSCALE_LINE_WIDTH;
            this.YScaleValueGap = Defaults.BUBBLECHART_YSCALE_VALUE_GAP;
            this.YScalePixelGap = Defaults.BUBBLECHART_YSCALE_PIXEL_GAP;
            this.YScaleMinTextVisible = Defaults.BUBBLECHART_YSCALE_MIN_TEXT_VISIBLE;
        }

        protected internal override Type ChartItemClass
        {
            get { return typeof(BubbleChartLayouter<TData>); }
        }

        /// <summary>
        /// Both x bounds start at zero, and each finite limit replaces its bound. An auto-scaled x
        /// axis therefore always includes zero: x values from 5 to 9 with no limits give xMin 0 and
        /// xMax 9.
        /// </summary>
        private void ResetX()
        {
            this.xMax = 0;
            this.xMin = 0;
            if(this.IsValidXAxisUpperLimit)
            {
                this.xMax = this.xAxisUpperLimit;
            }
            if(this.IsValidXAxisLowerLimit)
            {
                this.xMin = this.xAxisLowerLimit;
            }
        }

        public override void ValidateModel()
        {
            this.Reset();
            this.ResetX();
            // columnCount comes from the number of x scale texts, or 0 when they are null, not
            // from the data.
            this.columnCount = this.XScaleTexts == null ? 0 : this.XScaleTexts.Count;

            foreach(TData data in this.PublishedDatas)
            {
                IList<double> yAxisValues = this.GetYAxisValues(data);
                // Missing lists become empty, so the bound loops and the proportion pass can
                // iterate them without null checks.
                if(yAxisValues == null)
                {
                    yAxisValues = new List<double>();
                }
                IList<double> xAxisValues = this.GetXAxisValues(data);
                if(xAxisValues == null)
                {
                    xAxisValues = new List<double>();
                }
                IList<double> values = this.GetValues(data);
                if(values == null)
                {
                    values = new List<double>();
                }
                ScaleChartData<TData> info = new ScaleChartData<TData> { Data = data, Values = values, YAxisValues = yAxisValues, YAxisProportions = new List<double>(), XAxisValues = xAxisValues, XAxisProportions = new List<double>(), Color = this.GetColor(data), AnchorShape = this.GetShape(data) };
                this.AddChartInfo(data, info);
                // Y values widen the base max and min, skipping NaN. Each side moves only when its
                // own limit is not valid.
                if(!this.IsValidUpperLimit || !this.IsValidLowerLimit)
                {
                    foreach(double yValue in yAxisValues)
                    {
                        if(!double.IsNaN(yValue))
                        {
                            if(!this.IsValidUpperLimit)
                            {
                                if(yValue > this.max)
                                {
                                    this.max = yValue;
                                }
                            }
                            if(!this.IsValidLowerLimit)
                            {
                                if(yValue < this.min)
                                {
                                    this.min = yValue;
                                }
                            }
                        }
                    }
                }
                // X values widen xMax and xMin in the same way, each side only when its x limit is
                // not valid.
                if(!this.IsValidXAxisUpperLimit || !this.IsValidXAxisLowerLimit)
                {
                    foreach(double xValue in xAxisValues)
                    {
                        if(!double.IsNaN(xValue))
                        {
                            if(!this.IsValidXAxisUpperLimit)
                            {
                                if(xValue > this.xMax)
                                {
                                    this.xMax = xValue;
                                }
                            }
                            if(!this.IsValidXAxisLowerLimit)
                            {
                                if(xValue < this.xMin)
                                {
                                    this.xMin = xValue;
                                }
                            }
                        }
                    }
                }
            }
            // Both ranges must be final before any proportion is worked out.
            this.InitRange();
            this.InitXRange();
            this.InitXYValuesProportion();
        }

        /// <summary>
        /// Padding applies only when the lower x limit is not valid, and only the lower side is
        /// padded. If the bounds have met or crossed, xMin is first set 10% of |xMax| below xMax.
        /// It then drops by a further 10% of the span. xMin 0 and xMax 9 give xMin -0.9 and xRange
        /// 9.9. An upper limit of -5 over a starting xMin of 0 gives -5.5, then -5.55, and xRange
        /// 0.55. If both bounds are 0, xRange stays 0.
        /// </summary>
        private void InitXRange()
        {
            if(!this.IsValidXAxisLowerLimit)
            {
                if(this.xMin >= this.xMax)
                {
                    this.xMin = this.xMax - Math.Abs(this.xMax)*0.1;
                }
                this.xMin -= (this.xMax - this.xMin)*0.1;
            }
            this.xRange = this.xMax - this.xMin;
        }

        /// <summary>
        /// Each coordinate becomes its value divided by its axis range, one entry per value, so
        /// indexes match the value lists. NaN stays NaN, and a zero range gives 0. With xRange 9.9,
        /// an x of 4.95 gives 0.5.
        /// </summary>
        private void InitXYValuesProportion()
        {
            foreach(TData data in this.PublishedDatas)
            {
                ScaleChartData<TData> info = (ScaleChartData<TData>) this.GetChartInfo(data);
                foreach(double xValue in info.XAxisValues)
                {
                    if(double.IsNaN(xValue))
                    {
                        info.XAxisProportions.Add(double.NaN);
                    } else
                    {
                        info.XAxisProportions.Add(this.xRange == 0 ? 0 : xValue/this.xRange);
                    }
                }
                foreach(double yValue in info.YAxisValues)
                {
                    if(double.IsNaN(yValue))
                    {
                        info.YAxisProportions.Add(double.NaN);
                    } else
                    {
                        info.YAxisProportions.Add(this.range == 0 ? 0 : yValue/this.range);
                    }
                }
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
        /// Returns the given value unchanged. The item is not read.
        /// </summary>
        public double GetSize(TData data, double value)
        {
            return value;
        }

        public double XMin
        {
            get { return this.xMin; }
        }

        public double XMax
        {
            get { return this.xMax; }
        }

        public double XRange
        {
            get { return this.xRange; }
        }

        /// <summary>
        /// A limit is valid only when it is finite. NaN or either infinity switches that bound to
        /// data-driven scaling.
        /// </summary>
        private bool IsValidXAxisUpperLimit
        {
            get
            {
                return !double.IsNaN(this.xAxisUpperLimit) && !double.IsNegativeInfinity(this.xAxisUpperLimit) && !double.IsPositiveInfinity(this.xAxisUpperLimit) && !double.IsInfinity(this.xAxisUpperLimit);
            }
        }

        private bool IsValidXAxisLowerLimit
        {
            get
            {
                return !double.IsNaN(this.xAxisLowerLimit) && !double.IsNegativeInfinity(this.xAxisLowerLimit) && !double.IsPositiveInfinity(this.xAxisLowerLimit) && !double.IsInfinity(this.xAxisLowerLimit);
            }
        }

        /// <summary>
        /// Each setter here raises a change event carrying the old and new value, even when they
        /// are equal.
        /// </summary>
        public double XAxisUpperLimit
        {
            get { return this.xAxisUpperLimit; }
            set
            {
                double limit = this.xAxisUpperLimit;
                this.xAxisUpperLimit = value;
                this.DispatchPropertyChangeEvent("XAxisUpperLimit", limit, value);
            }
        }

        public double XAxisLowerLimit
        {
            get { return this.xAxisLowerLimit; }
            set
            {
                double limit = this.xAxisLowerLimit;
                this.xAxisLowerLimit = value;
                this.DispatchPropertyChangeEvent("XAxisLowerLimit", limit, value);
            }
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
        /// A null shape is stored as is in AnchorShape by ValidateModel.
        /// </summary>
        public string GetShape(TData data)
        {
            if(this.shapeFunction != null)
            {
                return this.shapeFunction(data);
            }
            return null;
        }

        /// <summary>
        /// ValidateModel replaces a null result from this getter or GetYAxisValues with an empty
        /// list.
        /// </summary>
        public IList<double> GetXAxisValues(TData data)
        {
            if(this.xAxisValuesFunction != null)
            {
                return this.xAxisValuesFunction(data);
            }
            return null;
        }

        public IList<double> GetYAxisValues(TData data)
        {
            if(this.yAxisValuesFunction != null)
            {
                return this.yAxisValuesFunction(data);
            }
            return null;
        }

        /// <summary>
        /// Returns null when no names function is set.
        /// </summary>
        public IList<string> GetNames(TData data)
        {
            if(this.namesFunction != null)
            {
                return this.namesFunction(data);
            }
            return null;
        }

        public Func<IData, string> ShapeFunction
        {
            get { return this.shapeFunction; }
            set
            {
                Func<IData, string> function = this.shapeFunction;
                this.shapeFunction = value;
                this.DispatchPropertyChangeEvent("ShapeFunction", function, value);
            }
        }

        public Func<IData, IList<double>> XAxisValuesFunction
        {
            get { return this.xAxisValuesFunction; }
            set
            {
                Func<IData, IList<double>> function = this.xAxisValuesFunction;
                this.xAxisValuesFunction = value;
                this.DispatchPropertyChangeEvent("XAxisValuesFunction", function, value);
            }
        }

        public Func<IData, IList<double>> YAxisValuesFunction
        {
            get { return this.yAxisValuesFunction; }
            set
            {
                Func<IData, IList<double>> function = this.yAxisValuesFunction;
                this.yAxisValuesFunction = value;
                this.DispatchPropertyChangeEvent("YAxisValuesFunction", function, value);
            }
        }

        public Func<IData, IList<string>> NamesFunction
        {
            get { return this.namesFunction; }
            set
            {
                Func<IData, IList<string>> function = this.namesFunction;
                this.namesFunction = value;
                this.DispatchPropertyChangeEvent("NamesFunction", function, value);
            }
        }
    }
}
