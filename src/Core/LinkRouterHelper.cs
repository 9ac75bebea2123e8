/*
 * Computes the polyline a link draws between the rectangles of its from and to nodes, and turns a
 * dragged point back into the link's style values. GetPoints resolves both anchor rectangles, and
 * GetRoutePoints picks an orientation, adds bend points for the flexional, orthogonal, H.V/V.H or
 * extend link types, and adds an edge point on each rectangle. ApplyBundleOffset then shifts
 * segments sideways, and ApplyCorner bevels or rounds right-angle bends. Route lists hold boxed
 * Point values until ApplyCorner runs, but its round mode inserts IList<Point> entries, so
 * ApplyBundleOffset, which casts every entry to Point, has to run first. GetControlPoint derives
 * the bend point from the link.control.point, link.split.* and link.extend styles, and
 * SetControlPoint writes a point back into those same styles, with GetSplitValue and
 * GetSplitPercent acting as inverses of GetSplitCoordinate and GetSplitLength.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ZalmeNia.Network.UI;

namespace ZalmeNia.Core {
    /// <summary>
    /// Has only static members, each working on its arguments and on the link's styles.
    /// </summary>
    internal sealed class LinkRouterHelper {       
        /// <summary>
        /// Compares the extents across the routing direction: heights when horizontal, widths when
        /// vertical. The sum of both sizes minus their combined span is their overlap, so the
        /// result is true when they overlap by less than half of fromRect's size; when fromRect is
        /// not the smaller one it is always true. Example: heights 20 (y 0..20) and 40 (y 10..50)
        /// give 60 &lt; 50 + 10, which is false, since the overlap of 10 equals half of 20.
        /// </summary>
        internal static bool IsSeparated(bool horizontal, Rect fromRect, Rect toRect) {
            if (horizontal) {
                if (fromRect.Height < toRect.Height) {
                    return (fromRect.Height + toRect.Height)
                        < (Math.Max(fromRect.Bottom, toRect.Bottom) - Math.Min(fromRect.Top, toRect.Top))
                        + (fromRect.Height / 2);
                }
            } else {
                if (fromRect.Width < toRect.Width) {
                    return (fromRect.Width + toRect.Width) <
                        (Math.Max(fromRect.Right, toRect.Right) - Math.Min(fromRect.Left, toRect.Left))
                        + (fromRect.Width / 2);
                }
            }
            return true;
        }

        /// <summary>
        /// Builds the full route as boxed Points: bend points from the flexional or orthogonal
        /// helpers, then an edge point on each rectangle aimed at its neighbouring point, then
        /// consecutive duplicates are dropped.
        /// </summary>
        internal static IList<object> GetRoutePoints(string linkType, Rect fromRect, Rect toRect, Link link) {
            bool horizontal = IsHorizontal(linkType, fromRect, toRect, link);
            IList<object> lst = new List<object>();
            if (IsFlexionalType(linkType)) {
                AddFlexionalPoints(horizontal, fromRect, toRect, lst, link.GetStyle<double>("link.extend"));
            } else {
                AddOrthogonalPoints(linkType, fromRect, toRect, lst, horizontal, link);
                double split = IsSplitByPercent(linkType, link)
                ? GetSplitValueByPercent(linkType, horizontal, fromRect, toRect, link.GetStyle<double>("link.split.percent"))
                : link.GetStyle<double>("link.split.value");
                // A split of zero flips the orientation; the flipped value only feeds the
                // IsSeparated test of the straight-line fallback below.
                if (split == 0) {
                    horizontal = !horizontal;
                }
            }
            
            // Only the orthogonal helpers can leave the list empty, when every candidate bend fell
            // inside a rectangle; the route is then one straight segment between edge points. When
            // separated, fromRect's edge point aims at toRect's center and toRect's edge point
            // aims at that; otherwise toRect's edge point is found first, aimed at fromRect's
            // center.
            if (lst.Count == 0) {
                if (IsSeparated(horizontal, fromRect, toRect)) {
                    Point centerPoint1 = new Point(toRect.X + toRect.Width / 2, toRect.Y + toRect.Height / 2);
                    lst.Add(GetEdgePoint(fromRect, true, centerPoint1));
                    lst.Add(GetEdgePoint(toRect, false, (Point)lst[lst.Count - 1]));
                } else {
                    Point centerPoint0 = new Point(fromRect.X + fromRect.Width / 2, fromRect.Y + fromRect.Height / 2);
                    centerPoint0 = GetEdgePoint(toRect, false, centerPoint0);
                    lst.Add(GetEdgePoint(fromRect, true, centerPoint0));
                    lst.Add(centerPoint0);
                }
            } else {
                // Aim each end's edge point at the adjacent bend, so the first and last segments
                // leave the rectangles toward the route.
                Point lastPoint = (Point)lst[0];
                lst.Insert(0, (object)GetEdgePoint(fromRect, true, lastPoint));
                lst.Add(GetEdgePoint(toRect, false, (Point)lst[lst.Count - 1]));
            }

            // A point equal to the one before it is removed; decrementing i and count makes the
            // loop look at the same index again after the shift. Example: (0,0),(0,0),(5,0)
            // becomes (0,0),(5,0).
            Point previous = (Point)lst[0];
            for (int i = 1, count = lst.Count; i < count; i++) {
                Point point = (Point)lst[i];
                if (PointsEqual(point, previous)) {
                    lst.Remove(point);
                    i--;
                    count--;
                }
                previous = point;
            }

            return lst;
        }

        /// <summary>
        /// Exact comparison with no tolerance.
        /// </summary>
        internal static bool PointsEqual(Point point1, Point point2) {
            return point1.X == point2.X && point1.Y == point2.Y;
        }

        /// <summary>
        /// The explicit horizontal or vertical types decide on their own; null or any other type
        /// falls back to comparing the gaps between the rectangles.
        /// </summary>
        internal static bool IsHorizontal(string linkType, Rect fromRect, Rect toRect, Link link) {
            if (linkType != null) {
                if (linkType == "flexional.horizontal") {
                    return true;
                } 
                if (linkType == "flexional.vertical") {
                    return false;
                }
                if (linkType == "orthogonal.horizontal" || linkType == "orthogonal.H.V") {
                    return true;
                }
                if (linkType == "orthogonal.vertical" || linkType == "orthogonal.V.H") {
                    return false;
                }
                if (linkType == "extend.left" || linkType == "extend.right") {
                    return true;
                }
                if (linkType == "extend.top" || linkType == "extend.bottom") {
                    return false;
                }
            }
            // A negative gap is an overlap, and a tie counts as horizontal. Example: from
            // (0,0,10,10) and to (30,5,10,10) give a horizontal gap of 20 and a vertical gap of
            // -5, so horizontal.
            double horizontalGap = GetHorizontalGap(fromRect, toRect);
            double verticalGap = GetVerticalGap(fromRect, toRect);
            return horizontalGap >= verticalGap;
        }

        /// <summary>
        /// extend is the length of the stub that leaves each rectangle.
        /// </summary>
        internal static void AddFlexionalPoints(bool horizontal, Rect fromRect, Rect toRect, IList<object> points, double extend) {
            if (horizontal) {
                AddHorizontalFlexionalPoints(fromRect, toRect, points, extend);
            } else {
                AddVerticalFlexionalPoints(fromRect, toRect, points, extend);
            }
        }
        
        /// <summary>
        /// When the link.split.by.percent style is true, GetControlPoint and GetRoutePoints scale
        /// link.split.percent by GetSplitLength instead of reading link.split.value directly.
        /// </summary>
        internal static bool IsSplitByPercent(string linkType, Link link) {
            if (link.GetStyle<bool>("link.split.by.percent")) {
                return true;
            }
            return false;
        }

        internal static bool IsExtendType(string linkType) {
            if (linkType != null) {
                return linkType == "extend.top"
                    || linkType == "extend.left" 
                    || linkType == "extend.bottom" 
                    || linkType == "extend.right";
            }
            return false;
        }

        /// <summary>
        /// Only these three strings select the flexional router in GetRoutePoints.
        /// </summary>
        internal static bool IsFlexionalType(string linkType) {
            if (linkType != null) {
                return linkType == "flexional"
                    || linkType == "flexional.horizontal" 
                    || linkType == "flexional.vertical";
            }
            return false;
        }

        /// <summary>
        /// Gives the point the orthogonal router bends through. H.V and V.H bend at toRect's
        /// center, extend types sit link.extend beyond the combined bounds of both rectangles, and
        /// the rest sit at the split distance from fromRect along the axis of travel.
        /// </summary>
        internal static Point GetControlPoint(string linkType, bool horizontal, Rect fromRect, Rect toRect, Link link) {
            if (linkType == "orthogonal.H.V" || linkType == "orthogonal.V.H") {
                return new Point(toRect.X + toRect.Width / 2, toRect.Y + toRect.Height / 2);
            } else {
                double splitValue = link.GetStyle<double>("link.split.value");
                if (IsExtendType(linkType)) {
                    // Here left holds the smaller top edge (a y value) and top the smaller left
                    // edge (an x value), so extend.top returns x midway between the outermost left
                    // and right edges and y that far above the upper top edge.
                    double left = Math.Min(fromRect.Top, toRect.Top);
                    double top = Math.Min(fromRect.Left, toRect.Left);
                    double bottom = Math.Max(fromRect.Bottom, toRect.Bottom);
                    double right = Math.Max(fromRect.Right, toRect.Right);
                    double distance = link.GetStyle<double>("link.extend");
                    if (linkType == "extend.top") {
                        return new Point((top + right) / 2, left - distance);
                    }
                    if (linkType == "extend.left") {
                        return new Point(top - distance, (left + bottom) / 2);
                    }
                    if (linkType == "extend.bottom") {
                        return new Point((top + right) / 2, bottom + distance);
                    }
                    if (linkType == "extend.right") {
                        return new Point(right + distance, (left + bottom) / 2);
                    }
                }
                double split = IsSplitByPercent(linkType, link)
                                ? GetSplitValueByPercent(linkType, horizontal, fromRect, toRect
                                , link.GetStyle<double>("link.split.percent")) : splitValue;
                if (split != double.NegativeInfinity && split != double.PositiveInfinity) {
                    // A split of zero puts the bend at fromRect's center.
                    if (split == 0d) {
                        return new Point(fromRect.X + fromRect.Width / 2, fromRect.Y + fromRect.Height / 2);
                    }
                    // forward is true when fromRect's center lies before toRect's. Example:
                    // horizontal, fromRect x 0..10 left of toRect and split 15 give x 0 + 10 + 15
                    // = 25, at fromRect's mid-height.
                    if (horizontal) {
                        return new Point(GetSplitCoordinate(
                            fromRect.Left + fromRect.Right < toRect.Left + toRect.Right
                            , split, fromRect.X, fromRect.Width)
                            , fromRect.Y + fromRect.Height / 2);
                    } else {
                        bool forward = (fromRect.Top + fromRect.Bottom) < (toRect.Top + toRect.Bottom);
                        return new Point(fromRect.X + fromRect.Width / 2, GetSplitCoordinate(forward
                            , split, fromRect.Y, fromRect.Height));
                    }
                }
                // Reached only for an infinite split, which puts the bend at toRect's center.
                return new Point(toRect.X + toRect.Width / 2, toRect.Y + toRect.Height / 2);
            }
        }

        /// <summary>
        /// Distance between two intervals on one axis: positive for a gap, negative for an overlap.
        /// Example: [0,10] and [15,30] give 30 - 25 = 5; [0,10] and [5,20] give 20 - 25 = -5.
        /// </summary>
        internal static double GetGap(double start1, double end1, double start2, double end2) {
            double span = Math.Max(end1, end2) - Math.Min(start1, start2);
            return span - ((end1 - start1) + (end2 - start2));
        }

        /// <summary>
        /// GetGap applied to the x extents; GetVerticalGap below does the same for y.
        /// </summary>
        internal static double GetHorizontalGap(Rect fromRect, Rect toRect) {
            double span = Math.Max(fromRect.X + fromRect.Width, toRect.X + toRect.Width) - Math.Min(fromRect.X, toRect.X);
            return span - (fromRect.Width + toRect.Width);
        }

        internal static double GetVerticalGap(Rect fromRect, Rect toRect) {
            double span = Math.Max(fromRect.Y + fromRect.Height, toRect.Y + toRect.Height) - Math.Min(fromRect.Y, toRect.Y);
            return span - (fromRect.Height + toRect.Height);
        }

        /// <summary>
        /// Turns link.split.percent into a distance: the reference length from GetSplitLength times
        /// the percent. Example: fromRect x 0..10, toRect x 30..50 and percent 0.5 give a gap of
        /// 20, so a split of 10.
        /// </summary>
        internal static double GetSplitValueByPercent(string linkType, bool horizontal, Rect fromRect, Rect toRect, double percent) {
            double length = GetSplitLength(percent, horizontal, fromRect, toRect);
            return length * percent;
        }

        internal static double GetSplitLength(double percent, bool horizontal, Rect fromRect, Rect toRect) {
            return GetSplitLength(percent, horizontal, fromRect, toRect, null);
        }

        internal static double GetSplitLength(double percent, bool horizontal, Rect fromRect, Rect toRect, Point? point) {
            if (horizontal) {
                return GetSplitLength(percent, fromRect.Left, fromRect.Right, toRect.Left, toRect.Right);
            } else {
                return GetSplitLength(percent, fromRect.Top, fromRect.Bottom, toRect.Top, toRect.Bottom);
            }
        }

        /// <summary>
        /// Picks the reference length the percent is multiplied by. With a positive gap, 1 gives
        /// the gap plus half the second interval, 0 up to below 1 gives the gap, and a negative
        /// percent gives the distance between the starts (forward) or the ends (backward). Every
        /// other case uses the distance between the two ends or between the two starts, depending
        /// on the sign of percent and the direction.
        /// </summary>
        internal static double GetSplitLength(double percent, double start1, double end1, double start2, double end2) {
            double gap = GetGap(start1, end1, start2, end2);
            // Forward means the first interval's midpoint lies before the second's; comparing the
            // sums avoids halving.
            bool forward = start1 + end1 < start2 + end2;
            if (gap > 0) {
                // Example: [0,10] to [30,50] with percent 1 gives 20 + 10 = 30, and
                // GetSplitCoordinate then yields 0 + 10 + 30 = 40, the middle of [30,50].
                if (percent == 1d) {
                    return gap + (end2 - start2) / 2;
                } else if (0d <= percent && percent < 1d) {
                    return gap;
                } else if (percent < 0d) {
                    if (forward) {
                        return start2 - start1;
                    } else {
                        return end1 - end2;
                    }
                }
            }
            if ((forward && percent > 0d) || (!forward && percent < 0d)) {
                return Math.Abs(end1 - end2);
            } else {
                return Math.Abs(start1 - start2);
            }
        }

        /// <summary>
        /// Maps a coordinate to the percent that would place the bend there, reversing
        /// GetSplitValueByPercent.
        /// </summary>
        internal static double GetSplitPercent(Point point, bool horizontal, Rect fromRect, Rect toRect) {
            if (horizontal) {
                return GetSplitPercent(point.X, fromRect.Left, fromRect.Right, toRect.Left, toRect.Right);
            }
            return GetSplitPercent(point.Y, fromRect.Top, fromRect.Bottom, toRect.Top, toRect.Bottom);
        }
        
        /// <summary>
        /// Inside the first interval maps to 0 and, with a positive gap, inside the second maps to
        /// 1. Inside the gap it is the distance from the first interval's near edge over the gap:
        /// [0,10], [30,50] and value 20 give 10 / 20 = 0.5.
        /// </summary>
        internal static double GetSplitPercent(double value, double start1, double end1, double start2, double end2) {
            if (value >= start1 && value <= end1) {
                return 0;
            }
            double gap = GetGap(start1, end1, start2, end2);
            if (gap > 0 && value >= start2 && value <= end2) {
                return 1;
            }
            bool forward = start1 + end1 < start2 + end2;
            if (gap > 0) {
                if (value > Math.Min(end1, end2) && value < Math.Max(start1, start2)) {
                    return Math.Abs(value - (forward ? end1 : start1)) / gap;
                }
                if (forward) {
                    // Behind a forward first interval the result is negative, scaled by the
                    // distance between the starts to match GetSplitLength: value -15 with [0,10]
                    // and [30,50] gives -15 / 30 = -0.5, which maps back to 0 - 15.
                    if (value < start1) {
                        return (value - start1) / (start2 - start1);
                    }
                } else {
                    if (value > end1) {
                        return (end1 - value) / (end1 - end2);
                    }
                }
            }
            // Remaining positions are scaled by the distance between the ends when the value lies
            // past end1, else by the distance between the starts, matching the lengths
            // GetSplitLength uses for those cases.
            if (value > end1) {
                return (forward ? value - end1 : end1 - value) / Math.Abs(end1 - end2);
            }
            return (forward ? value - start1 : start1 - value) / Math.Abs(start1 - start2);
        }

        /// <summary>
        /// A positive split moves toward the other rectangle and a negative one away from it; a
        /// result past the far edge is measured from start + size, otherwise back from start.
        /// Example: start 0, size 10, forward and split -5 give -5; backward with split 5 also
        /// gives -5.
        /// </summary>
        internal static double GetSplitCoordinate(bool forward, double split, double start, double size) {
            if (forward == split > 0) {
                return start + size + Math.Abs(split);
            } else {
                return start - Math.Abs(split);
            }
        }

        /// <summary>
        /// Arguments go to Atan2 as (dx, dy), so the angle is measured from the +y axis: down is 0,
        /// up is π, right is π/2 and left -π/2. The axis cases give the same values as Atan2,
        /// except that a zero vector returns -π/2.
        /// </summary>
        internal static double GetAngle(double dx, double dy) {
            if (dx != 0 && dy != 0) {
                return Math.Atan2(dx, dy);
            }
            if (dx == 0) {
                if (dy > 0) {
                    return 0d;
                } else if (dy < 0) {
                    return Math.PI;
                }
            }
            if (dx > 0) {
                return Math.PI / 2;
            }
            return -Math.PI / 2;
        }

        /// <summary>
        /// Replaces each interior point where a horizontal segment meets a vertical one, or the
        /// reverse, with a corner start pulled back along the incoming segment. A Point for the
        /// corner end follows for bevel, or an IList&lt;Point&gt; holding the original corner and
        /// the corner end for round. Routes with fewer than three points, or the corner style
        /// "none", are left unchanged.
        /// </summary>
        internal static void ApplyCorner(IList<object> points, Link link) {
            int count = points.Count;
            if (count < 3) {
                return;
            }
            string corner = link.GetStyle<string>("link.corner");
            if (corner == "none") {
                return;
            }
            double xRadius = link.GetStyle<double>("link.xradius");
            double yRadius = link.GetStyle<double>("link.yradius");
            Point previous = (Point)points[0];
            Point current = (Point)points[1];
            Point? cornerEnd = null;
            for (int i = 2; i < count; i++) {
                Point next = (Point)points[i];
                double dx1 = current.X - previous.X;
                double dy1 = current.Y - previous.Y;
                double dx2 = next.X - current.X;
                double dy2 = next.Y - current.Y;
                bool horizontalFirst = dy1 == 0;
                // Only right-angle turns qualify; straight runs and diagonal segments are passed
                // over. horizontalFirst is true when the incoming segment is horizontal.
                if ((dx1 == 0 && dy2 == 0) || (dy1 == 0 && dx2 == 0)) {
                    double xLength, yLength;
                    Point cornerStart;
                    if (horizontalFirst) {
                        // Each leg is capped by its radius and by half its length, so two corners
                        // sharing a segment never overlap; the first leg (i == 2) and the last leg
                        // (i == count - 1) end at the route's own endpoints and may use their full
                        // length. Example: (0,0),(100,0),(100,50) with both radii 10 give corner
                        // start (90,0) and corner end (100,10).
                        xLength = Math.Min(i == 2 ? Math.Abs(dx1) : Math.Abs(dx1) / 2, xRadius);
                        yLength = Math.Min(i == count - 1 ? Math.Abs(dy2) : Math.Abs(dy2) / 2, yRadius);
                        cornerStart = new Point(current.X - (dx1 > 0 ? xLength : -xLength), current.Y);
                        cornerEnd = new Point(current.X, current.Y + (dy2 > 0 ? yLength : -yLength));
                    } else {
                        xLength = Math.Min(i == count - 1 ? Math.Abs(dx2) : Math.Abs(dx2) / 2, xRadius);
                        yLength = Math.Min(i == 2 ? Math.Abs(dy1) : Math.Abs(dy1) / 2, yRadius);
                        cornerStart = new Point(current.X, current.Y - (dy1 > 0 ? yLength : -yLength));
                        cornerEnd = new Point(current.X + (dx2 > 0 ? xLength : -xLength), current.Y);
                    }
                    // After the corner is removed i indexes next, and each insert below bumps i
                    // and count so next stays at i and the loop's i++ reaches the point after it.
                    // previous keeps the original corner's coordinates, not the corner end.
                    points.Remove(current);
                    i--;
                    count--;
                    // A corner start equal to previous would only duplicate it, for example when
                    // the radius covers the whole first leg.
                    if (cornerStart.X != previous.X || cornerStart.Y != previous.Y) {
                        points.Insert(i, cornerStart);
                        i++;
                        count++;
                    }
                    if (corner == "bevel") {
                        points.Insert(i, cornerEnd.Value);
                        i++;
                        count++;
                    } else if (corner == "round") {
                        IList<Point> plst = new List<Point>();
                        plst.Add(current);
                        plst.Add(cornerEnd.Value);
                        points.Insert(i, plst);
                        i++;
                        count++;
                    }
                }
                previous = current;
                current = next;
            }

            // If the most recent corner end coincides with the final point, that point now appears
            // twice, so one copy is removed.
            if (cornerEnd != null && cornerEnd.Value.X == current.X && cornerEnd.Value.Y == current.Y)
            {
                points.Remove(current);
            }
        }

        /// <summary>
        /// A stored link.control.point sets the bend position, and when it lies outside the bounds
        /// built from both rectangles its position also overrides the orientation. Without one,
        /// GetControlPoint computes the bend, and the true onlySetType lets the helpers move the
        /// from and to coordinates onto that point wherever it falls within a rectangle's span.
        /// </summary>
        internal static void AddOrthogonalPoints(string linkType, Rect fromRect, Rect toRect, IList<object> points, bool horizontal, Link link) {
            Point? controlPoint = link.GetStyle<Point?>("link.control.point", false);
            bool onlySetType = controlPoint == null;
            if (controlPoint != null) {
                Rect rect = new Rect();
                rect.Union(fromRect);
                rect.Union(toRect);
                if (!rect.Contains(controlPoint.Value)) {
                    horizontal = IsHorizontalOutside(controlPoint.Value.X, controlPoint.Value.Y
                        , rect.Top, rect.Left, rect.Bottom, rect.Right);
                }
            } else {
                controlPoint = GetControlPoint(linkType, horizontal, fromRect, toRect, link);
            }
            if (horizontal) {
                AddHorizontalOrthogonalPoints(fromRect, toRect, controlPoint, points, onlySetType);
            } else {
                AddVerticalOrthogonalPoints(fromRect, toRect, controlPoint, points, onlySetType);
            }
        }

        /// <summary>
        /// Returns false, meaning vertical, only when the point lies above or below the box farther
        /// than it lies to its left or right; every other position counts as horizontal.
        /// </summary>
        internal static bool IsHorizontalOutside(double x, double y, double top, double left, double bottom, double right) {
            // Example: with the box 0..100 on both axes, point (150,-80) lies 80 above but only 50
            // to the right, so vertical (false); at (150,-30) the 30 above does not exceed 50, so
            // horizontal.
            if ((y < top && (top - y) > (left - x) && (top - y) > (x - right))
                    || (y > bottom && (y - bottom) > (left - x) && (y - bottom) > (x - right))) {
                return false;
            } else {
                return true;
            }
        }
        
        /// <summary>
        /// Points on the edges count as inside.
        /// </summary>
        internal static bool ContainsPoint(Rect rect, double x, double y) {
            return x >= rect.Left && x <= rect.Right
                && y >= rect.Top && y <= rect.Bottom;
        }
        
        /// <summary>
        /// Passes false for useControlPoint, so the from and to x stay at the rectangle centers.
        /// </summary>
        internal static void AddVerticalOrthogonalPoints(Rect fromRect, Rect toRect, Point point, IList<object> points) {
            AddVerticalOrthogonalPoints(fromRect, toRect, point, points, false);
        }

        /// <summary>
        /// Adds the bends of a vertical orthogonal route: a horizontal run at height y joining a
        /// vertical leg from fromX and one into toX. Without a control point y lies halfway between
        /// the smaller bottom edge and the larger top edge; fromRect y 0..20 and toRect y 60..80
        /// give 40.
        /// </summary>
        internal static void AddVerticalOrthogonalPoints(Rect fromRect, Rect toRect, Point? controlPoint, IList<object> points, bool useControlPoint) {
            double maxTop = Math.Max(fromRect.Y, toRect.Y);
            double minBottom = Math.Min(fromRect.Y + fromRect.Height, toRect.Y + toRect.Height);
            double y = controlPoint != null
                ? controlPoint.Value .Y : minBottom + (maxTop - minBottom) / 2;            
            double fromX = fromRect.X + fromRect.Width / 2;
            double toX = toRect.X + toRect.Width / 2;

            if (useControlPoint && controlPoint != null) {
                
                if (controlPoint.Value.X >= fromRect.X && controlPoint.Value.X <= fromRect.X + fromRect.Width) {
                    fromX = controlPoint.Value.X;
                }
                if (controlPoint.Value.X >= toRect.X && controlPoint.Value.X <= toRect.X + toRect.Width) {
                    toX = controlPoint.Value.X;
                }
            } 
            // A bend inside either rectangle would sit under a node, so each candidate is kept
            // only when it lies outside both, which can leave the list empty.
            if (!ContainsPoint(toRect, fromX, y) && !ContainsPoint(fromRect, fromX, y)) {
                points.Add(new Point(fromX, y));
            }
            if (!ContainsPoint(toRect, toX, y) && !ContainsPoint(fromRect, toX, y)) {
                points.Add(new Point(toX, y));
            }
            // With neither bend kept, fall back to one bend at the control point's x or, without a
            // control point, at the middle of the rectangles' shared x range; the control-point
            // fallback may still add nothing.
            if (points.Count == 0) {
                if (controlPoint != null) {
                    if (!ContainsPoint(toRect, controlPoint.Value.X, y)
                            && !ContainsPoint(fromRect, controlPoint.Value.X, y)) {
                        points.Add(new Point(controlPoint.Value.X, y));
                    }
                } else {
                    double middleX = Math.Max(fromRect.X, toRect.X);
                    middleX = middleX + (Math.Min(fromRect.X + fromRect.Width, toRect.X + toRect.Width) - middleX) / 2;
                    points.Add(new Point(middleX, y));
                }
            }
        }

        internal static void AddHorizontalOrthogonalPoints(Rect fromRect, Rect toRect, Point? controlPoint, IList<object> points) {
            AddHorizontalOrthogonalPoints(fromRect, toRect, controlPoint, points, false);
        }

        /// <summary>
        /// Mirror of AddVerticalOrthogonalPoints with the axes swapped: a vertical run at x joins
        /// horizontal legs at fromY and toY.
        /// </summary>
        internal static void AddHorizontalOrthogonalPoints(Rect fromRect, Rect toRect, Point? controlPoint, IList<object> points, bool useControlPoint) {
            double maxLeft = Math.Max(fromRect.X, toRect.X);
            double minRight = Math.Min(fromRect.X + fromRect.Width, toRect.X + toRect.Width);
            double x = controlPoint != null
                ? controlPoint.Value .X : minRight + (maxLeft - minRight) / 2;
            
            double fromY = fromRect.Y + fromRect.Height / 2;
            double toY = toRect.Y + toRect.Height / 2;

            if (useControlPoint && controlPoint != null) {
                
                if (controlPoint.Value.Y >= fromRect.Y && controlPoint.Value.Y <= fromRect.Y + fromRect.Height) {
                    fromY = controlPoint.Value.Y;
                }
                if (controlPoint.Value.Y >= toRect.Y && controlPoint.Value.Y <= toRect.Y + toRect.Height) {
                    toY = controlPoint.Value.Y;
                }
            }
            if (!ContainsPoint(toRect, x, fromY) && !ContainsPoint(fromRect, x, fromY)) {
                points.Add(new Point(x, fromY));
            }
            if (!ContainsPoint(toRect, x, toY) && !ContainsPoint(fromRect, x, toY)) {
                points.Add(new Point(x, toY));
            }
            if (points.Count == 0) {
                if (controlPoint != null) {
                    if (!ContainsPoint(toRect, x, controlPoint.Value.Y)
                            && !ContainsPoint(fromRect, x, controlPoint.Value.Y)) {
                        points.Add(new Point(x, controlPoint.Value.Y));
                    }
                } else {
                    double middleY = Math.Max(fromRect.Y, toRect.Y);
                    middleY = middleY + (Math.Min(fromRect.Y + fromRect.Height, toRect.Y + toRect.Height) - middleY) / 2;
                    points.Add(new Point(x, middleY));
                }
            }
        }

        /// <summary>
        /// fromExitsLeft is true when toRect lies wholly left of fromRect, toEntersLeft when it
        /// lies wholly right; both are false when the x ranges overlap or touch, and both can never
        /// be true at once. Each stub point sits extend beyond the side it leaves from.
        /// </summary>
        internal static void AddHorizontalFlexionalPoints(Rect fromRect, Rect toRect, IList<object> points, double extend) {
            bool fromExitsLeft = toRect.X + toRect.Width < fromRect.X;
            bool toEntersLeft = fromRect.X + fromRect.Width < toRect.X;
            double fromY = fromRect.Y + fromRect.Height / 2;
            double fromX = fromExitsLeft ? fromRect.X : fromRect.X + fromRect.Width;
            
            double toX = toEntersLeft ? toRect.X : toRect.X + toRect.Width;
            double toY = toRect.Y + toRect.Height / 2;
            double distance = extend;
            
            double offset = fromExitsLeft ? -distance : distance;
            Point fromPoint = new Point(fromX + offset, fromY);
            offset = toEntersLeft ? -distance : distance;
            Point toPoint = new Point(toX + offset, toY);
            // Both flags false means overlapping x ranges: the route loops out past the right
            // sides of both rectangles at one shared x.
            if (fromExitsLeft == toEntersLeft) {
                double sharedX = fromExitsLeft ? Math.Min(fromX, toX) - extend : Math.Max(fromX, toX) + extend;
                points.Add(new Point(sharedX, fromY));
                points.Add(new Point(sharedX, toY));
            } else {
                // When the stubs cross because the gap is narrower than two stubs, an S-shape
                // through the middle height joins them; otherwise the two stubs are joined
                // directly. Example: fromRect x 0..10, extend 20 and toRect x 100..110 give stubs
                // at x 30 and 80, joined directly, while toRect x 40..50 puts the to stub at 20,
                // giving (30,fy),(30,mid),(20,mid),(20,ty).
                if ((fromPoint.X < toPoint.X) == fromExitsLeft) {
                    double middleY = fromY + (toY - fromY) / 2;
                    points.Add(fromPoint);
                    points.Add(new Point(fromPoint.X, middleY));
                    points.Add(new Point(toPoint.X, middleY));
                    points.Add(toPoint);
                } else {
                    points.Add(fromPoint);
                    points.Add(toPoint);
                }
            }
        }

        /// <summary>
        /// Mirror of AddHorizontalFlexionalPoints on the y axis, with stubs leaving the top or
        /// bottom sides.
        /// </summary>
        internal static void AddVerticalFlexionalPoints(Rect fromRect, Rect toRect, IList<object> points, double extend) {
            bool fromExitsTop = toRect.Y + toRect.Height < fromRect.Y;
            bool toEntersTop = fromRect.Y + fromRect.Height < toRect.Y;
            double fromX = fromRect.X + fromRect.Width / 2;
            double fromY = fromExitsTop ? fromRect.Y : fromRect.Y + fromRect.Height;
            
            double toY = toEntersTop ? toRect.Y : toRect.Y + toRect.Height;
            double toX = toRect.X + toRect.Width / 2;
            double distance = extend;
            
            double offset = fromExitsTop ? -distance : distance;
            Point fromPoint = new Point(fromX, fromY + offset);
            offset = toEntersTop ? -distance : distance;
            Point toPoint = new Point(toX, toY + offset);
            if (fromExitsTop == toEntersTop) {
                double sharedY = fromExitsTop ? Math.Min(fromY, toY) - extend : Math.Max(fromY, toY) + extend;
                points.Add(new Point(fromX, sharedY));
                points.Add(new Point(toX, sharedY));
            } else {
                if ((fromPoint.Y < toPoint.Y) == fromExitsTop) {
                    double middleX = fromX + (toX - fromX) / 2;
                    points.Add(fromPoint);
                    points.Add(new Point(middleX, fromPoint.Y));
                    points.Add(new Point(middleX, toPoint.Y));
                    points.Add(toPoint);
                } else {
                    points.Add(fromPoint);
                    points.Add(toPoint);
                }
            }
        }

        /// <summary>
        /// Finds where the line from rect's center toward target meets the border, picking the side
        /// by comparing the angle with the rectangle's diagonal; y grows downward, so negative
        /// angles lead to the top side.
        /// </summary>
        internal static Point GetEdgePoint(Rect rect, bool isFrom, Point target) {
            double centerX = rect.X + rect.Width / 2;
            double centerY = rect.Y + rect.Height / 2;
            double dx = target.X - centerX;
            double dy = target.Y - centerY;
            double angle = Math.Atan2(dy, dx);
            Point p = new Point(0, 0);
            
            double pi = Math.PI;
            double halfPi = Math.PI / 2;
            double complement = halfPi - angle;
            double diagonal = Math.Atan2(rect.Height, rect.Width);

            // Angles from -π + diagonal up to π - diagonal land on the top, right or bottom side;
            // all others land on the left side.
            if (!(angle < -pi + diagonal) && angle <= pi - diagonal) {
                if (angle < -diagonal) {
                    p.Y = rect.Y;
                    p.X = centerX - rect.Height * Math.Tan(complement) / 2;
                } else if (angle < diagonal) {
                    p.X = rect.X + rect.Width;
                    p.Y = centerY + rect.Width * Math.Tan(angle) / 2;
                } else {
                    p.Y = rect.Y + rect.Height;
                    p.X = centerX + rect.Height * Math.Tan(complement) / 2;
                }
            } else {
                p.X = rect.X;
                p.Y = centerY - rect.Width * Math.Tan(angle) / 2;
            }

            // These adjustments override that result. A target within the x range keeps its x,
            // otherwise one within the y range keeps its y, and any coordinate beyond the
            // rectangle is pinned to the nearer edge. So a target outside on both axes gives the
            // nearest corner, and the angle-based y survives only for a target inside the
            // rectangle. Example: rect (0,0,100,50) and target (200,200) give (100,50).
            if ((target.X >= rect.X && target.X <= rect.X + rect.Width)) {
                p.X = target.X;
            } else if ((target.Y >= rect.Y && target.Y <= rect.Y + rect.Height)) {
                p.Y = target.Y;
            }

            if (target.X < rect.X) {
                p.X = rect.X;
            } else if (target.X > rect.X + rect.Width) {
                p.X = rect.X + rect.Width;
            }
            if (target.Y < rect.Y) {
                p.Y = rect.Y;
            } else if (target.Y > rect.Y + rect.Height) {
                p.Y = rect.Y + rect.Height;
            }
            return p;
        }

        /// <summary>
        /// Unlike IsRoutedType, H.V and V.H are not counted.
        /// </summary>
        internal static bool IsOrthogonalType(string linkType) {
            if (linkType != null) {
                return linkType == "orthogonal"
                    || linkType == "orthogonal.horizontal"
                    || linkType == "orthogonal.vertical";
            }
            return false;
        }

        /// <summary>
        /// Shape links and looped links are never routed, whatever their link.type.
        /// </summary>
        internal static bool IsRoutedLink(Link link) {
            if (link is ShapeLink) {
                return false;
            }
            if (link.IsLooped()) {
                return false;
            }
            string linkType = link.GetStyle<string>("link.type");
            return IsRoutedType(linkType);
        }

        /// <summary>
        /// Same exclusions as IsRoutedLink, but IsAdjustableType leaves out the flexional types.
        /// </summary>
        internal static bool IsAdjustableLink(Link link) {
            if (link is ShapeLink) {
                return false;
            }
            if (link.IsLooped()) {
                return false;
            }
            string linkType = link.GetStyle<string>("link.type");
            return IsAdjustableType(linkType);
        }

        internal static bool IsRoutedType(string linkType) {
            return linkType == "orthogonal" || linkType == "orthogonal.horizontal"
                    || linkType == "orthogonal.H.V"
                    || linkType == "orthogonal.vertical"
                    || linkType == "orthogonal.V.H"
                    || linkType == "extend.top"
                    || linkType == "extend.left"
                    || linkType == "extend.bottom"
                    || linkType == "extend.right"
                    || linkType == "flexional"
                    || linkType == "flexional.horizontal"
                    || linkType == "flexional.vertical";
        }

        internal static bool IsAdjustableType(string linkType) {
            return linkType == "orthogonal" || linkType == "orthogonal.horizontal"
                    || linkType == "orthogonal.H.V"
                    || linkType == "orthogonal.vertical"
                    || linkType == "orthogonal.V.H"
                    || linkType == "extend.top"
                    || linkType == "extend.left"
                    || linkType == "extend.bottom"
                    || linkType == "extend.right";
        }

        /// <summary>
        /// GetControlPoint(Link) returns null for every type not listed, including H.V, V.H and the
        /// flexional types.
        /// </summary>
        internal static bool HasControlPointType(string linkType) {
            return linkType == "orthogonal" || linkType == "orthogonal.horizontal"
                    || linkType == "orthogonal.vertical"
                    || linkType == "extend.bottom"
                    || linkType == "extend.left"
                    || linkType == "extend.right"
                    || linkType == "extend.top";
        }

        internal static Point? GetControlPoint(Link link) {
            return GetControlPoint(link, null);
        }
        
        /// <summary>
        /// A stored link.control.point wins. Otherwise the point is computed from the agents' Rect
        /// values when no LinkUI is given, or from the same anchor rectangles GetPoints uses when
        /// one is, and null comes back when either rectangle cannot be resolved.
        /// </summary>
        internal static Point? GetControlPoint(Link link, LinkUI linkUI) {
            if (link == null)
                throw new ArgumentNullException("link can't be null");
            string linkType = link.GetStyle<string>("link.type");
            if (!HasControlPointType(linkType)) {
                return null;
            }
            Point? controlPoint = link.GetStyle<Point?>("link.control.point", false);

            if (controlPoint != null) {
                return controlPoint;
            }
            Rect? fromRect = null;
            Rect? toRect = null;
            if (linkUI == null) {
                fromRect = link.FromAgent.Rect;
                toRect = link.ToAgent.Rect;
            } else {
                fromRect = GetFromRect(linkUI);
                toRect = GetToRect(linkUI);
            }
            if (fromRect != null && toRect != null) {
                bool horizontal = IsHorizontal(linkType, fromRect.Value, toRect.Value, link);
                return GetControlPoint(link.GetStyle<string>("link.type"),
                    horizontal, fromRect.Value, toRect.Value, link);
            }
            return null;
        }

        /// <summary>
        /// Reverses GetControlPoint. For extend types it is the distance beyond the outermost edge
        /// of both rectangles on that side. Otherwise it is measured beyond fromRect's edge facing
        /// toRect: points within fromRect's span give 0, and points behind it give a negative value
        /// shifted by its size, so GetSplitCoordinate reproduces the point.
        /// </summary>
        internal static double GetSplitValue(Point point, string linkType, Rect fromRect, Rect toRect, bool horizontal) {
            if (linkType == "extend.top") {
                return Math.Min(fromRect.Top, toRect.Top) - point.Y;
            }
            if (linkType == "extend.left") {
                return Math.Min(fromRect.Left, toRect.Left) - point.X;
            }
            if (linkType == "extend.bottom") {
                return point.Y - Math.Max(fromRect.Bottom, toRect.Bottom);
            }
            if (linkType == "extend.right") {
                return point.X - Math.Max(fromRect.Right, toRect.Right);
            }
            double value;
            if (horizontal) {
                // Example: fromRect x 0..10 left of toRect: point.X 25 gives 15 (25 = 0 + 10 +
                // 15), point.X 5 gives 0, and point.X -5 gives -15 + 10 = -5, which
                // GetSplitCoordinate maps back to 0 - 5.
                value = fromRect.Left + fromRect.Right < toRect.Left + toRect.Right
                        ? point.X - fromRect.Right : fromRect.Left - point.X;
                if (value > 0) {
                    return value;
                }
                if (value > -fromRect.Width) {
                    return 0;
                } else {
                    return value + fromRect.Width;
                }
            }
            value = fromRect.Top + fromRect.Bottom < toRect.Top + toRect.Bottom
                    ? point.Y - fromRect.Bottom : fromRect.Top - point.Y;
            if (value > 0) {
                return value;
            }
            if (value > -fromRect.Height) {
                return 0;
            } else {
                return value + fromRect.Height;
            }
        }
        
        /// <summary>
        /// A point outside the bounds of both rectangles sets the orientation by where it sits;
        /// inside them, the link type or the gaps decide.
        /// </summary>
        internal static bool IsHorizontal(Point point, string linkType, Rect fromRect, Rect toRect, Link link) {
            Rect rect2 = new Rect();
            rect2.Union(fromRect);
            rect2.Union(toRect);
            if (!rect2.Contains(point)) {
                return IsHorizontalOutside(point.X, point.Y, rect2.Top, rect2.Left, rect2.Bottom, rect2.Right);
            }
            return IsHorizontal(linkType, fromRect, toRect, link);
        }

        /// <summary>
        /// Writes a point back into styles, and only when both rectangles are known. A stored
        /// control point or a plain orthogonal type first has link.type rewritten to the
        /// orientation the point implies; a stored point is then simply replaced. Otherwise the
        /// split value goes to link.extend for extend types, to link.split.value without percent
        /// mode, or to link.split.percent.
        /// </summary>
        internal static void SetControlPoint(Point point, Rect? fromRect, Rect? toRect, string linkType, Link link) {
            if (fromRect != null && toRect != null) {
                bool horizontal = IsHorizontal(point, linkType,
                    fromRect.Value, toRect.Value, link);
                Point? controlPoint = link.GetStyle<Point?>("link.control.point", false);
                if (controlPoint != null || linkType == "orthogonal"
                        || linkType == "orthogonal.horizontal"
                        || linkType == "orthogonal.vertical") {
                    link.SetStyle("link.type",
                        horizontal ? "orthogonal.horizontal" : "orthogonal.vertical");
                }
                if (controlPoint != null) {
                    link.SetStyle("link.control.point", point);
                    return;
                }
                double value = GetSplitValue(point, linkType,
                                        fromRect.Value, toRect.Value, horizontal);
                if (IsExtendType(linkType)) {
                    link.SetStyle("link.extend", value);
                    return;
                }
                if (!IsSplitByPercent(linkType, link)) {
                    link.SetStyle("link.split.value", value);
                    return;
                }
                // A point within fromRect's span stores percent 0 directly; any other point goes
                // through GetSplitPercent.
                if (value == 0) {
                    link.SetStyle("link.split.percent", 0);
                    return;
                }
                link.SetStyle("link.split.percent",
                    GetSplitPercent(point, horizontal, fromRect.Value, toRect.Value));
            }
        }

        internal static Rect GetAnchorRect(ElementUI elementUI, double xOffset, double yOffset) {
            return GetAnchorRect(elementUI, xOffset, yOffset, true);
        }

        internal static Rect GetAnchorRect(ElementUI elementUI, double xOffset, double yOffset, bool atEdge) {
            return GetAnchorRect(elementUI, xOffset, yOffset, atEdge, null);
        }

        /// <summary>
        /// With atEdge false, the route targets a 1 by 1 rectangle at the location the network
        /// computes from the position name and offsets; otherwise it uses the node's body rectangle
        /// shifted by the offsets. Rect is a struct, so the shift changes only this local copy.
        /// </summary>
        internal static Rect GetAnchorRect(ElementUI elementUI, double xOffset, double yOffset, bool atEdge, string position) {
            Rect rect;
            if (!atEdge) {
                Point location = elementUI.Network.GetPosition(position, elementUI, Consts.EMPTY_SIZE, xOffset, yOffset);
                rect = new Rect(location.X, location.Y, 1, 1);
            } else {
                rect = elementUI.BodyRect;
                rect.X += xOffset;
                rect.Y += yOffset;
            }
            return rect;
        }

        /// <summary>
        /// Null when the from agent has no NodeUI, which makes GetPoints return null.
        /// </summary>
        internal static Rect? GetFromRect(LinkUI linkUI) {
            Link link = linkUI.Link;
            NodeUI nodeUI;
            if ((nodeUI = linkUI.Network.GetElementUI(link.FromAgent) as NodeUI) == null) {
                return null;
            }
            string position = link.GetStyle<string>("link.from.position");
            double xOffset = link.GetStyle<double>("link.from.xoffset");
            double yOffset = link.GetStyle<double>("link.from.yoffset");
            bool atEdge = link.GetStyle<bool>("link.from.at.edge");
            return GetAnchorRect(nodeUI, xOffset, yOffset, atEdge, position);
        }

        /// <summary>
        /// Mirror of GetFromRect, reading the link.to.* styles.
        /// </summary>
        internal static Rect? GetToRect(LinkUI linkUI) {
            Link link = linkUI.Link;
            NodeUI nodeUI = 
                linkUI.Network.GetElementUI(link.ToAgent) as NodeUI;
            if (nodeUI == null) {
                return null;
            }
            string position = link.GetStyle<string>("link.to.position");
            double xOffset = link.GetStyle<double>("link.to.xoffset");
            double yOffset = link.GetStyle<double>("link.to.yoffset");
            bool atEdge = link.GetStyle<bool>("link.to.at.edge");
            return GetAnchorRect(nodeUI, xOffset, yOffset, atEdge, position);
        }


        /// <summary>
        /// Returns null when either end has no NodeUI. HotSpot comes from the offset route before
        /// corners change it. Only the exact type "flexional" skips corners; flexional.horizontal
        /// and flexional.vertical still get them.
        /// </summary>
        internal static IList<object> GetPoints(LinkUI linkUI, string linkType) {
            
            Rect? fromRect = GetFromRect(linkUI);
            if (fromRect == null) {
                return null;
            }
            Rect? toRect = GetToRect(linkUI);
            if (toRect == null) {
                return null;
            }
            IList<object> lst = GetRoutePoints(linkType, fromRect.Value,
                toRect.Value, linkUI.Link);
            ApplyBundleOffset(linkUI, lst);
            linkUI.HotSpot = LinkPathHelper.GetCenterPoint(lst);
            if (linkType != "flexional") {
                ApplyCorner(lst, linkUI.Link);
            }
            return lst;
        }

        /// <summary>
        /// Shifts each horizontal or vertical segment sideways by the bundle gap. A positive gap
        /// moves a segment to the right of its direction of travel with y growing downward:
        /// right-moving segments go down, down-moving ones go left. Bundle agent links and a zero
        /// gap leave the points unchanged, and diagonal segments are never shifted.
        /// </summary>
        internal static void ApplyBundleOffset(LinkUI linkUI, IList<object> points) {
            Link link = linkUI.Link;
            if (link.IsBundleAgent()) {
                return;
            }
            double offset = LinkPathHelper.GetBundleGap(linkUI, false);
            if (offset == 0) {
                return;
            }
            // angle starts as NaN, so the first segment counts as a turn, which also shifts the
            // first point.
            double angle = double.NaN;
            bool flipVertical = false;
            bool flipHorizontal = false;
            Point previous = (Point)points[0];
            // last tracks unshifted coordinates, so dx and dy measure the original route even
            // after points[i - 1] has been moved.
            Point last = new Point(previous.X, previous.Y);
            for (int i = 1; i < points.Count; i++) {
                Point current = (Point)points[i];
                double dx = current.X - last.X;
                double dy = current.Y - last.Y;
                last = new Point(current.X, current.Y);
                double currentAngle = GetAngle(dx, dy);
                if (dx == 0) {
                    // A difference of π means the route doubles back. The flag toggles on each
                    // reversal, and when it turns on dy is negated so this segment takes the same
                    // offset sign as the one before it.
                    if ((currentAngle - angle) % Math.PI == 0 && (currentAngle - angle) % (2 * Math.PI) != 0) {
                        if (flipVertical = !flipVertical) {
                            dy = -dy;
                        }
                    }
                    // On a 90° turn the shared point also takes this segment's offset, so the
                    // corner moves on both axes; on a straight continuation it already carries
                    // this axis's offset.
                    if ((currentAngle - angle) % Math.PI != 0) {
                        previous.X += dy < 0 ? offset : -offset;
                        points[i - 1] = previous;
                    }
                    current.X += dy < 0 ? offset : -offset;
                    points[i] = current;
                } else if (dy == 0) {
                    if ((currentAngle - angle) % Math.PI == 0 && (currentAngle - angle) % (2 * Math.PI) != 0) {
                        if (flipHorizontal = !flipHorizontal) {
                            dx = -dx;
                        }
                    }
                    if (angle == 0 || (currentAngle - angle) % Math.PI != 0) {
                        previous.Y -= dx < 0 ? offset : -offset;
                        points[i - 1] = previous;
                    }
                    current.Y -= dx < 0 ? offset : -offset;
                    points[i] = current;
                }
                angle = currentAngle;
                previous = current;
            }
        }
    }
}
