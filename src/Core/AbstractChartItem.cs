/*
 * Base panel for one chart item that draws into an inner Canvas and sizes itself to what was
 * drawn. Update sets a flag and invalidates layout. The next MeasureOverride then clears the
 * canvas and the recorded rects, sets the selection effect and tooltip, and calls the subclass's
 * OnUpdateUI with the chart's background rect. It unions every rect recorded through
 * AddCalculateRect into MeasuredRect. The canvas is translated by minus that rect's origin so
 * content drawn in chart coordinates lands at the panel's top left, and arrange reports the same
 * size. SetValue and MeasureAndCalculate prepare and place value labels for subclasses.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using ZalmeNia.Charts;
using ZalmeNia.Controls;

namespace ZalmeNia.Core {
    public abstract class AbstractChartItem<T> : Panel, IGraph where T : class, IData {
        private ChartBase<T> chartBase;
        private T data;
        /// <summary>
        /// Single value label reused across updates; SetValue(double) creates it on first need.
        /// </summary>
        protected internal TextBlock valueTextBlock;
        /// <summary>
        /// Label pool for the multi-value SetValue overload, sized on first use from that call's
        /// list count.
        /// </summary>
        protected internal ItemTextBlockPanel valueTextBlockPanel;
        /// <summary>
        /// Union of drawn rects in chart coordinates; it keeps its previous value when a pass
        /// records nothing.
        /// </summary>
        private Rect measuredRect;

        public AbstractChartItem(ChartBase<T> chart, T data) {
            chartBase = chart;
            this.data = data;
            calculatePanel.RenderTransform = calculateTranslateTransform;
            this.Children.Add(calculatePanel);
        }

        /// <summary>
        /// True when the next measure pass must redraw; Update sets it and MeasureOverride clears
        /// it before drawing.
        /// </summary>
        internal bool calculate = true;
        private IList<Rect> calculateRects = new List<Rect>();
        protected readonly Canvas calculatePanel = new Canvas();
        private readonly TranslateTransform calculateTranslateTransform = new TranslateTransform();

        protected abstract void OnUpdateUI(Rect rect);

        public Rect MeasuredRect {
            get {
                return measuredRect;
            }
            set {
                measuredRect = value;
            }
        }

        protected internal void AddCalculateRect(Rect rect) {
            calculateRects.Add(rect);
        }

        public T GetData() {
            return data;
        }

        public virtual void Update() {
            calculate = true;
            this.InvalidateMeasure();
            this.InvalidateArrange();
        }

        /// <summary>
        /// When the flag is clear, measure only returns the cached size, so ordinary layout passes
        /// do not redraw.
        /// </summary>
        protected sealed override Size MeasureOverride(Size availableSize) {
            if(calculate) {
                calculate = false;
                calculateRects.Clear();
                calculatePanel.Children.Clear();
                this.Effect = GetSelectedEffect();

                string toolTip = chartBase.GetToolTip(data);
                ToolTipService.SetToolTip(this, toolTip);

                // Nothing is drawn or recorded while the chart has no positive background area,
                // for example before it has been sized.
                Rect? rect = chartBase.BackgroundRect;
                if(rect.HasValue && rect.Value.Width > 0 && rect.Value.Height > 0)
                    OnUpdateUI(rect.Value);

                Rect unionRect = Rect.Empty;
                foreach(Rect rect1 in calculateRects) {
                    unionRect.Union(rect1);
                }

                // With nothing recorded, MeasuredRect keeps its old bounds, and the transform
                // below still uses them.
                if(unionRect != Rect.Empty) {
                    eval_a4.eval_a(ref unionRect, this.Effect);
                    MeasuredRect = unionRect;
                }

                // Shifts content so the measured rect's top left maps to the panel origin; bounds
                // at (40, 60) move content by (-40, -60).
                calculateTranslateTransform.X = -MeasuredRect.X;
                calculateTranslateTransform.Y = -MeasuredRect.Y;
            }
            return new Size(MeasuredRect.Width, MeasuredRect.Height);
        }

        protected sealed override Size ArrangeOverride(Size finalSize) {
            calculatePanel.Arrange(new Rect(0, 0, MeasuredRect.Width, MeasuredRect.Height));
            return new Size(MeasuredRect.Width, MeasuredRect.Height);
        }

        /// <summary>
        /// Selected items get a shadow built from the chart's shadow color and offset; other items
        /// get no effect.
        /// </summary>
        protected virtual Effect GetSelectedEffect() {
            if(chartBase.IsSelected(data)) {
                return eval_a4.eval_a("shadow", chartBase.ShadowColor, chartBase.ShadowOffset);
            }
            return null;
        }

        /// <summary>
        /// Only configures the label and reports whether it should show; the caller positions it
        /// with MeasureAndCalculate and adds it to the canvas. When the value is hidden, an
        /// existing label is removed from the canvas.
        /// </summary>
        internal bool SetValue(double value) {
            ChartText<T> textInfo = null;
            if(chartBase.ValueVisible) {
                textInfo = chartBase.GetValueTextInfo(GetData(), value);
            }
            if(textInfo != null) {
                if(valueTextBlock == null) {
                    valueTextBlock = new TextBlock();
                }
                eval_a4.eval_a(valueTextBlock, textInfo.Text, textInfo.Font, textInfo.Color == null ? Colors.Black : textInfo.Color.Value, chartBase.ValueSize, chartBase.ValueItalic, chartBase.ValueBold, chartBase.ValueUnderline);
            } else if(valueTextBlock != null) {
                calculatePanel.Children.Remove(valueTextBlock);
            }
            return textInfo != null;
        }

        /// <summary>
        /// A shown value borrows the next pooled text block; a hidden value lowers the pool's count
        /// by one. The pool is created once, from the count of the first list passed.
        /// </summary>
        internal bool SetValue(IList<double> list, int index) {
            ChartText<T> textInfo = null;
            if(chartBase.ValueVisible) {
                textInfo = chartBase.GetValueTextInfo(GetData(), list[index]);
            }
            if(valueTextBlockPanel == null) {
                valueTextBlockPanel = new ItemTextBlockPanel(calculatePanel, list.Count);
            }
            if(textInfo != null) {
                TextBlock textBlock = valueTextBlockPanel.Borrow();
                eval_a4.eval_a(textBlock, textInfo.Text, textInfo.Font, textInfo.Color == null ? Colors.Black : textInfo.Color.Value, chartBase.ValueSize, chartBase.ValueItalic, chartBase.ValueBold, chartBase.ValueUnderline);
            } else {//隐藏值
                valueTextBlockPanel.SetCount(valueTextBlockPanel.GetCount() - 1);
            }
            return textInfo != null;
        }

        /// <summary>
        /// With center, y is the label's vertical middle; otherwise y is its bottom edge. The
        /// label's measured rect is recorded where it is drawn.
        /// </summary>
        protected internal void MeasureAndCalculate(double x, double y, bool center) {
            eval_a4.eval_a(valueTextBlock, x, y, center ? "center" : "top");
            AddCalculateRect(new Rect(Canvas.GetLeft(valueTextBlock), Canvas.GetTop(valueTextBlock), valueTextBlock.ActualWidth, valueTextBlock.ActualHeight));
        }

        /// <summary>
        /// Same as the overload above, for the pooled label at the given position in the pool's
        /// list.
        /// </summary>
        protected internal void MeasureAndCalculate(double x, double y, int index, bool center) {
            TextBlock textBlock = valueTextBlockPanel.Get(index);
            eval_a4.eval_a(textBlock, x, y, center ? "center" : "top");
            AddCalculateRect(new Rect(Canvas.GetLeft(textBlock), Canvas.GetTop(textBlock), textBlock.ActualWidth, textBlock.ActualHeight));
        }
    }
}
