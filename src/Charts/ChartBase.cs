/*
 * Charts the datas of a DataBox, with one item per published data drawn over a background. Changes
 * to the box, to a data, to the selection or to any chart property only mark the model invalid and
 * request a measure. The work runs in ChartPanel.MeasureOverride through UpdateChart. There the
 * published datas are re-read, the subclass's ValidateModel fills chart infos, and items are
 * reused or created through ChartItemClass. When the model or the background rect changed, every
 * item is updated and the background is redrawn. The panel takes the control size times the zoom,
 * so the scroll viewer scrolls once the zoom is above 1.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ZalmeNia.Controls;
using ZalmeNia.Core;

namespace ZalmeNia.Charts {
    /// <summary>
    /// Base of the charts over a DataBox: one item of ChartItemClass per published data, drawn in
    /// a zoomable panel inside a scroll viewer. Any change of the box, of a data, of the selection
    /// or of a chart property validates the model again on the next measure pass.
    /// </summary>
    public abstract class ChartBase<TData> : Grid where TData : class, IData {
        private DataBox<TData> dataBox;
        /// <summary>
        /// Replaced by a new list on each validation. Never null.
        /// </summary>
        private IList<TData> publishedDatas = new List<TData>();
        /// <summary>
        /// Per-data info written by ValidateModel through AddChartInfo and read by items through
        /// GetChartInfo. It is cleared before each validation.
        /// </summary>
        private readonly Dictionary<TData, object> chartInfos = new Dictionary<TData, object>();
        /// <summary>
        /// Cache of items by data. An item whose data stays published is reused across validations
        /// instead of recreated.
        /// </summary>
        private readonly Dictionary<TData, AbstractChartItem<TData>> items = new Dictionary<TData, AbstractChartItem<TData>>();
        private readonly ChartPanel chartPanel;
        private readonly ScrollViewer scrollViewer = new ScrollViewer();
        /// <summary>
        /// Holds what a chart draws behind its items (scales and axes), in chart coordinates.
        /// </summary>
        protected internal readonly Canvas backgroundPanel = new Canvas();
        /// <summary>
        /// Starts true, so the first measure pass builds the items.
        /// </summary>
        private bool modelInvalid = true;
        private bool itemsInvalid = true;
        /// <summary>
        /// Null until the first update, so the first comparison in UpdateChart always differs.
        /// </summary>
        private Rect? backgroundRect;

        private double xZoom = 1;
        private double yZoom = 1;
        private double xGap = Defaults.CHART_XGAP;
        private double yGap = Defaults.CHART_YGAP;
        private Color? shadowColor = Defaults.CHART_SHADOW_COLOR;
        private double shadowOffset = Defaults.CHART_SHADOW_OFFSET;
        private bool valueVisible = Defaults.CHART_VALUE_VISIBLE;
        private FontFamily valueFont = Defaults.CHART_VALUE_FONT;
        private Color? valueColor = Defaults.CHART_VALUE_COLOR;
        private double valueSize = Defaults.CHART_VALUE_SIZE;
        private bool valueItalic = Defaults.CHART_VALUE_ITALIC;
        private bool valueBold = Defaults.CHART_VALUE_BOLD;
        private bool valueUnderline = Defaults.CHART_VALUE_UNDERLINE;
        private Func<IData, double> valueFunction = Defaults.CHART_VALUE_FUNCTION;
        private Func<IData, IList<double>> valuesFunction = Defaults.CHART_VALUES_FUNCTION;
        private Func<IData, Color?> colorFunction = Defaults.CHART_COLOR_FUNCTION;
        private Func<IData, string> toolTipFunction = Defaults.CHART_TOOLTIP_FUNCTION;

        protected ChartBase(DataBox<TData> dataBox) {
            // Must be created before DataBox is set. The setter reaches InvalidateModel, which
            // calls chartPanel.InvalidateMeasure.
            chartPanel = new ChartPanel(this);
            scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            scrollViewer.Content = chartPanel;
            this.Children.Add(scrollViewer);
            // The background rect follows the control's size, so a resize lays the chart out
            // again.
            this.SizeChanged += delegate { chartPanel.InvalidateMeasure(); };
            this.DataBox = dataBox;
        }

        public DataBox<TData> DataBox {
            get {
                return dataBox;
            }
            set {
                DataBox<TData> oldValue = dataBox;
                // The old box is unhooked first so it stops invalidating this chart. Setting the
                // same box again unhooks and rehooks it, so handlers are never doubled.
                if(oldValue != null) {
                    oldValue.DataBoxChange -= HandleDataBoxChange;
                    oldValue.DataPropertyChange -= HandleDataPropertyChange;
                    oldValue.SelectionModel.SelectionChange -= HandleSelectionChange;
                }
                dataBox = value;
                if(dataBox != null) {
                    dataBox.DataBoxChange += HandleDataBoxChange;
                    dataBox.DataPropertyChange += HandleDataPropertyChange;
                    dataBox.SelectionModel.SelectionChange += HandleSelectionChange;
                }
                DispatchPropertyChangeEvent("DataBox", oldValue, value);
            }
        }

        private void HandleDataBoxChange(DataBoxChangeEvent<TData> e) {
            InvalidateModel();
        }

        private void HandleDataPropertyChange(PropertyChangeEvent<TData> e) {
            InvalidateModel();
        }

        private void HandleSelectionChange(SelectionChangeEvent<TData> e) {
            InvalidateModel();
        }

        /// <summary>
        /// Chart properties call this from their setters; every change lays the chart out again.
        /// </summary>
        public bool DispatchPropertyChangeEvent(string propertyName, object oldValue, object newValue) {
            // Ignores the name and values, and always returns true.
            InvalidateModel();
            return true;
        }

        /// <summary>
        /// Only flags the model and requests a measure. Many changes before the next layout pass
        /// cause a single rebuild.
        /// </summary>
        public void InvalidateModel() {
            modelInvalid = true;
            chartPanel.InvalidateMeasure();
        }

        /// <summary>
        /// The datas the chart shows, in box order, as of the last validation.
        /// </summary>
        public IList<TData> PublishedDatas {
            get {
                return publishedDatas;
            }
        }

        /// <summary>
        /// The class of the item drawn for each published data; it is created with the chart and
        /// the data.
        /// </summary>
        protected internal abstract Type ChartItemClass {
            get;
        }

        /// <summary>
        /// Fills the chart info of every published data.
        /// </summary>
        public abstract void ValidateModel();

        /// <summary>
        /// The zoomed control size less the gaps on each side; default(Rect) while the control has
        /// no size.
        /// </summary>
        protected internal virtual Rect CalculateBackgroundRect() {
            // Before the first layout the size is 0. default(Rect) has zero size, so UpdateChart
            // skips UpdateBackground.
            if(ActualWidth == 0 || ActualHeight == 0) {
                return default(Rect);
            }
            // Example: ActualWidth 400, XZoom 1.5 and XGap 20 give 600 - 40 = 560 wide at x 20.
            // Gaps wider than the control clamp the size to 0.
            double rectWidth = this.ActualWidth * XZoom - this.XGap * 2;
            double rectHeight = this.ActualHeight * YZoom - this.YGap * 2;
            return new Rect(this.XGap, this.YGap, Math.Max(rectWidth, 0), Math.Max(rectHeight, 0));
        }

        /// <summary>
        /// Draws what lies behind the items into backgroundPanel, after backgroundPanel was
        /// cleared.
        /// </summary>
        protected internal virtual void UpdateBackground(Rect rect) {
        }

        public Rect? BackgroundRect {
            get {
                return backgroundRect;
            }
        }

        internal void AddChartInfo(TData data, object info) {
            chartInfos[data] = info;
        }

        internal object GetChartInfo(TData data) {
            object info;
            chartInfos.TryGetValue(data, out info);
            return info;
        }

        /// <summary>
        /// Runs inside the measure pass of the chart panel: validates the model and syncs the
        /// items when something changed, then updates every item and the background when the
        /// background rect moved.
        /// </summary>
        private void UpdateChart() {
            if(modelInvalid) {
                modelInvalid = false;
                publishedDatas = dataBox == null ? new List<TData>() : dataBox.ToDatas();
                // Cleared first so infos of datas no longer published do not linger.
                chartInfos.Clear();
                ValidateModel();
                // The background goes in as the first child, so items added after it draw on top
                // of it.
                chartPanel.Children.Clear();
                chartPanel.Children.Add(backgroundPanel);
                // Iterates over a copy of the keys, because removing from a Dictionary while
                // enumerating it throws.
                foreach(TData data in new List<TData>(items.Keys)) {
                    if(!publishedDatas.Contains(data)) {
                        items.Remove(data);
                    }
                }
                foreach(TData data in publishedDatas) {
                    AbstractChartItem<TData> item;
                    if(!items.TryGetValue(data, out item)) {
                        // ChartItemClass must have a constructor taking (chart, data).
                        // CreateInstance throws when it does not.
                        item = (AbstractChartItem<TData>)Activator.CreateInstance(ChartItemClass, this, data);
                        items[data] = item;
                    }
                    chartPanel.Children.Add(item);
                }
                // Forces the update below even when the background rect did not move.
                itemsInvalid = true;
            }
            Rect rect = CalculateBackgroundRect();
            // The nullable comparison makes the first pass, with backgroundRect still null, always
            // update.
            if(itemsInvalid || backgroundRect != rect) {
                itemsInvalid = false;
                backgroundRect = rect;
                backgroundPanel.Children.Clear();
                if(rect.Width > 0 && rect.Height > 0) {
                    UpdateBackground(rect);
                }
                // Every item is updated, not only new ones, since a new rect or new chart infos
                // affect them all.
                foreach(AbstractChartItem<TData> item in items.Values) {
                    item.Update();
                }
            }
        }

        public bool IsSelected(TData data) {
            // False while the chart has no box.
            return dataBox != null && dataBox.SelectionModel.Contains(data);
        }

        public double GetValue(TData data) {
            // With no function set, the value is 0. GetValues, GetColor and GetToolTip give null
            // instead.
            if(valueFunction != null) {
                return valueFunction(data);
            }
            return 0;
        }

        public IList<double> GetValues(TData data) {
            if(valuesFunction != null) {
                return valuesFunction(data);
            }
            return null;
        }

        public Color? GetColor(TData data) {
            if(colorFunction != null) {
                return colorFunction(data);
            }
            return null;
        }

        public string GetToolTip(TData data) {
            if(toolTipFunction != null) {
                return toolTipFunction(data);
            }
            return null;
        }

        /// <summary>
        /// The label of one value, or null when values are hidden or the value is NaN.
        /// </summary>
        internal ChartText<TData> GetValueTextInfo(TData data, double value) {
            // Returns null so no label is drawn for hidden values or NaN. The text uses
            // double.ToString, so it follows the current culture.
            if(!valueVisible || double.IsNaN(value)) {
                return null;
            }
            return new ChartText<TData>() { ID = data.ID, Text = value.ToString(), Font = valueFont, Color = valueColor };
        }

        public double XZoom {
            get {
                return xZoom;
            }
            // None of the property setters compare values, so setting the same value still
            // rebuilds the chart.
            set {
                double oldValue = xZoom;
                this.xZoom = value;
                DispatchPropertyChangeEvent("XZoom", oldValue, value);
            }
        }

        public double YZoom {
            get {
                return yZoom;
            }
            set {
                double oldValue = yZoom;
                this.yZoom = value;
                DispatchPropertyChangeEvent("YZoom", oldValue, value);
            }
        }

        public double XGap {
            get {
                return xGap;
            }
            set {
                double oldValue = xGap;
                this.xGap = value;
                DispatchPropertyChangeEvent("XGap", oldValue, value);
            }
        }

        public double YGap {
            get {
                return yGap;
            }
            set {
                double oldValue = yGap;
                this.yGap = value;
                DispatchPropertyChangeEvent("YGap", oldValue, value);
            }
        }

        public Color? ShadowColor {
            get {
                return shadowColor;
            }
            set {
                Color? oldValue = shadowColor;
                this.shadowColor = value;
                DispatchPropertyChangeEvent("ShadowColor", oldValue, value);
            }
        }

        public double ShadowOffset {
            get {
                return shadowOffset;
            }
            set {
                double oldValue = shadowOffset;
                this.shadowOffset = value;
                DispatchPropertyChangeEvent("ShadowOffset", oldValue, value);
            }
        }

        public bool ValueVisible {
            get {
                return valueVisible;
            }
            set {
                bool oldValue = valueVisible;
                this.valueVisible = value;
                DispatchPropertyChangeEvent("ValueVisible", oldValue, value);
            }
        }

        public FontFamily ValueFont {
            get {
                return valueFont;
            }
            set {
                FontFamily oldValue = valueFont;
                this.valueFont = value;
                DispatchPropertyChangeEvent("ValueFont", oldValue, value);
            }
        }

        public Color? ValueColor {
            get {
                return valueColor;
            }
            set {
                Color? oldValue = valueColor;
                this.valueColor = value;
                DispatchPropertyChangeEvent("ValueColor", oldValue, value);
            }
        }

        public double ValueSize {
            get {
                return valueSize;
            }
            set {
                double oldValue = valueSize;
                this.valueSize = value;
                DispatchPropertyChangeEvent("ValueSize", oldValue, value);
            }
        }

        public bool ValueItalic {
            get {
                return valueItalic;
            }
            set {
                bool oldValue = valueItalic;
                this.valueItalic = value;
                DispatchPropertyChangeEvent("ValueItalic", oldValue, value);
            }
        }

        public bool ValueBold {
            get {
                return valueBold;
            }
            set {
                bool oldValue = valueBold;
                this.valueBold = value;
                DispatchPropertyChangeEvent("ValueBold", oldValue, value);
            }
        }

        public bool ValueUnderline {
            get {
                return valueUnderline;
            }
            set {
                bool oldValue = valueUnderline;
                this.valueUnderline = value;
                DispatchPropertyChangeEvent("ValueUnderline", oldValue, value);
            }
        }

        /// <summary>
        /// Typed on IData rather than TData, so one function can serve charts of any data type.
        /// </summary>
        public Func<IData, double> ValueFunction {
            get {
                return valueFunction;
            }
            set {
                Func<IData, double> oldValue = valueFunction;
                this.valueFunction = value;
                DispatchPropertyChangeEvent("ValueFunction", oldValue, value);
            }
        }

        public Func<IData, IList<double>> ValuesFunction {
            get {
                return valuesFunction;
            }
            set {
                Func<IData, IList<double>> oldValue = valuesFunction;
                this.valuesFunction = value;
                DispatchPropertyChangeEvent("ValuesFunction", oldValue, value);
            }
        }

        public Func<IData, Color?> ColorFunction {
            get {
                return colorFunction;
            }
            set {
                Func<IData, Color?> oldValue = colorFunction;
                this.colorFunction = value;
                DispatchPropertyChangeEvent("ColorFunction", oldValue, value);
            }
        }

        public Func<IData, string> ToolTipFunction {
            get {
                return toolTipFunction;
            }
            set {
                Func<IData, string> oldValue = toolTipFunction;
                this.toolTipFunction = value;
                DispatchPropertyChangeEvent("ToolTipFunction", oldValue, value);
            }
        }

        /// <summary>
        /// Panel inside the scroll viewer: sized to the zoomed control, the background fills it
        /// and each item sits at its MeasuredRect.
        /// </summary>
        private sealed class ChartPanel : Panel {
            private readonly ChartBase<TData> chart;

            internal ChartPanel(ChartBase<TData> chart) {
                this.chart = chart;
            }

            /// <summary>
            /// UpdateChart runs first so the children are current before they are measured. Each
            /// child is measured unconstrained and so takes its own desired size.
            /// </summary>
            protected override Size MeasureOverride(Size availableSize) {
                chart.UpdateChart();
                Size infinite = new Size(double.PositiveInfinity, double.PositiveInfinity);
                foreach(UIElement child in Children) {
                    child.Measure(infinite);
                }
                // Uses the chart's own size rather than availableSize, since the scroll viewer may
                // offer infinity. Example: a 400 x 300 chart with XZoom 2 measures 800 x 300 and
                // scrolls horizontally.
                return new Size(chart.ActualWidth * chart.XZoom, chart.ActualHeight * chart.YZoom);
            }

            protected override Size ArrangeOverride(Size finalSize) {
                foreach(UIElement child in Children) {
                    // Items, as IGraph, sit at the corner of their MeasuredRect with their desired
                    // size. Any other child, here the background canvas, fills the whole panel.
                    IGraph graph = child as IGraph;
                    if(graph != null) {
                        child.Arrange(new Rect(graph.MeasuredRect.X, graph.MeasuredRect.Y, child.DesiredSize.Width, child.DesiredSize.Height));
                    } else {
                        child.Arrange(new Rect(finalSize));
                    }
                }
                return finalSize;
            }
        }
    }
}
