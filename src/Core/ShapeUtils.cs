using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace ZalmeNia.Core {
    /// <summary>
    /// Geometry of a shape named as in Consts (SHAPE_RECTANGLE, SHAPE_OVAL, ...) inside a rect, for
    /// chart anchors, bubbles and bars.
    /// </summary>
    internal static class ShapeUtils {
        /// <summary>
        /// A null shape gives a rectangle; an unknown name throws. Polygons are closed figures
        /// whose corners touch the rect's edges.
        /// </summary>
        internal static Geometry CreateShape(string shape, double x, double y, double width, double height) {
            Rect rect = new Rect(x, y, Math.Max(width, 0), Math.Max(height, 0));
            if(shape == null || shape == "rectangle") {
                return new RectangleGeometry(rect);
            }
            if(shape == "roundrect") {
                double radius = Math.Min(rect.Width, rect.Height) / 4;
                return new RectangleGeometry(rect, radius, radius);
            }
            if(shape == "oval") {
                return new EllipseGeometry(rect);
            }
            if(shape == "circle") {
                double radius = Math.Min(rect.Width, rect.Height) / 2;
                return new EllipseGeometry(new Point(x + rect.Width / 2, y + rect.Height / 2), radius, radius);
            }
            if(shape == "triangle") {
                return CreatePolygon(new Point(x + rect.Width / 2, y), new Point(rect.Right, rect.Bottom), new Point(x, rect.Bottom));
            }
            if(shape == "diamond") {
                return CreatePolygon(new Point(x + rect.Width / 2, y), new Point(rect.Right, y + rect.Height / 2), new Point(x + rect.Width / 2, rect.Bottom), new Point(x, y + rect.Height / 2));
            }
            if(shape == "hexagon") {
                return CreatePolygon(new Point(x + rect.Width / 4, y), new Point(x + rect.Width * 3 / 4, y), new Point(rect.Right, y + rect.Height / 2),
                    new Point(x + rect.Width * 3 / 4, rect.Bottom), new Point(x + rect.Width / 4, rect.Bottom), new Point(x, y + rect.Height / 2));
            }
            if(shape == "pentagon") {
                return CreatePolygon(GetStarPoints(rect, 5, 1));
            }
            if(shape == "star") {
                // The inner corners of a regular five-pointed star lie at 0.382 of its radius.
                return CreatePolygon(GetStarPoints(rect, 10, 0.382));
            }
            throw new Exception("Can not resolve shape '" + shape + "'");
        }

        /// <summary>
        /// Corners on the ellipse of the rect, the first at the top, every second one pulled in to
        /// innerRate of the radius.
        /// </summary>
        private static Point[] GetStarPoints(Rect rect, int count, double innerRate) {
            Point[] points = new Point[count];
            double cx = rect.X + rect.Width / 2;
            double cy = rect.Y + rect.Height / 2;
            for(int i = 0; i < count; i++) {
                double angle = -Math.PI / 2 + Math.PI * 2 * i / count;
                double rate = i % 2 == 1 ? innerRate : 1;
                points[i] = new Point(cx + Math.Cos(angle) * rect.Width / 2 * rate, cy + Math.Sin(angle) * rect.Height / 2 * rate);
            }
            return points;
        }

        private static Geometry CreatePolygon(params Point[] points) {
            PathFigure figure = new PathFigure();
            figure.StartPoint = points[0];
            figure.Segments.Add(new PolyLineSegment(new List<Point>(points).GetRange(1, points.Length - 1), true));
            figure.IsClosed = true;
            PathGeometry geometry = new PathGeometry();
            geometry.Figures.Add(figure);
            return geometry;
        }
    }
}
