/*
 * Draws one pie chart item as a shape on the item's canvas, from the PieChartData that
 * PieChart.ValidateModel stored for it. OnUpdateUI picks a layout from the chart's Type: a single
 * slice for "oval" and "circle", up to three ring bands for "donut" and "ovalDonut", and a
 * rectangle segment for "line". Sine terms are subtracted from the centre Y on a surface where Y
 * grows downward, so angles turn counter-clockwise on screen. Every shape goes through
 * DrawGeometry, which records its bounds for the base class's sizing, and a shown value label is
 * placed with MeasureAndCalculate and added to the canvas last.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using ZalmeNia.Charts;

namespace ZalmeNia.Core {
    public class PieChartItem<T> : AbstractChartItem<T> where T : class, IData {
        private PieChart<T> pieChart;

        public PieChartItem(PieChart<T> pieChart_, T data)
            : base(pieChart_, data) {
            pieChart = pieChart_;
        }

        protected override void OnUpdateUI(Rect rect) {
            // The cast expects ValidateModel to have stored a PieChartData for this item.
            PieChartData<T> pieChartData = (PieChartData<T>)pieChart.GetChartInfo(GetData());
            bool showValue = SetValue(pieChartData.Value);
            if(pieChart.Type == "oval" || pieChart.Type == "circle") {
                double cx = rect.X + rect.Width / 2;
                double cy = rect.Y + rect.Height / 2;
                double cr_x = rect.Width / 2;
                double cr_y = rect.Height / 2;
                if(pieChart.Type == "circle") {
                    // Circle types use the smaller half-axis for both radii so the slice stays
                    // round in a non-square rect.
                    cr_x = cr_y = Math.Min(cr_x, cr_y);
                }
                double offCx = 0;
                double offCy = 0;
                // A selected slice moves outward along its middle angle by SelectOffset, with the
                // Y shift scaled by cr_y / cr_x to follow an oval. A middle angle of 0 moves it
                // right by the full offset, and π/2 moves it up by the offset times cr_y / cr_x.
                if(pieChart.IsSelected(GetData())) {
                    double angle1 = (pieChartData.StartAngle + pieChartData.Arc / 2);
                    offCx = Math.Cos(angle1) * pieChart.SelectOffset;
                    offCy = Math.Sin(angle1) * pieChart.SelectOffset * cr_y / cr_x;
                }
                DrawCircle(cx + offCx, cy - offCy, pieChartData.StartAngle, pieChartData.Arc, cr_x, cr_y, pieChartData.Color);
                if(showValue) {
                    double angle1 = (pieChartData.StartAngle + pieChartData.Arc / 2);
                    // The label sits on the middle angle at ValuePosition times each radius; 0.5
                    // puts it halfway between the centre and the rim.
                    MeasureAndCalculate(cx + offCx + Math.Cos(angle1) * cr_x * pieChart.ValuePosition,
                        cy - offCy - Math.Sin(angle1) * cr_y * pieChart.ValuePosition, true);
                }
            } else if(pieChart.Type == "donut" || pieChart.Type == "ovalDonut") {
                double cx = rect.X + rect.Width / 2;
                double cy = rect.Y + rect.Height / 2;
                double cr_x = rect.Width / 2;
                double cr_y = rect.Height / 2;
                if(pieChart.Type == "donut") {
                    cr_x = cr_y = Math.Min(cr_x, cr_y);
                }
                double offCx = 0;
                double offCy = 0;

                if(pieChart.IsSelected(GetData())) {
                    double angle1 = (pieChartData.StartAngle + pieChartData.Arc / 2);
                    offCx = Math.Cos(angle1) * pieChart.SelectOffset;
                    offCy = Math.Sin(angle1) * pieChart.SelectOffset * cr_y / cr_x;
                }

                Color? color = pieChartData.Color;
                Color drawColor = (color == null ? Colors.Black : color.Value);

                // Band widths: a rate above 1 is read as pixels, otherwise as a fraction of the
                // radius. With radius 100, rate 0.1 gives 10 and rate 4 gives 4.
                double cr_x1 = pieChart.InnerDarkerRadius > 1 ? pieChart.InnerDarkerRadius : cr_x * pieChart.InnerDarkerRadius,
                        cr_y1 = pieChart.InnerDarkerRadius > 1 ? pieChart.InnerDarkerRadius : cr_y * pieChart.InnerDarkerRadius,
                        cr_x2 = pieChart.OuterBrighterRadius > 1 ? pieChart.OuterBrighterRadius : cr_x * pieChart.OuterBrighterRadius,
                        cr_y2 = pieChart.OuterBrighterRadius > 1 ? pieChart.OuterBrighterRadius : cr_y * pieChart.OuterBrighterRadius;
                
                // Outer band from radius minus cr_x2 out to the rim, in a color from
                // eval_a4.eval_b; only the X width is checked for zero.
                if(cr_x2 != 0) {
                    DrawCircle(eval_a4.eval_b(drawColor), cx, cy, offCx, offCy,
                        pieChartData.StartAngle, pieChartData.Arc,
                        cr_x - cr_x2, cr_y - cr_y2, cr_x, cr_y);
                }

                // Main band, from the hole plus the inner band out to where the outer band starts.
                DrawCircle(pieChartData.Color, cx, cy, offCx, offCy,
                    pieChartData.StartAngle, pieChartData.Arc,
                    cr_x * pieChart.DonutRate + cr_x1, cr_y * pieChart.DonutRate + cr_y1,
                    cr_x - cr_x2, cr_y - cr_y2);

                if(cr_x1 != 0) {
                    // Inner band, from the hole's edge outward by cr_x1, in a color from
                    // eval_a4.eval_b with 20.
                    DrawCircle(eval_a4.eval_b(drawColor, 20), cx, cy, offCx, offCy,
                        pieChartData.StartAngle, pieChartData.Arc,
                        cr_x * pieChart.DonutRate, cr_y * pieChart.DonutRate,
                        cr_x * pieChart.DonutRate + cr_x1, cr_y * pieChart.DonutRate + cr_y1);
                }

                if(showValue) {
                    double angle1 = (pieChartData.StartAngle + pieChartData.Arc / 2);
                    // The label radius runs from the hole at ValuePosition 0 to the rim at 1;
                    // DonutRate 0.5 and ValuePosition 0.5 give r = 0.75.
                    double r = pieChart.DonutRate + (1 - pieChart.DonutRate) * pieChart.ValuePosition;
                    MeasureAndCalculate(cx + offCx + Math.Cos(angle1) * cr_x * r, cy - offCy - Math.Sin(angle1) * cr_y * r, true);
                }
            } else if(pieChart.Type == "line") {
                // In line mode cx is the bar thickness, LineRate times the height, and cy is the
                // bar's top, set so the bar is centred vertically. Each item starts at its
                // TotalProportion of the width and spans its Proportion of the width. Example:
                // width 300, TotalProportion 0.25 and Proportion 0.5 give a segment from x 75 with
                // length 150.
                double cx = rect.Height * pieChart.LineRate;
                double cy = rect.Y + rect.Height / 2 - cx / 2;
                double cx_ = rect.X + rect.Width * pieChartData.TotalProportion;
                double cx__ = rect.Width * pieChartData.Proportion;

                // Selected items are raised by SelectOffset.
                double d = pieChart.IsSelected(GetData()) ? -pieChart.SelectOffset : 0;
                DrawGeometry(ShapeUtils.CreateShape("rectangle", cx_, cy + d, cx__, cx), pieChartData.Color);
                if(showValue) {
                    // Label X is the segment's middle; ValuePosition 0 puts the label's centre at
                    // the bar's bottom and 1 at its top.
                    MeasureAndCalculate(cx_ + cx__ / 2, cy + cx + d - cx * pieChart.ValuePosition, true);
                }
            }

            // Added after the shapes so it lies above them; MeasureOverride cleared the canvas, so
            // the label is added again on each pass.
            if(showValue && valueTextBlock != null) {
                calculatePanel.Children.Add(valueTextBlock);
            }
        }

        /// <summary>
        /// Builds a ring sector from four pieces in order: the outer arc from startAngle, a line to
        /// the inner arc's end, the inner arc traced back with -arc, and a line back to the outer
        /// start. Endpoints are computed from the unshifted centre, and the select offset is added
        /// afterwards.
        /// </summary>
        private void DrawCircle(Color? color, double cx, double cy, double offX, double offY, double startAngle, double arc,
                                        double innerRx, double innerRy, double outerRx, double outerRy) {
            double x1 = cx + Math.Cos(startAngle) * innerRx;
            double y1 = cy - Math.Sin(startAngle) * innerRy;
            double x2 = cx + Math.Cos(startAngle + arc) * innerRx;
            double y2 = cy - Math.Sin(startAngle + arc) * innerRy;

            double sx1 = cx + Math.Cos(startAngle) * outerRx;
            double sy1 = cy - Math.Sin(startAngle) * outerRy;
            double sx2 = cx + Math.Cos(startAngle + arc) * outerRx;
            double sy2 = cy - Math.Sin(startAngle + arc) * outerRy;
            IList<object> geometryList = new List<object>();
            GeometryUtil.InternalDrawCircle(cx + offX, cy - offY, startAngle, arc, outerRx, outerRy, false, geometryList);
            IList<Point> outPoint = new List<Point>();
            outPoint.Add(new Point(sx2 + offX, sy2 - offY));
            outPoint.Add(new Point(x2 + offX, y2 - offY));
            geometryList.Add(outPoint);
            GeometryUtil.InternalDrawCircle(cx + offX, cy - offY, startAngle + arc, -arc, innerRx, innerRy, false, geometryList);
            outPoint = new List<Point>();
            outPoint.Add(new Point(x1 + offX, y1 - offY));
            outPoint.Add(new Point(sx1 + offX, sy1 - offY));
            geometryList.Add(outPoint);
            DrawGeometry(eval_a4.eval_a(geometryList), color);
        }

        /// <summary>
        /// Each shape records its geometry bounds, which MeasureOverride unions into the item's
        /// size.
        /// </summary>
        private void DrawGeometry(Geometry geometry, Color? color) {
            Path path = new Path();
            path.Data = geometry;
            path.Fill = Utils.CreateSolidColorBrush(color == null ? Colors.Black : color.Value);
            calculatePanel.Children.Add(path);
            Rect rect = path.Data.Bounds;
            AddCalculateRect(rect);
        }

        /// <summary>
        /// Slice form for the oval and circle types, passing true to
        /// GeometryUtil.InternalDrawCircle where the ring form passes false.
        /// </summary>
        private void DrawCircle(double cx, double cy, double startAngle, double arc, double cr_x, double cr_y, Color? color) {
            IList<object> geometries = new List<object>();
            GeometryUtil.InternalDrawCircle(cx, cy, startAngle, arc, cr_x, cr_y, true, geometries);
            DrawGeometry(eval_a4.eval_a(geometries), color);
        }
    }
}
