/*
 * Picks a point on a polyline, given as consecutive points, for a target and a direction.
 * GetNearestPoint walks each segment and asks GetSegmentPoint for a candidate. It keeps the latest
 * non-null candidate as the current best, which later segments are compared against. "north" and
 * "south" consider only horizontal segments, "west" and "east" only vertical ones, and "nearby"
 * any segment, keeping whichever candidate is closest to the target. A candidate is the target's
 * projection onto the segment when it falls within the segment's span, otherwise the nearer
 * endpoint.
 */
using System.Windows;
using System.Collections.Generic;
using System;

namespace ZalmeNia.Core {
    sealed class eval_bc {
        /// <summary>
        /// Inclusive range test that works whichever of start and end is larger.
        /// </summary>
        private static bool IsMiddle(double start, double end, double value) {
            if(value >= start && value <= end) {
                return true;
            }
            if(value >= end && value <= start) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Compares a segment's start point with the current best. If the target's X lies between
        /// them, the one further east wins; otherwise the one with X closer to the target wins.
        /// Example: target X 10, current X 4, start X 12; 10 lies between them, so 12 wins.
        /// </summary>
        private static bool IsBetterEast(Point target, Point? current, Point point) {
            if(current == null) {
                return true;
            }
            Point currentPoint = current.Value;
            if(IsMiddle(currentPoint.X, point.X, target.X)) {
                return point.X > current.Value.X;
            }
            return Math.Abs(current.Value.X - target.X) > Math.Abs(point.X - target.X);
        }

        /// <summary>
        /// Mirror of IsBetterEast: when the target lies between them, the smaller X wins.
        /// </summary>
        private static bool IsBetterWest(Point target, Point? current, Point point) {
            if(current == null) {
                return true;
            }
            Point currentPoint = current.Value;
            if(IsMiddle(currentPoint.X, point.X, target.X)) {
                return point.X < current.Value.X;
            }
            return Math.Abs(current.Value.X - target.X) > Math.Abs(point.X - target.X);
        }

        /// <summary>
        /// When the target lies between them, the smaller Y wins, which is higher on a WPF surface;
        /// otherwise closeness in Y decides.
        /// </summary>
        private static bool IsBetterNorth(Point target, Point? current, Point point) {
            if(current == null) {
                return true;
            }
            Point currentPoint = current.Value;
            if(IsMiddle(currentPoint.Y, point.Y, target.Y)) {
                return point.Y < current.Value.Y;
            }
            return Math.Abs(current.Value.Y - target.Y) > Math.Abs(point.Y - target.Y);
        }

        /// <summary>
        /// When the target lies between them, the larger Y wins; otherwise closeness in Y decides.
        /// </summary>
        private static bool IsBetterSouth(Point target, Point? current, Point point) {
            if(current == null) {
                return true;
            }
            Point currentPoint = current.Value;
            if(IsMiddle(currentPoint.Y, point.Y, target.Y)) {
                return point.Y > current.Value.Y;
            }
            return Math.Abs(current.Value.Y - target.Y) > Math.Abs(point.Y - target.Y);
        }

        /// <summary>
        /// Inside the segment's X span, the result keeps the target's X and takes the start's Y.
        /// Outside it, the result is the nearer endpoint, with the end chosen on a tie.
        /// </summary>
        private static Point GetHorizontalNearest(Point target, Point start, Point end) {
            if(IsMiddle(start.X, end.X, target.X)) {
                return new Point(target.X, start.Y);
            }
            if (Math.Abs(target.X - start.X) < Math.Abs(target.X - end.X)) {
                return new Point(start.X, start.Y);
            }
            return new Point(end.X, end.Y);
        }

        /// <summary>
        /// Vertical counterpart: inside the Y span, the result keeps the target's Y and takes the
        /// start's X.
        /// </summary>
        static private Point GetVerticalNearest(Point target, Point start, Point end) {
            if (IsMiddle(start.Y, end.Y, target.Y)) {
                return new Point(start.X, target.Y);
            }
            if (Math.Abs(target.Y - start.Y) < Math.Abs(target.Y - end.Y)) {
                return new Point(start.X, start.Y);
            }
            return new Point(end.X, end.Y);
        }

        private static Point? GetSegmentPoint(Point? current, Point target, Point start, Point end, string direction) {
            // A segment is horizontal when its X extent exceeds its Y extent; equal extents count
            // as vertical.
            bool zHorizontal = Math.Abs(end.X - start.X) > Math.Abs(end.Y - start.Y);
            if("south" == direction) {
                if(zHorizontal && IsBetterSouth(target, current, start)) {
                    return GetHorizontalNearest(target, start, end);
                }
                return null;
            } else if("north" == direction) {
                if(zHorizontal && IsBetterNorth(target, current, start)) {
                    return GetHorizontalNearest(target, start, end);
                }
                return null;
            } else if("west" == direction) {
                if(!zHorizontal && IsBetterWest(target, current, start)) {
                    return GetVerticalNearest(target, start, end);
                }
                return null;
            } else if("east" == direction) {
                if(!zHorizontal && IsBetterEast(target, current, start)) {
                    return GetVerticalNearest(target, start, end);
                }
                return null;
            } else if("nearby" == direction) {
                Point point1;
                if(zHorizontal) {
                    point1 = GetHorizontalNearest(target, start, end);
                } else {
                    point1 = GetVerticalNearest(target, start, end);
                }
                // In nearby mode a candidate replaces the current best only when it is strictly
                // closer to the target.
                if(current != null && GeometryUtil.Distance(current.Value, target) <= GeometryUtil.Distance(point1, target)) {
                    return null;
                }
                return point1;
            }
            return null;
        }

        /// <summary>
        /// Returns null for an empty list. With a single point, or when no segment yields a
        /// candidate (including an unknown direction), it returns the last point. Because any
        /// non-null candidate replaces the best, a later segment that passes its direction test
        /// overrides earlier ones.
        /// </summary>
        internal static Point? GetNearestPoint(IList<Point> fromPoints, Point target, string direction) {
            Point? point = null;
            if (fromPoints.Count > 0) {
                Point point2 = fromPoints[0];
                for (int i = 1; i < fromPoints.Count; i++) {
                    Point point3 = fromPoints[i];
                    Point? point1 = GetSegmentPoint(point, target, point2, point3, direction);
                    if (point1 != null) {
                        point = point1;
                    }
                    point2 = point3;
                }
                if(point == null) {
                    point = new Point(point2.X, point2.Y);
                }
            }
            return point;
        }
    }
}
