/*
 * Static geometry helpers on WPF Rect, Point and Matrix values, holding no state between calls.
 * One group derives rectangles from a list of rects: their union, an ellipse or circle around all
 * their corners, inset or centred variants, and the top-left point for placing a box of a given
 * size against a rect by a position string. The other group works on paths stored as a list of
 * objects. A Point there is a line to that point, and a List<Point> of 2 or 3 entries is a
 * quadratic or cubic curve whose last entry is its end. ToSegments builds such lists,
 * GetPathLength and GetPositionOnPath walk them, and InternalDrawCircle appends arcs to them.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Documents;
namespace ZalmeNia.Core
{
    /// <summary>
    /// Every member is static, so the class is only a container for these functions and keeps no
    /// fields.
    /// </summary>
    internal sealed class GeometryUtil
    {
        /// <summary>
        /// Moves the edges of rect in place: the plain prefix value goes to eval_a4.eval_a negated
        /// for both axes, then the ".left", ".right", ".top" and ".bottom" values read from style
        /// move the matching edge inward. Zero values are skipped.
        /// </summary>
        internal static void ApplyInsets(ref Rect rect, IStyle style, string prefix)
        {
            double inset = eval_a4.eval_a<double>(style, prefix);
            if (inset != 0.0)
            {
                eval_a4.eval_a(ref rect, -inset, -inset);
            }
            // The edges are adjusted on local copies and written back together at the end, so each
            // side inset is applied to the rect as it stood after the plain prefix step.
            double width, x = rect.X, height, y = rect.Y;
            width = rect.Width;
            height = rect.Height;
            inset = eval_a4.eval_a<double>(style, prefix + ".left");
            if (inset != 0.0)
            {
                x += inset;
                width -= inset;
            }
            inset = eval_a4.eval_a<double>(style, prefix + ".right");
            if (inset != 0.0)
            {
                width -= inset;
            }
            inset = eval_a4.eval_a<double>(style, prefix + ".top");
            if (inset != 0.0)
            {
                y += inset;
                height -= inset;
            }
            inset = eval_a4.eval_a<double>(style, prefix + ".bottom");
            if (inset != 0.0)
            {
                height -= inset;
            }
            // A side inset larger than the size leaves a negative extent, which is flipped so the
            // rect stays valid. Example: X 10, Width 20, left 5, right 30 gives x 15 and width
            // −15, then width 15 and x 0, so the rect spans 0 to 15.
            if (width < 0.0)
            {
                width = -width;
                x -= width;
            }
            if (height < 0.0)
            {
                height = -height;
                y -= height;
            }
            rect.X = x;
            rect.Y = y;
            rect.Width = width;
            rect.Height = height;
        }
        /// <summary>
        /// Starts from Rect.Empty, which WPF's Rect.Union treats as no area, so the result is the
        /// bounding box of the rects. A null or empty list gives Rect.Empty.
        /// </summary>
        internal static Rect Union(IList<Rect> rects)
        {
            if (rects == null)
            {
                return Rect.Empty;
            }
            Rect result = Rect.Empty;
            foreach (Rect rect in rects)
            {
                result.Union(rect);
            }
            return result;
        }
        /// <summary>
        /// Builds an ellipse with the same centre and height-to-width ratio as the union of the
        /// rects, scaled just enough that every rect corner lies on or inside it.
        /// </summary>
        internal static Rect GetEllipseBounds(IList<Rect> rects)
        {
            Rect bounds = Union(rects);
            if (bounds == Rect.Empty)
            {
                return bounds;
            }
            // With zero width or zero height the ratio cannot be formed, so the plain union is
            // returned.
            if (bounds.Width != 0.0 && bounds.Height != 0.0)
            {
                double radiusX = 0.0, ratio = bounds.Height / bounds.Width, ratioSquared = ratio * ratio, centerX = bounds.X + bounds.Width / 2.0, centerY = bounds.Y + bounds.Height / 2.0;
                IList<Point> corners = GetCorners(rects);
                foreach (Point corner in corners)
                {
                    // Dividing dy² by the squared ratio turns the ellipse test into a circle test
                    // in x units. The largest value gives radiusX². Example: one rect (0,0,4,2)
                    // has ratio 0.5 and centre (2,1). Corner (0,0) gives 4 + 1/0.25 = 8, so
                    // radiusX ≈ 2.83.
                    double dx = corner.X - centerX, dy = corner.Y - centerY, distance = dx * dx + dy * dy / ratioSquared;
                    if (distance > radiusX)
                    {
                        radiusX = distance;
                    }
                }
                radiusX = Math.Sqrt(radiusX);
                {
                    // Continuing the example, radiusY = 0.5 × 2.83 ≈ 1.41, which gives the rect
                    // (−0.83, −0.41, 5.66, 2.83).
                    double radiusY = ratio * radiusX;
                    return new Rect(centerX - radiusX, centerY - radiusY, radiusX * 2.0, radiusY * 2.0);
                }
            }
            return bounds;
        }
        /// <summary>
        /// Returns four points per rect in the order top-left, bottom-right, top-right,
        /// bottom-left. A null list gives null, and an empty list gives an empty list.
        /// </summary>
        internal static IList<Point> GetCorners(IList<Rect> rects)
        {
            if (rects == null)
            {
                return null;
            }
            IList<Point> result = new List<Point>();
            foreach (Rect rect in rects)
            {
                result.Add(new Point(rect.X, rect.Y));
                result.Add(new Point(rect.X + rect.Width, rect.Y + rect.Height));
                result.Add(new Point(rect.X + rect.Width, rect.Y));
                result.Add(new Point(rect.X, rect.Y + rect.Height));
            }
            return result;
        }
        /// <summary>
        /// Grows the union by a margin tied to its shorter side, which is handed to eval_a4.eval_a
        /// for both axes. Rect.Empty is returned unchanged.
        /// </summary>
        internal static Rect GetInflatedBounds(IList<Rect> rects)
        {
            Rect bounds = Union(rects);
            if (bounds == Rect.Empty)
            {
                return bounds;
            }
            // Example: a union of 160 by 80 gives a margin of 80 / 16 = 5.
            double margin = Math.Min(bounds.Width, bounds.Height) / 16.0;
            eval_a4.eval_a(ref bounds, margin, margin);
            return bounds;
        }
        /// <summary>
        /// Returns the square around a circle centred on the union's centre whose radius reaches
        /// the farthest rect corner. Example: a single 6 by 8 rect gives radius 5 and a 10 by 10
        /// square.
        /// </summary>
        internal static Rect GetCircleBounds(IList<Rect> rects)
        {
            Rect bounds = Union(rects);
            if (bounds == Rect.Empty)
            {
                return bounds;
            }
            double centerX, dx, centerY, dy, distance, radius = 0.0;
            centerX = bounds.X + bounds.Width / 2.0;
            centerY = bounds.Y + bounds.Height / 2.0;
            IList<Point> corners = GetCorners(rects);
            foreach (Point corner in corners)
            {
                dx = corner.X - centerX;
                dy = corner.Y - centerY;
                distance = dx * dx + dy * dy;
                if (distance > radius)
                {
                    radius = distance;
                }
            }
            radius = Math.Sqrt(radius);
            return new Rect(centerX - radius, centerY - radius, radius * 2.0, radius * 2.0);
        }
        internal static double Distance(Point start, Point end)
        {
            double dx = end.X - start.X, dy = end.Y - start.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }
        /// <summary>
        /// Returns the line's angle in radians from the slope through Math.Atan. Identical points
        /// give 0, and vertical lines give ±π/2 by the sign of the y change.
        /// </summary>
        internal static double Angle(Point start, Point end)
        {
            if (start.X == end.X)
            {
                if (end.Y == start.Y)
                {
                    return 0.0;
                }
                if (end.Y > start.Y)
                {
                    return 3.1415926535897931 / 2.0;
                }
                return -3.1415926535897931 / 2.0;
            }
            // Atan keeps the result within −π/2..π/2, so the result reflects slope only. Example:
            // (0,0)→(1,1) and (0,0)→(−1,−1) both give π/4.
            return Math.Atan((end.Y - start.Y) / (end.X - start.X));
        }
        /// <summary>
        /// True when (x, y) is within tolerance of the infinite line through the two points and
        /// also inside their bounding box grown by tolerance on every side. A negative tolerance
        /// counts as 0.
        /// </summary>
        internal static bool IsNearLine(double x, double y, double x1, double y1, double x2, double y2, double tolerance)
        {
            if (tolerance < 0.0)
            {
                tolerance = 0.0;
            }
            double distance = DistanceToLine(x, y, x1, y1, x2, y2);
            // The box test limits the match to the neighbourhood of the segment, because
            // DistanceToLine measures to the whole unbounded line.
            if (distance <= tolerance && x >= Math.Min(x1, x2) - tolerance && x <= Math.Max(x1, x2) + tolerance && y >= Math.Min(y1, y2) - tolerance && y <= Math.Max(y1, y2) + tolerance)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns the perpendicular distance from (x, y) to the infinite line through (x1, y1) and
        /// (x2, y2), using the slope-intercept form y = slope·x + intercept.
        /// </summary>
        internal static double DistanceToLine(double x, double y, double x1, double y1, double x2, double y2)
        {
            double distance = 0.0;
            // A vertical line has no slope, so the horizontal gap alone is the distance.
            if (x1 == x2)
            {
                distance = Math.Abs(x - x1);
                return distance;
            }
            // Example: the line through (0,0) and (2,2) has slope 1 and intercept 0. The point
            // (0,2) then gives |0 − 2 + 0| / √2 ≈ 1.414.
            double slope = (y2 - y1) / (x2 - x1), intercept = (x2 * y1 - x1 * y2) / (x2 - x1);
            distance = Math.Abs(slope * x - y + intercept) / Math.Sqrt(slope * slope + 1.0);
            return distance;
        }
        internal static Point Middle(Point start, Point end)
        {
            return new Point((start.X + end.X) / 2.0, (start.Y + end.Y) / 2.0);
        }
        /// <summary>
        /// Makes the rectangle a square of the larger of width and height, about its own centre.
        /// </summary>
        internal static void FixUnitAspect(ref Rect rect, double width, double height)
        {
            // The side comes from the width and height arguments, not from rect's own size, while
            // the centre comes from rect.
            double size = Math.Max(width, height);
            rect = new Rect(rect.X + rect.Width / 2.0 - size / 2.0, rect.Y + rect.Height / 2.0 - size / 2.0, size, size);
        }
        /// <summary>
        /// Accepts two opposite corners in any order. Example: (5,1) and (2,4) give X 2, Y 1, Width
        /// 3, Height 3.
        /// </summary>
        internal static Rect CreateRect(double x1, double y1, double x2, double y2)
        {
            double x = x1 < x2 ? x1 : x2, y = y1 < y2 ? y1 : y2, width = Math.Abs(x1 - x2), height = Math.Abs(y1 - y2);
            return new Rect(x, y, width, height);
        }
        /// <summary>
        /// Returns the largest square centred in rect. Example: (0,0,10,4) gives (3,0,4,4).
        /// </summary>
        internal static Rect GetCenteredSquare(Rect rect)
        {
            double half = Math.Min(rect.Width, rect.Height) / 2.0;
            return new Rect(rect.X + rect.Width / 2.0 - half, rect.Y + rect.Height / 2.0 - half, half * 2.0, half * 2.0);
        }
        /// <summary>
        /// Finds where the ray from the centre of rect toward point meets the ellipse inscribed in
        /// rect. It puts y = x·dy/dx into x²/rx² + y²/ry² = 1 and solves for x. Example: rect
        /// (0,0,4,2) and point (4,1) give dx 2 and dy 0, so offsetX = 2 and the result is (4,1).
        /// </summary>
        internal static Point GetEllipseIntersection(Rect rect, Point point)
        {
            double centerX = rect.X + rect.Width / 2.0, centerY = rect.Y + rect.Height / 2.0, dx = point.X - centerX, dy = point.Y - centerY, radiusX = rect.Width / 2.0, radiusY = rect.Height / 2.0, offsetX = Math.Sqrt(1.0 / (1.0 / radiusX / radiusX + dy * dy / dx / dx / radiusY / radiusY));
            // The square root is never negative, so the sign of dx restores the side of the centre
            // the point lies on.
            if (dx < 0.0)
            {
                offsetX = -offsetX;
            }
            double offsetY;
            // A point straight above or below the centre cannot use dy/dx, so the top or bottom of
            // the ellipse is taken directly by the sign of dy.
            if (dx == 0.0)
            {
                if (dy > 0.0)
                {
                    offsetY = radiusY;
                }
                else
                {
                    offsetY = -radiusY;
                }
            }
            else
            {
                offsetY = offsetX * dy / dx;
            }
            return new Point(centerX + offsetX, centerY + offsetY);
        }
        /// <summary>
        /// Picks a point near the upper-right of a shape drawn in the box: on the ellipse for
        /// "oval", at 45° on the inscribed circle for "circle", and otherwise the box's top-right
        /// corner.
        /// </summary>
        internal static Point GetCornerPoint(double x, double y, double width, double height, string shape)
        {
            double factor;
            if (shape == "oval")
            {
                factor = 0.35;
                // The x offset of 0.35·width from the centre pairs with √(0.25 − 0.35²)·height ≈
                // 0.357·height upward. This satisfies (0.35/0.5)² + (0.357/0.5)² ≈ 1, so the point
                // lies on the ellipse.
                return new Point(x + width * 0.5 + width * factor, y + height / 2.0 - Math.Sqrt(0.25 - factor * factor) * height);
            }
            Point corner;
            if (shape == "circle")
            {
                double centerX = x + width / 2.0, centerY = y + height / 2.0, radius = Math.Min(width, height) / 2.0;
                x = centerX - radius;
                y = centerY - radius;
                width = radius * 2.0;
                height = radius * 2.0;
                // With equal half sides r, offset = r² / √(2r²) = r/√2, which is the circle point
                // at 45°.
                double halfWidth = width / 2.0, halfHeight = height / 2.0, offset = (halfWidth * halfHeight) / Math.Sqrt(halfWidth * halfWidth + halfHeight * halfHeight);
                return new Point(x + width / 2.0 + offset, y + height / 2.0 - offset);
            }
            // The corner is pulled 3 units inward on each axis, but only on an axis whose size
            // exceeds 3.
            corner = new Point(x + width, y);
            if (width > 3.0)
            {
                corner.X -= 3.0;
            }
            if (height > 3.0)
            {
                corner.Y += 3.0;
            }
            return corner;
        }
        /// <summary>
        /// Returns the bounding box of the points, or null when the list is null or empty.
        /// </summary>
        internal static Rect? GetBounds(IList<Point> points)
        {
            if (points != null && points.Count != 0)
            {
                Rect result = Rect.Empty;
                foreach (Point point in points)
                {
                    result.Union(point);
                }
                return new Rect?(result);
            }
            return default(Rect?);
        }
        /// <summary>
        /// Rounds up, then clamps to the int range before casting. Example: 3.2 gives 4, and 1e10
        /// gives int.MaxValue.
        /// </summary>
        internal static int CeilingToInt(double value)
        {
            value = Math.Ceiling(value);
            if (value > 2.147483647E+09)
            {
                return 2147483647;
            }
            if (value < -2.147483648E+09)
            {
                return -2147483648;
            }
            return (int)value;
        }
        /// <summary>
        /// Returns the top-left point for a box of size placed against rect. The first word names
        /// an anchor on rect, such as topleft, top or center. A second word names the corner of the
        /// box's diagonal that extends away from the anchor. With no second word the box is centred
        /// on the anchor.
        /// </summary>
        internal static Point GetPosition(string position, Rect rect, Size size)
        {
            // Example: the box ends at rect's top-left corner, so it sits fully above and to the
            // left of it. "topleft.bottomright" instead starts the box there, inside rect.
            if (position == "topleft.topleft")
            {
                return new Point(rect.X - size.Width, rect.Y - size.Height);
            }
            if (position == "topleft.topright")
            {
                return new Point(rect.X, rect.Y - size.Height);
            }
            if (position == "top.top")
            {
                return new Point(rect.X + rect.Width / 2.0 - size.Width / 2.0, rect.Y - size.Height);
            }
            if (position == "topright.topleft")
            {
                return new Point(rect.X + rect.Width - size.Width, rect.Y - size.Height);
            }
            if (position == "topright.topright")
            {
                return new Point(rect.X + rect.Width, rect.Y - size.Height);
            }
            if (position == "topleft")
            {
                return new Point(rect.X - size.Width / 2.0, rect.Y - size.Height / 2.0);
            }
            if (position == "top")
            {
                return new Point(rect.X - size.Width / 2.0 + rect.Width / 2.0, rect.Y - size.Height / 2.0);
            }
            if (position == "topright")
            {
                return new Point(rect.X - size.Width / 2.0 + rect.Width, rect.Y - size.Height / 2.0);
            }
            if (position == "topleft.bottomleft")
            {
                return new Point(rect.X - size.Width, rect.Y);
            }
            if (position == "topleft.bottomright")
            {
                return new Point(rect.X, rect.Y);
            }
            if (position == "top.bottom")
            {
                return new Point(rect.X + rect.Width / 2.0 - size.Width / 2.0, rect.Y);
            }
            if (position == "topright.bottomleft")
            {
                return new Point(rect.X - size.Width + rect.Width, rect.Y);
            }
            if (position == "topright.bottomright")
            {
                return new Point(rect.X + rect.Width, rect.Y);
            }
            if (position == "left.left")
            {
                return new Point(rect.X - size.Width, rect.Y + rect.Height / 2.0 - size.Height / 2.0);
            }
            if (position == "left")
            {
                return new Point(rect.X - size.Width / 2.0, rect.Y + rect.Height / 2.0 - size.Height / 2.0);
            }
            if (position == "left.right")
            {
                return new Point(rect.X, rect.Y + rect.Height / 2.0 - size.Height / 2.0);
            }
            if (position == "center")
            {
                return new Point(rect.X + rect.Width / 2.0 - size.Width / 2.0, rect.Y + rect.Height / 2.0 - size.Height / 2.0);
            }
            if (position == "right.left")
            {
                return new Point(rect.X + rect.Width - size.Width, rect.Y + rect.Height / 2.0 - size.Height / 2.0);
            }
            if (position == "right")
            {
                return new Point(rect.X + rect.Width - size.Width / 2.0, rect.Y + rect.Height / 2.0 - size.Height / 2.0);
            }
            if (position == "right.right")
            {
                return new Point(rect.X + rect.Width, rect.Y + rect.Height / 2.0 - size.Height / 2.0);
            }
            if (position == "bottomleft.topleft")
            {
                return new Point(rect.X - size.Width, rect.Y + rect.Height - size.Height);
            }
            if (position == "bottomleft.topright")
            {
                return new Point(rect.X, rect.Y + rect.Height - size.Height);
            }
            if (position == "bottom.top")
            {
                return new Point(rect.X + rect.Width / 2.0 - size.Width / 2.0, rect.Y + rect.Height - size.Height);
            }
            if (position == "bottomright.topleft")
            {
                return new Point(rect.X + rect.Width - size.Width, rect.Y + rect.Height - size.Height);
            }
            if (position == "bottomright.topright")
            {
                return new Point(rect.X + rect.Width, rect.Y + rect.Height - size.Height);
            }
            if (position == "bottomleft")
            {
                return new Point(rect.X - size.Width / 2.0, rect.Y + rect.Height - size.Height / 2.0);
            }
            if (position == "bottom")
            {
                return new Point(rect.X + rect.Width / 2.0 - size.Width / 2.0, rect.Y + rect.Height - size.Height / 2.0);
            }
            if (position == "bottomright")
            {
                return new Point(rect.X + rect.Width - size.Width / 2.0, rect.Y + rect.Height - size.Height / 2.0);
            }
            if (position == "bottomleft.bottomleft")
            {
                return new Point(rect.X - size.Width, rect.Y + rect.Height);
            }
            if (position == "bottomleft.bottomright")
            {
                return new Point(rect.X, rect.Y + rect.Height);
            }
            if (position == "bottom.bottom")
            {
                return new Point(rect.X + rect.Width / 2.0 - size.Width / 2.0, rect.Y + rect.Height);
            }
            if (position == "bottomright.bottomleft")
            {
                return new Point(rect.X + rect.Width - size.Width, rect.Y + rect.Height);
            }
            // Any string not matched above throws, naming the position in the message.
            if (!(position == "bottomright.bottomright"))
            {
                throw new Exception("Can not resolve '" + position + "' position");
            }
            return new Point(rect.X + rect.Width, rect.Y + rect.Height);
        }
        /// <summary>
        /// Uses the same rules as the Rect overload against a rect of zero size at the origin. The
        /// result is the box's top-left offset from an anchor point. Example: "top.top" with 10 by
        /// 4 gives (−5, −4).
        /// </summary>
        internal static Point GetPosition(string position, double width, double height)
        {
            Rect rect;
            rect = default(Rect);
            Size size = new Size(width, height);
            if (position == "topleft.topleft")
            {
                return new Point(rect.X - size.Width, rect.Y - size.Height);
            }
            if (position == "topleft.topright")
            {
                return new Point(rect.X, rect.Y - size.Height);
            }
            if (position == "top.top")
            {
                return new Point(rect.X + rect.Width / 2.0 - size.Width / 2.0, rect.Y - size.Height);
            }
            if (position == "topright.topleft")
            {
                return new Point(rect.X + rect.Width - size.Width, rect.Y - size.Height);
            }
            if (position == "topright.topright")
            {
                return new Point(rect.X + rect.Width, rect.Y - size.Height);
            }
            if (position == "topleft")
            {
                return new Point(rect.X - size.Width / 2.0, rect.Y - size.Height / 2.0);
            }
            if (position == "top")
            {
                return new Point(rect.X - size.Width / 2.0 + rect.Width / 2.0, rect.Y - size.Height / 2.0);
            }
            if (position == "topright")
            {
                return new Point(rect.X - size.Width / 2.0 + rect.Width, rect.Y - size.Height / 2.0);
            }
            if (position == "topleft.bottomleft")
            {
                return new Point(rect.X - size.Width, rect.Y);
            }
            if (position == "topleft.bottomright")
            {
                return new Point(rect.X, rect.Y);
            }
            if (position == "top.bottom")
            {
                return new Point(rect.X + rect.Width / 2.0 - size.Width / 2.0, rect.Y);
            }
            if (position == "topright.bottomleft")
            {
                return new Point(rect.X - size.Width + rect.Width, rect.Y);
            }
            if (position == "topright.bottomright")
            {
                return new Point(rect.X + rect.Width, rect.Y);
            }
            if (position == "left.left")
            {
                return new Point(rect.X - size.Width, rect.Y + rect.Height / 2.0 - size.Height / 2.0);
            }
            if (position == "left")
            {
                return new Point(rect.X - size.Width / 2.0, rect.Y + rect.Height / 2.0 - size.Height / 2.0);
            }
            if (position == "left.right")
            {
                return new Point(rect.X, rect.Y + rect.Height / 2.0 - size.Height / 2.0);
            }
            if (position == "center")
            {
                return new Point(rect.X + rect.Width / 2.0 - size.Width / 2.0, rect.Y + rect.Height / 2.0 - size.Height / 2.0);
            }
            if (position == "right.left")
            {
                return new Point(rect.X + rect.Width - size.Width, rect.Y + rect.Height / 2.0 - size.Height / 2.0);
            }
            if (position == "right")
            {
                return new Point(rect.X + rect.Width - size.Width / 2.0, rect.Y + rect.Height / 2.0 - size.Height / 2.0);
            }
            if (position == "right.right")
            {
                return new Point(rect.X + rect.Width, rect.Y + rect.Height / 2.0 - size.Height / 2.0);
            }
            if (position == "bottomleft.topleft")
            {
                return new Point(rect.X - size.Width, rect.Y + rect.Height - size.Height);
            }
            if (position == "bottomleft.topright")
            {
                return new Point(rect.X, rect.Y + rect.Height - size.Height);
            }
            if (position == "bottom.top")
            {
                return new Point(rect.X + rect.Width / 2.0 - size.Width / 2.0, rect.Y + rect.Height - size.Height);
            }
            if (position == "bottomright.topleft")
            {
                return new Point(rect.X + rect.Width - size.Width, rect.Y + rect.Height - size.Height);
            }
            if (position == "bottomright.topright")
            {
                return new Point(rect.X + rect.Width, rect.Y + rect.Height - size.Height);
            }
            if (position == "bottomleft")
            {
                return new Point(rect.X - size.Width / 2.0, rect.Y + rect.Height - size.Height / 2.0);
            }
            if (position == "bottom")
            {
                return new Point(rect.X + rect.Width / 2.0 - size.Width / 2.0, rect.Y + rect.Height - size.Height / 2.0);
            }
            if (position == "bottomright")
            {
                return new Point(rect.X + rect.Width - size.Width / 2.0, rect.Y + rect.Height - size.Height / 2.0);
            }
            if (position == "bottomleft.bottomleft")
            {
                return new Point(rect.X - size.Width, rect.Y + rect.Height);
            }
            if (position == "bottomleft.bottomright")
            {
                return new Point(rect.X, rect.Y + rect.Height);
            }
            if (position == "bottom.bottom")
            {
                return new Point(rect.X + rect.Width / 2.0 - size.Width / 2.0, rect.Y + rect.Height);
            }
            if (position == "bottomright.bottomleft")
            {
                return new Point(rect.X + rect.Width - size.Width, rect.Y + rect.Height);
            }
            if (position == "bottomright.bottomright")
            {
                return new Point(rect.X + rect.Width, rect.Y + rect.Height);
            }
            // An unrecognised position falls back to centring the box on the anchor, the same
            // result as "center".
            return new Point(-width / 2.0, -height / 2.0);
        }
        /// <summary>
        /// Takes a point in line coordinates, with x along the line from start (offset, or offset
        /// back from end when fromStart is false) and y across it (perpendicular). It maps this
        /// through the Matrix eval_a4.eval_a builds from the line's angle, then moves it by start.
        /// </summary>
        internal static Point GetPointOnLine(bool fromStart, Point start, Point end, double offset, double perpendicular)
        {
            double angle = Math.Atan2(end.Y - start.Y, end.X - start.X);
            Matrix rotation = eval_a4.eval_a(angle, 0.0, 0.0);
            Point result = new Point(0.0, perpendicular);
            if (fromStart)
            {
                result.X = offset;
            }
            else
            {
                result.X = Distance(start, end) - offset;
            }
            result = rotation.Transform(result);
            result.X += start.X;
            result.Y += start.Y;
            return result;
        }
        /// <summary>
        /// A segment is either a Point or a list of points whose last entry is where the segment
        /// ends.
        /// </summary>
        internal static Point GetLastPoint(object segment)
        {
            if (segment is Point)
            {
                return (Point)segment;
            }
            IList<Point> points = (IList<Point>)segment;
            return points[points.Count - 1];
        }
        /// <summary>
        /// For a curve this is its last control point, which sets the direction the curve has on
        /// arriving at its end. For a Point it is the point itself.
        /// </summary>
        private static Point GetSecondLastPoint(object segment)
        {
            if (segment is Point)
            {
                return (Point)segment;
            }
            IList<Point> points = (IList<Point>)segment;
            return points[points.Count - 2];
        }
        /// <summary>
        /// Converts the raw points and segment type strings with ToSegments before walking the
        /// path.
        /// </summary>
        internal static eval_i GetPositionOnPath(IList<Point> points, IList<string> segmentTypes, bool fromStart, double offset, double perpendicular)
        {
            return GetPositionOnPath(ToSegments(points, segmentTypes), fromStart, offset, perpendicular);
        }
        /// <summary>
        /// Returns a point and angle at a distance offset along the segment path, shifted by
        /// perpendicular across it. The first entry must be a Point and acts as the path start. A
        /// null or empty list throws.
        /// </summary>
        internal static eval_i GetPositionOnPath(IList<object> segments, bool fromStart, double offset, double perpendicular)
        {
            int index;
            object current, previous;
            double length, walked;
            eval_i result;
            if (segments != null && segments.Count != 0)
            {
                // A path of one point has no direction, so that point is returned with angle 0 and
                // offset is ignored.
                if (segments.Count == 1)
                {
                    return new eval_i((Point)segments[0], 0.0);
                }
                // Measuring from the end is done by reversing the path and measuring from its new
                // start.
                if (!fromStart)
                {
                    IList<object> reversed = Reverse(segments);
                    return GetPositionOnPath(reversed, true, offset, perpendicular);
                }
                result = null;
                previous = null;
                walked = 0.0;
                length = 0.0;
                for (index = 0; index < segments.Count; index++)
                {
                    current = segments[index];
                    if (index == 0)
                    {
                        previous = current;
                    }
                    else
                    {
                        // A non-positive offset is placed relative to the start, using the
                        // direction toward the first segment's first point (a curve's first
                        // control).
                        if (!(offset > 0.0))
                        {
                            result = GetOffsetPosition(GetLastPoint(previous), current is Point ? (Point)current : ((IList<Point>)current)[0], offset, perpendicular);
                            break;
                        }
                        // Segments are skipped while the offset lies beyond their end. Example:
                        // (0,0), (3,0), (3,4) with offset 5 skips the first line, leaving walked
                        // 3. The second line (length 4) then holds the point 2 units along, at
                        // (3,2).
                        length = GetSegmentLength(current, previous);
                        if (!(walked + length <= offset))
                        {
                            result = GetPositionOnSegment(current, previous, offset - walked, perpendicular, length);
                            break;
                        }
                        walked = walked + length;
                        previous = current;
                    }
                }
                // The offset was not reached inside any segment, so it is at or past the end. The
                // remainder offset − walked is laid out straight on from the end point along the
                // final direction. In the example above, offset 10 ends 3 units below (3,4). The
                // angle is also passed to result.eval_a.
                if (result == null)
                {
                    previous = segments[segments.Count - 1];
                    Point beforeEnd;
                    Point end = GetLastPoint(previous);
                    // The final direction runs from the last control point for a curve, or from
                    // the end of the previous entry for a line.
                    beforeEnd = !(previous is Point) ? GetSecondLastPoint(previous) : GetLastPoint(segments[segments.Count - 2]);
                    double angle = Math.Atan2(end.Y - beforeEnd.Y, end.X - beforeEnd.X);
                    result = GetOffsetPosition(end, angle, offset - walked, perpendicular);
                    result.eval_a(angle);
                }
            }
            else
            {
                throw new ArgumentException("must more than one points");
            }
            return result;
        }
        /// <summary>
        /// Walks the path backwards. Each original end point becomes a new entry, shaped by the
        /// segment that came after it, so curves keep their control points in reverse order.
        /// Example: [A, [c1,c2,B], C] becomes [C, B, [c2,c1,A]].
        /// </summary>
        private static IList<object> Reverse(IList<object> segments)
        {
            IList<object> result = new List<object>();
            object next = null;
            for (int index = segments.Count - 1; index >= 0; index--)
            {
                object segment = segments[index];
                result.Add(ReverseSegment(segment, next));
                next = segment;
            }
            return result;
        }
        /// <summary>
        /// When next, the segment that followed this one, is a curve, its controls are reversed and
        /// this segment's end point is appended. Otherwise this segment's end point becomes a plain
        /// line point.
        /// </summary>
        private static object ReverseSegment(object segment, object next)
        {
            Point end = GetLastPoint(segment);
            if (next != null && !(next is Point))
            {
                IList<Point> controls = (IList<Point>)next;
                if (controls.Count == 2)
                {
                    return new List<Point>
                    {
                        controls[0],
                        end
                    };
                }
                return new List<Point>
                {
                    controls[1],
                    controls[0],
                    end
                };
            }
            return end;
        }
        /// <summary>
        /// A segment starts where previous ends. A line's length is the straight distance. A
        /// curve's length is measured over its whole parameter range.
        /// </summary>
        internal static double GetSegmentLength(object segment, object previous)
        {
            Point start = GetLastPoint(previous);
            Point end = GetLastPoint(segment);
            if (segment is Point)
            {
                double dy = end.Y - start.Y, dx = end.X - start.X;
                return Math.Sqrt(dx * dx + dy * dy);
            }
            return GetCurveLength(start, (IList<Point>)segment, 1.0);
        }
        /// <summary>
        /// Returns the position offset along one segment that starts at previous's end, shifted by
        /// perpendicular.
        /// </summary>
        internal static eval_i GetPositionOnSegment(object segment, object previous, double offset, double perpendicular, double length)
        {
            Point start = GetLastPoint(previous);
            Point end = GetLastPoint(segment);
            double t;
            eval_i position;
            double angle;
            if (!(segment is Point))
            {
                // A negative length means the caller has not measured the segment, so it is
                // measured here.
                if (length < 0.0)
                {
                    length = GetSegmentLength(segment, previous);
                }
                // The length fraction is used as the curve parameter t. The curve point and its
                // tangent angle then stand in for start and angle.
                t = offset / length;
                position = GetCurvePosition(start, (IList<Point>)segment, t);
                start = position.eval_a();
                angle = position.eval_b();
                // Offset is cleared because the curve point already accounts for it, so
                // GetOffsetPosition only applies the perpendicular shift.
                offset = 0.0;
            }
            else
            {
                angle = Math.Atan2(end.Y - start.Y, end.X - start.X);
            }
            return GetOffsetPosition(start, angle, offset, perpendicular);
        }
        /// <summary>
        /// Places (offset, perpendicular), given in line coordinates, by transforming it with the
        /// Matrix eval_a4.eval_a builds from angle and moving it to origin. It returns the point
        /// with the same angle.
        /// </summary>
        internal static eval_i GetOffsetPosition(Point origin, double angle, double offset, double perpendicular)
        {
            Point point = new Point(offset, perpendicular);
            point = eval_a4.eval_a(angle, 0.0, 0.0).Transform(point);
            point.X += origin.X;
            point.Y += origin.Y;
            return new eval_i(point, angle);
        }
        /// <summary>
        /// Takes the angle from the direction start→end, then places the point relative to start.
        /// </summary>
        internal static eval_i GetOffsetPosition(Point start, Point end, double offset, double perpendicular)
        {
            double angle = Math.Atan2(end.Y - start.Y, end.X - start.X);
            return GetOffsetPosition(start, angle, offset, perpendicular);
        }
        /// <summary>
        /// Outside 0 ≤ t ≤ 1 this throws. Two controls mean a quadratic curve, and otherwise the
        /// first three entries are used as a cubic.
        /// </summary>
        internal static eval_i GetCurvePosition(Point start, IList<Point> controls, double t)
        {
            if (!(t < 0.0) && t <= 1.0)
            {
                if (controls.Count == 2)
                {
                    return GetQuadPosition(start, controls[0], controls[1], t);
                }
            }
            else
            {
                throw new ArgumentNullException("Illegal arguments");
            }
            return GetCubicPosition(start, controls[0], controls[1], controls[2], t);
        }
        /// <summary>
        /// Evaluates the quadratic Bezier in power form (P0 − 2C + P2)t² + 2(C − P0)t + P0. Its
        /// angle is that of the derivative, which is the tangent direction.
        /// </summary>
        private static eval_i GetQuadPosition(Point start, Point control, Point end, double t)
        {
            if (t < 0.0 || t > 1.0)
            {
                throw new ArgumentNullException("Illegal arguments t");
            }
            // Example: start (0,0), control (1,1), end (2,0) at t 0.5 give the point (1, 0.5) and
            // derivative (2, 0), so the angle is 0.
            double dx = 2.0 * (start.X + end.X - 2.0 * control.X) * t + 2.0 * control.X - 2.0 * start.X, dy = 2.0 * (start.Y + end.Y - 2.0 * control.Y) * t + 2.0 * control.Y - 2.0 * start.Y, angle = Math.Atan2(dy, dx), x = (start.X + end.X - 2.0 * control.X) * t * t + (2.0 * control.X - 2.0 * start.X) * t + start.X, y = (start.Y + end.Y - 2.0 * control.Y) * t * t + (2.0 * control.Y - 2.0 * start.Y) * t + start.Y;
            return new eval_i(new Point(x, y), angle);
        }
        /// <summary>
        /// Evaluates the cubic Bezier in Bernstein form, with the tangent angle taken from the two
        /// derivative helpers.
        /// </summary>
        private static eval_i GetCubicPosition(Point start, Point control1, Point control2, Point end, double t)
        {
            if (t < 0.0 || t > 1.0)
            {
                throw new ArgumentNullException("Illegal arguments mu");
            }
            double rest = 1.0 - t, restCubed = rest * rest * rest, tCubed = t * t * t, x = restCubed * start.X + 3.0 * t * rest * rest * control1.X + 3.0 * t * t * rest * control2.X + tCubed * end.X, y = restCubed * start.Y + 3.0 * t * rest * rest * control1.Y + 3.0 * t * t * rest * control2.Y + tCubed * end.Y;
            return new eval_i(new Point(x, y), Math.Atan2(CubicDerivativeY(start, control1, control2, end, t), CubicDerivativeX(start, control1, control2, end, t)));
        }
        /// <summary>
        /// Picks the quadratic or cubic length routine by the number of controls, as
        /// GetCurvePosition does.
        /// </summary>
        internal static double GetCurveLength(Point start, IList<Point> controls, double t)
        {
            if (controls.Count == 2)
            {
                return GetQuadLength(start, controls[0], controls[1], t);
            }
            return GetCubicLength(start, controls[0], controls[1], controls[2], t);
        }
        /// <summary>
        /// Approximates the length over 0..t by summing |B′(s)|·step at the left end of each step.
        /// For t outside (0, 1] it gives 0.
        /// </summary>
        private static double GetQuadLength(Point start, Point control, Point end, double t)
        {
            if (!(t <= 0.0) && t <= 1.0)
            {
                // The step count is t times half the sum of the two control-leg lengths, with a
                // minimum of 1. Example: legs of 10 and 10 at t 1 give 10 steps of 0.1.
                int steps = (int)(t * (Math.Sqrt((start.X - control.X) * (start.X - control.X) + (start.Y - control.Y) * (start.Y - control.Y)) + Math.Sqrt((end.X - control.X) * (end.X - control.X) + (end.Y - control.Y) * (end.Y - control.Y))) / 2.0);
                double step, current;
                int index;
                double length = 0.0;
                if (steps <= 0)
                {
                    steps = 1;
                }
                step = t / steps;
                current = 0.0;
                for (index = 0; index < steps; index++)
                {
                    current = step * index;
                    double dx = 2.0 * (start.X + end.X - 2.0 * control.X) * current + 2.0 * control.X - 2.0 * start.X, dy = 2.0 * (start.Y + end.Y - 2.0 * control.Y) * current + 2.0 * control.Y - 2.0 * start.Y;
                    dx *= step;
                    dy *= step;
                    length += Math.Sqrt(dx * dx + dy * dy);
                }
                return length;
            }
            return 0.0;
        }
        /// <summary>
        /// Integrates the curve's speed with composite Simpson's rule over intervals of width t /
        /// intervals. For t outside (0, 1] it gives 0.
        /// </summary>
        private static double GetCubicLength(Point start, Point control1, Point control2, Point end, double t)
        {
            if (!(t <= 0.0) && t <= 1.0)
            {
                // Simpson's rule needs an even interval count, so an odd count is raised by one.
                // Example: t 1 gives 10000 intervals, or 5000 pairs. A t below 0.0001 yields 0
                // intervals and returns 0.
                int oddIndex, half, evenIndex, intervals = (int)(10000.0 * t);
                if ((intervals & 1) == 1)
                {
                    intervals++;
                }
                if (intervals == 0)
                {
                    return 0.0;
                }
                half = intervals / 2;
                double oddSum = 0.0, evenSum = 0.0, step = t / intervals;
                for (oddIndex = 0; oddIndex < half; oddIndex++)
                {
                    oddSum += CubicSpeed(start, control1, control2, end, (2 * oddIndex + 1) * step);
                }
                for (evenIndex = 1; evenIndex < half; evenIndex++)
                {
                    evenSum += CubicSpeed(start, control1, control2, end, 2 * evenIndex * step);
                }
                // The sum uses Simpson's weights: 1 for the two ends, 4 for odd samples and 2 for
                // interior even samples, all multiplied by step / 3.
                return (CubicSpeed(start, control1, control2, end, 0.0) + CubicSpeed(start, control1, control2, end, 1.0) + 2.0 * evenSum + 4.0 * oddSum) * step / 3.0;
            }
            return 0.0;
        }
        /// <summary>
        /// Gives the x component of the cubic's derivative, 3[(1−t)²(P1 − P0) + 2(1−t)t(P2 − P1) +
        /// t²(P3 − P2)], written out term by term. The Y helper below has the same form.
        /// </summary>
        private static double CubicDerivativeX(Point start, Point control1, Point control2, Point end, double t)
        {
            double rest = 1.0 - t;
            return -3.0 * start.X * rest * rest + 3.0 * control1.X * rest * rest - 6.0 * control1.X * rest * t + 6.0 * control2.X * rest * t - 3.0 * control2.X * t * t + 3.0 * end.X * t * t;
        }
        private static double CubicDerivativeY(Point start, Point control1, Point control2, Point end, double t)
        {
            double rest = 1.0 - t;
            return -3.0 * start.Y * rest * rest + 3.0 * control1.Y * rest * rest - 6.0 * control1.Y * rest * t + 6.0 * control2.Y * rest * t - 3.0 * control2.Y * t * t + 3.0 * end.Y * t * t;
        }
        /// <summary>
        /// Returns the length of the derivative vector, which is the curve's speed at t and the
        /// quantity GetCubicLength integrates.
        /// </summary>
        private static double CubicSpeed(Point start, Point control1, Point control2, Point end, double t)
        {
            double dx = CubicDerivativeX(start, control1, control2, end, t), dy = CubicDerivativeY(start, control1, control2, end, t);
            return Math.Sqrt(dx * dx + dy * dy);
        }
        /// <summary>
        /// Turns flat points into segments. "cubicto" takes the next three points as one curve,
        /// "quadTo" the next two, and any other type string takes one point as a line. Type strings
        /// are matched exactly. Example: five points with types [x, "cubicto", y] give [p0,
        /// [p1,p2,p3], p4].
        /// </summary>
        internal static IList<object> ToSegments(IList<Point> points, IList<string> segmentTypes)
        {
            IList<object> result = new List<object>();
            if (segmentTypes != null && segmentTypes.Count != 0)
            {
                int index = 0;
                foreach (string segmentType in segmentTypes)
                {
                    // Stops reading types once every point has been used.
                    if (index == points.Count)
                    {
                        break;
                    }
                    // A curve type with too few points left adds nothing and uses no points, so
                    // those points are picked up as lines afterwards.
                    if ("cubicto" == segmentType)
                    {
                        if (index < points.Count - 2)
                        {
                            result.Add(new List<Point>
                            {
                                points[index++],
                                points[index++],
                                points[index++]
                            });
                        }
                    }
                    else if ("quadTo" == segmentType)
                    {
                        if (index < points.Count - 1)
                        {
                            result.Add(new List<Point>
                            {
                                points[index++],
                                points[index++]
                            });
                        }
                    }
                    else if (index < points.Count)
                    {
                        result.Add(points[index++]);
                    }
                }
                // Points left over after the types run out are appended as line points.
                while (index < points.Count)
                {
                    result.Add(points[index]);
                    index++;
                }
            }
            else
            {
                // Without type strings every point becomes a line point.
                foreach (Point point in points)
                {
                    result.Add(point);
                }
            }
            return result;
        }
        internal static double GetPathLength(IList<Point> points, IList<string> segmentTypes)
        {
            return GetPathLength(ToSegments(points, segmentTypes));
        }
        /// <summary>
        /// Total length of all segments. The first entry must be a Point, and a null list (a link
        /// with nothing to draw) or fewer than two entries give 0.
        /// </summary>
        internal static double GetPathLength(IList<object> segments)
        {
            if (segments == null || segments.Count < 2)
            {
                return 0.0;
            }
            double total, length;
            Point previous;
            previous = default(Point);
            total = 0.0;
            for (int index = 0; index < segments.Count; index++)
            {
                object item = segments[index];
                if (index == 0)
                {
                    previous = (Point)item;
                }
                else
                {
                    Point pointY;
                    double dy;
                    Point pointX;
                    double dx;
                    object segment = item;
                    // previous is set to the end of each segment, because the next segment starts
                    // there and the next curve length is measured from it.
                    if (!(segment is Point))
                    {
                        IList<Point> controls = (IList<Point>)segment;
                        length = GetCurveLength(previous, controls, 1.0);
                        previous = controls[controls.Count - 1];
                    }
                    else
                    {
                        pointY = (Point)item;
                        dy = pointY.Y - previous.Y;
                        pointX = (Point)item;
                        dx = pointX.X - previous.X;
                        length = Math.Sqrt(dx * dx + dy * dy);
                        previous = (Point)segment;
                    }
                    total += length;
                }
            }
            return total;
        }
        /// <summary>
        /// Transforms all four corners and returns the axis-aligned box around them. Example: for a
        /// matrix mapping (x, y) to (−y, x), rect (0,0,2,1) becomes (−1,0,1,2).
        /// </summary>
        internal static Rect Transform(Rect rect, Matrix matrix)
        {
            Point topLeft = matrix.Transform(new Point(rect.Left, rect.Top));
            Point topRight = matrix.Transform(new Point(rect.Right, rect.Top));
            Point bottomRight = matrix.Transform(new Point(rect.Right, rect.Bottom));
            Point bottomLeft = matrix.Transform(new Point(rect.Left, rect.Bottom));
            double left = Math.Min(topLeft.X, Math.Min(topRight.X, Math.Min(bottomRight.X, bottomLeft.X))), top = Math.Min(topLeft.Y, Math.Min(topRight.Y, Math.Min(bottomRight.Y, bottomLeft.Y))), right = Math.Max(topLeft.X, Math.Max(topRight.X, Math.Max(bottomRight.X, bottomLeft.X))), bottom = Math.Max(topLeft.Y, Math.Max(topRight.Y, Math.Max(bottomRight.Y, bottomLeft.Y)));
            Rect result = new Rect(left, top, right - left, bottom - top);
            return result;
        }
        /// <summary>
        /// Appends an elliptic arc around (cx, cy) to a segment list of the form eval_a4 renders:
        /// a Point for its start (a line when the list already has a start) and one cubic curve
        /// (a list of 3 points) per quarter turn at most. Angles are in radians, counter-clockwise
        /// on screen, and a negative arc runs clockwise. With toCenter the arc starts and ends at
        /// the centre, which gives a pie slice.
        /// </summary>
        internal static void InternalDrawCircle(double cx, double cy, double startAngle, double arc, double rx, double ry, bool toCenter, IList<object> segments)
        {
            if (toCenter)
            {
                // For a pie slice the path first goes to the centre, so the next point draws the
                // first radius.
                segments.Add(new Point(cx, cy));
            }
            // Sine is subtracted because screen y grows downward. This makes positive angles run
            // counter-clockwise as seen on screen.
            segments.Add(new Point(cx + Math.Cos(startAngle) * rx, cy - Math.Sin(startAngle) * ry));
            // Example: an arc of π splits into 2 curves of π/2, and an arc of 0 adds no curve,
            // leaving only the start point.
            int count = (int)Math.Ceiling(Math.Abs(arc) / (Math.PI / 2));
            for (int i = 0; i < count; i++)
            {
                double a1 = startAngle + arc * i / count;
                double a2 = startAngle + arc * (i + 1) / count;
                // A cubic curve is off a unit circle arc of angle d by very little when its
                // control points lie 4/3 tan(d/4) along the tangents at both ends.
                double k = 4.0 / 3.0 * Math.Tan((a2 - a1) / 4);
                IList<Point> curve = new List<Point>(3);
                // The first control sits k along the tangent at a1 and the second sits k back
                // along the tangent at a2, both scaled by rx and ry. Example: a π/2 piece gives k
                // = 4/3·tan(π/8) ≈ 0.552. A negative arc gives a negative k, so the controls
                // follow the clockwise direction.
                curve.Add(new Point(cx + (Math.Cos(a1) - k * Math.Sin(a1)) * rx, cy - (Math.Sin(a1) + k * Math.Cos(a1)) * ry));
                curve.Add(new Point(cx + (Math.Cos(a2) + k * Math.Sin(a2)) * rx, cy - (Math.Sin(a2) - k * Math.Cos(a2)) * ry));
                curve.Add(new Point(cx + Math.Cos(a2) * rx, cy - Math.Sin(a2) * ry));
                segments.Add(curve);
            }
            // The closing point on the centre draws the second radius of the pie slice.
            if (toCenter)
            {
                segments.Add(new Point(cx, cy));
            }
        }
    }
}
