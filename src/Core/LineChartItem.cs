/*
 * Draws one line-chart item onto the calculate panel. Each non-zero proportion becomes a point
 * joined into a path, with an optional value label and an anchor shape. A zero proportion is a
 * gap, which splits the line into separate paths when the chart is Interruptable. The bounds of
 * every path, label and anchor go to AddCalculateRect.
 */
namespace ZalmeNia.Core
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Shapes;
    using ZalmeNia.Charts;

    public class LineChartItem<T> : AbstractChartItem<T> where T : class, IData
    {
        private LineChart<T> lineChart;
        /// <summary>
        /// A pool of text blocks on calculatePanel, resized on each update to the number of values.
        /// </summary>
        private ItemTextBlockPanel textBlockPool;

        public LineChartItem(LineChart<T> chart, T data) : base(chart, data)
        {
            this.lineChart = chart;
            this.textBlockPool = new ItemTextBlockPanel(this.calculatePanel);
        }

        protected override void OnUpdateUI(Rect rect)
        {
            ScaleChartData<T> info = (ScaleChartData<T>) this.lineChart.GetChartInfo(this.GetData());
            // Points are kept for anchors only when AnchorSize is positive; otherwise the list is
            // null and no anchors are drawn.
            IList<Point> points = info.AnchorSize > 0 ? new List<Point>() : null;
            IList<double> proportions = info.Proportions;
            int valueLength = proportions.Count;
            this.textBlockPool.SetCount(valueLength);
            IList<object> paths = new List<object>();
            Path path = new Path();
            path.Stroke = Utils.CreateSolidColorBrush(info.Color == null ? Colors.Black : info.Color.Value);
            path.StrokeThickness = info.LineWidth;
            for(int i = 0; i < valueLength; i++)
            {
                double proportion = proportions[i];
                if(proportion != 0)
                {
                    // x is rect.X + ColumnWidth*(1 + 1.5i), so with ColumnWidth 10, index 2 sits
                    // at rect.X + 40. y rises from Skyline by ValidHeight times the proportion, so
                    // 0.5 lands halfway up.
                    Point point = new Point(rect.X + this.lineChart.ColumnWidth * (1 + i * 1.5), this.lineChart.Skyline - this.lineChart.ValidHeight * proportion);
                    paths.Add(point);
                    TextBlock textBlock = this.textBlockPool.Borrow();
                    ChartText<T> info2 = this.lineChart.GetValueTextInfo(this.GetData(), info.Values[i]);
                    if(info2 != null)
                    {
                        eval_a4.eval_a(textBlock, info2.Text, info2.Font, info2.Color == null ? Colors.Black : info2.Color.Value, this.lineChart.ValueSize, this.lineChart.ValueItalic, this.lineChart.ValueBold, this.lineChart.ValueUnderline);
                        eval_a4.eval_a(textBlock, point.X, point.Y, "top");
                        this.AddCalculateRect(new Rect((double)textBlock.GetValue(Canvas.LeftProperty), (double)textBlock.GetValue(Canvas.TopProperty), textBlock.ActualWidth, textBlock.ActualHeight));
                    } else
                    {
                        // With no value text for this point, the borrowed block goes back to the
                        // pool and no label is placed.
                        this.textBlockPool.Return(textBlock);
                    }
                    if(points != null)
                    {
                        points.Add(point);
                    }
                } else
                {
                    // Flushes the pending segment into its own path and starts a new path with the
                    // same stroke. The check on paths.Count stops a run of zeros from adding empty
                    // paths.
                    if(this.lineChart.Interruptable && paths.Count > 0)
                    {
                        path.Data = eval_a4.eval_a(paths);
                        this.calculatePanel.Children.Add(path);
                        this.AddCalculateRect(path.Data.Bounds);
                        paths = new List<object>();
                        path = new Path();
                        path.Stroke = Utils.CreateSolidColorBrush(info.Color == null ? Colors.Black : info.Color.Value);
                        path.StrokeThickness = info.LineWidth;
                    }
                }
            }
            // The last open segment still needs to be flushed after the loop.
            if(paths.Count > 0)
            {
                path.Data = eval_a4.eval_a(paths);
                calculatePanel.Children.Add(path);
                this.AddCalculateRect(path.Data.Bounds);
            }
            // Anchors are added after all line paths, so they render above them. gap centers each
            // shape on its point: a size of 6 spans X-3 to X+3.
            if(points != null && points.Count > 0)
            {
                double gap = info.AnchorSize/2;
                foreach(Point point in points)
                {
                    Path anchorPath = new Path();
                    anchorPath.Fill = Utils.CreateSolidColorBrush(info.Color == null ? Colors.Black : info.Color.Value);
                    anchorPath.Data = ShapeUtils.CreateShape(info.AnchorShape, point.X - gap, point.Y - gap, info.AnchorSize, info.AnchorSize);
                    calculatePanel.Children.Add(anchorPath);
                    this.AddCalculateRect(anchorPath.Data.Bounds);
                }
            }
        }
    }
}
