/*
 * Plots one series of a bubble chart by placing a filled shape for each point at its x and y
 * proportions of the plot area, sized from that point's value. OnUpdateUI resizes a pool of text
 * blocks to the point count. For each drawn point it then borrows a block and either fills and
 * positions it or returns it to the pool. The bounds of both the shapes and the labels are added
 * as calculate rects.
 */
using ZalmeNia.Charts;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;

namespace ZalmeNia.Core
{
    public class BubbleChartLayouter<T> : AbstractChartItem<T> where T : class, IData
    {
        private BubbleChart<T> bubbleChart;
        private ItemTextBlockPanel chartTextHelper;

        public BubbleChartLayouter(BubbleChart<T> bubbleChart, T anchor)
            : base(bubbleChart, anchor)
        {
            this.bubbleChart = bubbleChart;
            chartTextHelper = new ItemTextBlockPanel(this.calculatePanel);
        }

        protected override void OnUpdateUI(Rect rect)
        {
            ScaleChartData<T> data = (ScaleChartData<T>)this.bubbleChart.GetChartInfo(this.GetData());
            System.Collections.Generic.IList<double> ys = data.YAxisProportions;
            System.Collections.Generic.IList<double> xs = data.XAxisProportions;

            // The count comes from the y proportions, while x proportions and values are indexed
            // by the same i, so those lists must be at least as long.
            int count = ys.Count;
            chartTextHelper.SetCount(count);

            for (int i = 0; i < count; i++)
            {
                double perY = ys[i];
                double perX = xs[i];

                // Points with a zero y proportion are skipped, whatever their x proportion, and so
                // are those with a NaN (missing) value.
                if (perY == 0.0 || double.IsNaN(perY) || double.IsNaN(perX))
                    continue;

                // With a background width of 400 and perX 0.25 the point lies 100 right of rect.X.
                // With valid height 300 and perY 0.5 it lies 150 above the skyline.
                Point p = new Point(rect.X + this.bubbleChart.BackgroundRect.Value.Width * perX, this.bubbleChart.Skyline - this.bubbleChart.ValidHeight * perY);

                double size = this.bubbleChart.GetSize(this.GetData(), data.Values[i]);
                double halfSize = size / 2;

                Path path = new Path();
                // Shifting by half the size centres the shape's box on the point.
                path.Data = ShapeUtils.CreateShape(data.AnchorShape, p.X - halfSize, p.Y - halfSize, size, size);
                path.Fill = eval_a4.eval_a("radial.northwest", data.Color.GetValueOrDefault(Colors.Black), Colors.White);
                this.calculatePanel.Children.Add(path);
                this.AddCalculateRect(path.Data.Bounds);

                TextBlock bubbleText = this.chartTextHelper.Borrow();
                ChartText<T> textinfo = this.bubbleChart.GetValueTextInfo(this.GetData(), size);
                if (textinfo != null)
                {
                    eval_a4.eval_a(bubbleText, textinfo.Text, textinfo.Font, textinfo.Color.GetValueOrDefault(Colors.Black), this.bubbleChart.ValueSize, this.bubbleChart.ValueItalic, this.bubbleChart.ValueBold, this.bubbleChart.ValueUnderline);
                    eval_a4.eval_b(bubbleText, p.X, p.Y);
                    // The label's rect is read back from its canvas position after placement, so
                    // it reflects where the block actually sits.
                    this.AddCalculateRect(new Rect((double)bubbleText.GetValue(Canvas.LeftProperty), (double)bubbleText.GetValue(Canvas.TopProperty), bubbleText.ActualWidth, bubbleText.ActualHeight));
                }
                else
                {
                    // Blocks for points without text info go back to the pool, so only labelled
                    // points keep one.
                    this.chartTextHelper.Return(bubbleText);
                }
            }
        }
    }
}
