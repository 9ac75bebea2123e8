/*
 * Draws one series of a bar chart as rectangles on the shared calculate panel, in one of five
 * layouts chosen by the chart's type string. OnUpdateUI loads the series' scale data into a field
 * and sizes the label pool. It then hands off to a layout method that reads that field, so the
 * field must be set before any layout runs. Each layout turns proportions into pixel heights
 * against the chart's valid height and skyline, and Bar draws each shape and records its bounds.
 */
using System;
using ZalmeNia.Charts;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;

namespace ZalmeNia.Core
{
    public class BarChartLayouter<T> : AbstractChartItem<T> where T : class, IData
    {
        private BarChart<T> barChart;
        /// <summary>
        /// Refreshed on every update from the chart and read by all layout methods, rather than
        /// being passed to them.
        /// </summary>
        private ScaleChartData<T> data;

        public BarChartLayouter(BarChart<T> barChart, T anchor)
            : base(barChart, anchor)
        {
            this.barChart = barChart;
        }

        protected override void OnUpdateUI(Rect rect)
        {
            // A null result ends the update with nothing drawn. A type string that matches none of
            // the branches below also draws nothing.
            this.data = (ScaleChartData<T>)this.barChart.GetChartInfo(this.GetData());
            if (this.data == null)
                return;
            if (this.data.Values != null)
            {
                // Created on first use and reused afterwards, with one pooled entry per value set
                // before any layout takes labels from it.
                if (this.valueTextBlockPanel == null)
                {
                    this.valueTextBlockPanel = new ItemTextBlockPanel(this.calculatePanel);
                }
                this.valueTextBlockPanel.SetCount(this.data.Values.Count);
            }

            if (this.barChart.Type == "default")
            {
                this.LayoutSimple(rect, this.barChart.ValidHeight, this.barChart.Skyline);
            }
            else if (this.barChart.Type == "group")
            {
                this.LayoutGroup(rect, this.barChart.ValidHeight, this.barChart.Skyline);
            }
            else if (this.barChart.Type == "percent")
            {
                this.LayoutPercent(rect, this.barChart.ValidHeight, this.barChart.Skyline);
            }
            else if (this.barChart.Type == "stack")
            {
                this.LayoutStack(rect, this.barChart.ValidHeight, this.barChart.Skyline);
            }
            else if (this.barChart.Type == "layer")
            {
                this.LayoutLayer(rect, this.barChart.ValidHeight, this.barChart.Skyline);
            }
        }

        private void LayoutSimple(Rect rect, double validHeight, double skyline)
        {
            double columnWidth = this.barChart.ColumnWidth;

            int index = this.data.Index;
            // Columns sit 1.5 widths apart, starting half a width in: with width 20 and index 2
            // the bar starts 20 × 3.5 = 70 past rect.X. Here the series index, not a column loop,
            // picks the slot.
            double x = rect.X + columnWidth * (0.5 + index * 1.5);
            double height = Math.Abs(validHeight * this.data.Proportion);


            // Positive values rise from the skyline and negative ones hang below it. With valid
            // height 200 and proportion -0.3, the height is 60 and y is the skyline itself.
            double y = this.data.Proportion > 0 ? (skyline - height) : skyline;
            this.Bar(this.data.Color, x, y, columnWidth, height);

            if (base.SetValue(this.data.Value))
            {
                this.MeasureAndCalculate(x + columnWidth / 2, y, false);
                if (this.valueTextBlock != null)
                {
                    this.calculatePanel.Children.Add(this.valueTextBlock);
                }
            }
        }

        private void LayoutPercent(Rect rect, double validHeight, double skyline)
        {
            // Percent is drawn with the stack geometry unchanged, so any difference between the
            // two comes from the proportions held in the data.
            this.LayoutStack(rect, validHeight, skyline);
        }

        private void LayoutStack(Rect rect, double validHeight, double skyline)
        {
            int columnCount = this.barChart.ColumnCount;

            double columnWidth = this.barChart.ColumnWidth;
            // Labels take pooled text blocks in the order they are drawn, so skipped columns take
            // none.
            int text = 0;

            for (int i = 0; i < columnCount; i++)
            {
                double col_x = rect.X + columnWidth * (0.5 + i * 1.5);
                if (i >= this.data.Proportions.Count)
                    continue;
                Double p = this.data.Proportions[i];

                // Zero-height segments are skipped so that they add no rectangle and no label, and
                // so are NaN ones, which percent gives for a missing value or a zero column total.
                if (p == 0.0 || double.IsNaN(p))
                    continue;

                double height = validHeight * p;

                // The segment is lifted by this series' entry in TotalProportion for the column.
                // With valid height 200, p 0.25 and an entry of 0.5, the height is 50 and y is
                // skyline − 150, so the segment spans 150 to 100 above the skyline.
                double y = skyline - (height + validHeight * this.data.TotalProportion[i][this.GetData().ID]);

                this.Bar(this.data.Color, col_x, y, columnWidth, height);

                if (base.SetValue(this.data.Values, i))
                {
                    // Stack labels sit at the segment's vertical middle, while the other layouts
                    // label at the bar's top edge.
                    this.MeasureAndCalculate(col_x + columnWidth / 2, y + height / 2, text++, true);
                }
            }
        }

        private void LayoutLayer(Rect rect, double validHeight, double skyline)
        {
            int len = this.barChart.PublishedDatas.Count;
            int columnCount = this.barChart.ColumnCount;

            double columnWidth = this.barChart.ColumnWidth;

            // Each series widens its bar by this step on both sides, beyond a core of a quarter
            // column width.
            double width = columnWidth * 3 / 8 / len;
            int text = 0;

            for (int i = 0; i < columnCount; i++)
            {


                double x = rect.X + columnWidth * (0.5 + i * 1.5);

                int index = this.data.Index;

                if (i >= this.data.Proportions.Count)
                    continue;

                Double p = this.data.Proportions[i];

                if (p == 0.0)
                    continue;

                double height = validHeight * p;

                double y = skyline - height;

                // Bars are nested and all centred on x + columnWidth/2, with lower series indices
                // wider. With width 16 and two series the step is 3, so index 0 spans x to x+16
                // and index 1 spans x+3 to x+13.
                double c_x = x + columnWidth / 2 - columnWidth / 8 - width * (len - index);
                double c_width = (columnWidth / 8 + width * (len - index)) * 2;
                this.Bar(this.data.Color, c_x, y, c_width, height);
                if (base.SetValue(this.data.Values, i))
                {
                    this.MeasureAndCalculate(c_x + c_width / 2, y, text++, false);
                }

            }
        }

        private void LayoutGroup(Rect rect, double validHeight, double skyline)
        {
            int len = this.barChart.PublishedDatas.Count;
            int columnCount = this.barChart.ColumnCount;


            double columnWidth = this.barChart.ColumnWidth;

            // Series share one column side by side. With width 20 and four series each slot is 5
            // wide, and series index 2 starts 10 past the column's x.
            double width = columnWidth / len;
            int text = 0;

            for (int i = 0; i < columnCount; i++)
            {
                double x = rect.X + columnWidth * (0.5 + i * 1.5);

                if (i >= this.data.Proportions.Count)
                    continue;

                Double p = this.data.Proportions[i];

                if (p == 0)
                    continue;

                double height = validHeight * p;


                double y = skyline - height;

                this.Bar(this.data.Color, x + width * (this.data.Index), y, width, height);

                if (base.SetValue(this.data.Values, i))
                {
                    this.MeasureAndCalculate(x + width * (this.data.Index) + width / 2, y, text++, false);
                }
            }
        }

        private void Bar(Color? color, double x, double y, double width, double height)
        {
            Rectangle rect = new System.Windows.Shapes.Rectangle();
            // A missing colour falls back to black.
            rect.Fill = eval_a4.eval_c(color.GetValueOrDefault(Colors.Black));
            // From two corners, so a negative height (a negative value) gives a bar hanging down.
            Rect rectbounds = new Rect(new Point(x, y), new Point(x + width, y + height));
            Utils.SetValueToControlRect(rect, rectbounds);
            this.calculatePanel.Children.Add(rect);
            base.AddCalculateRect(rectbounds);
        }
    }
}
