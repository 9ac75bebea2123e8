/*
 * Computes the geometry used to draw links: end points on bus agents, the sideways offset of each
 * link in a bundle, paths for bundled and self-looping links, arc approximation and arrow heads. A
 * path is an IList<object> that mixes Point entries with two-point lists holding a control point
 * and an end point for a curved segment. The Create methods and AddArcPoints append to the
 * caller's list, and the Create methods return a centre point. GetFromPoint and GetToPoint call
 * each other for bus ends, and the static eval_a4.bv flag makes the nested call skip the bus logic
 * and use the plain network position.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using ZalmeNia.Network.UI;

namespace ZalmeNia.Core
{
    internal sealed class LinkPathHelper
    {
        /// <summary>
        /// Builds the path in a local frame where fromPoint is the origin, x runs toward toPoint
        /// and y is the sideways gap, then maps every point into place. For length 100, offset 20
        /// and gap 10, a triangle gives (0,0), (20,10), (80,10), (100,0). Arc adds (0,10) and
        /// (100,10) as curve controls. Parallel and any other type keep only the two shifted
        /// points.
        /// </summary>
        internal static Point CreateBundlePoints(LinkUI linkUI, string type, Point fromPoint, Point toPoint, IList<object> points)
        {
            double gap = LinkPathHelper.GetBundleGap(linkUI, false);
            // A link with no sideways gap is drawn straight between its ends, unless the type is
            // parallel, which still gets the two inset points on the centre line.
            if (gap == 0.0 && type != "parallel")
            {
                points.Add((object)fromPoint);
                points.Add((object)toPoint);
                return GeometryUtil.Middle(fromPoint, toPoint);
            }
            else
            {
                double offset = LinkPathHelper.GetBundleOffset(linkUI);
                double length = GeometryUtil.Distance(fromPoint, toPoint);
                if (type == "arc" || type == "triangle")
                {
                    points.Add((object)new Point(0.0, 0.0));
                }
                if (type == "arc")
                {
                    points.Add((object)new Point(0.0, gap));
                }
                points.Add((object)new Point(offset, gap));
                points.Add((object)new Point(length - offset, gap));
                if (type == "arc")
                {
                    points.Add((object)new Point(length, gap));
                }
                if (type == "arc" || type == "triangle")
                {
                    points.Add((object)new Point(length, 0.0));
                }
                // The link's angle builds the matrix applied to each local point, and fromPoint is
                // then added as a translation.
                double angle = Math.Atan2(toPoint.Y - fromPoint.Y, toPoint.X - fromPoint.X);
                Matrix matrix = eval_a4.eval_a(angle, 0.0, 0.0);
                // Every entry is still a Point here, because the curve lists are made only
                // afterwards.
                for (int i = 0; i < points.Count; ++i)
                {
                    Point point = (Point)points[i];
                    point = matrix.Transform(point);
                    point.X += fromPoint.X;
                    point.Y += fromPoint.Y;
                    points[i] = (object)point;
                }
                if (type == "arc")
                {
                    // Taken before the entries change, while indexes 2 and 3 still hold the two
                    // shifted points.
                    Point center = GeometryUtil.Middle((Point)points[2], (Point)points[3]);
                    List<Point> firstCurve = new List<Point>();
                    firstCurve.Add((Point)points[1]);
                    firstCurve.Add((Point)points[2]);
                    // Each corner becomes a curve entry. At the near end the raised point is the
                    // control and the first shifted point is the end. At the far end the raised
                    // point is the control and toPoint is the end.
                    points[1] = (object)firstCurve;
                    List<Point> secondCurve = new List<Point>();
                    secondCurve.Add((Point)points[4]);
                    secondCurve.Add((Point)points[5]);
                    points[4] = (object)secondCurve;
                    // Index 5 is removed first so that index 2 still names the right entry. The
                    // result is fromPoint, curve, far shifted point, then a curve ending at
                    // toPoint.
                    points.RemoveAt(5);
                    points.RemoveAt(2);
                    return center;
                }
                else
                {
                    // Triangle and parallel paths hold only Points, so the centre comes from their
                    // middle entries.
                    return LinkPathHelper.GetCenterPoint(points);
                }
            }
        }

        /// <summary>
        /// Returns the middle entry for an odd count and the average of the two middle entries for
        /// an even count, so four points use indexes 1 and 2. A null or empty list gives (0,0). The
        /// middle entries must be Points.
        /// </summary>
        internal static Point GetCenterPoint(IList<object> points)
        {
            if (points != null && points.Count >= 1)
            {
                if (points.Count % 2 == 0)
                {
                    Point first = (Point)points[points.Count / 2 - 1];
                    Point second = (Point)points[points.Count / 2];
                    return new Point((first.X + second.X) / 2.0, (first.Y + second.Y) / 2.0);
                }
                else
                {
                    return (Point)points[(points.Count - 1) / 2];
                }
            }
            else
            {
                return new Point();
            }
        }

        internal static double GetBundleOffset(LinkUI linkUI)
        {
            double distance = GeometryUtil.Distance(linkUI.FromPoint, linkUI.ToPoint);
            double bundleOffset = linkUI.Link.GetStyle<double>("link.bundle.offset");
            // The inset is capped at half the link length so the two inset points meet at the
            // middle instead of crossing. Distance 30 with offset 20 gives 15.
            if (distance > bundleOffset * 2.0)
            {
                return bundleOffset;
            }
            else
            {
                return distance / 2.0;
            }
        }

        /// <summary>
        /// Returns how far a link sits sideways from the centre line of its bundle or, for a looped
        /// link, how large its loop is. Without a bundle, a normal link gets 0 and a looped link
        /// gets its own looped gap style.
        /// </summary>
        internal static double GetBundleGap(LinkUI linkUI, bool looped)
        {
            Link link = linkUI.Link;
            if (link.BundleLinks == null)
            {
                if (looped)
                {
                    return link.GetStyle<double>("link.looped.gap");
                }
                else
                {
                    return 0.0;
                }
            }
            else
            {
                string styleKey = looped ? "link.looped.gap" : "link.bundle.gap";
                Link firstLink = null;
                double linkPosition = 0.0;
                double totalGap = 0.0;
                IList<BundleLinks> siblings = link.BundleLinks.Siblings;
                double lastGap = 0.0;
                // An independent link is placed only among the independent links of its own
                // bundle. Any other link is placed among the non-independent links of all sibling
                // bundles.
                bool independent = link.GetStyle<bool>("link.bundle.independent");
                for (int i = 0; i < siblings.Count; ++i)
                {
                    BundleLinks bundle = siblings[i];
                    if (!independent || (object)bundle == (object)link.BundleLinks)
                    {
                        for (int j = 0; j < bundle.Links.Count; ++j)
                        {
                            Link sibling = bundle.Links[j];
                            // Hidden links and links with the other independent setting take no
                            // space.
                            if (independent == sibling.GetStyle<bool>("link.bundle.independent") && linkUI.Network.IsVisible(sibling))
                            {
                                if (firstLink == null)
                                {
                                    firstLink = sibling;
                                    lastGap = sibling.GetStyle<double>(styleKey);
                                }
                                else
                                {
                                    double gap = sibling.GetStyle<double>(styleKey);
                                    // Neighbours are spaced by half of each one's gap. Three links
                                    // with gap 10 sit at 0, 10 and 20, and totalGap ends at 20.
                                    totalGap += lastGap / 2.0 + gap / 2.0;
                                    lastGap = gap;
                                }
                                if ((object)sibling == (object)link)
                                {
                                    // If the link itself is not counted, its position stays 0.
                                    linkPosition = totalGap;
                                }
                            }
                        }
                    }
                }
                if (looped)
                {
                    // Earlier links get bigger loops. With positions 0, 10 and 20 and a last gap
                    // of 10, the first link gets 30 and the last gets 10.
                    return totalGap - linkPosition + lastGap;
                }
                else
                {
                    // Centres the bundle on the straight line, so positions 0, 10 and 20 become
                    // -10, 0 and 10.
                    double result = linkPosition - totalGap / 2.0;
                    // A link whose from agent differs from that of the first counted link runs the
                    // other way, so its offset is mirrored.
                    if (firstLink != null && (object)link.FromAgent != (object)firstLink.FromAgent)
                    {
                        result = -result;
                    }
                    return result;
                }
            }
        }

        /// <summary>
        /// Returns (0,0) when the link has no from agent.
        /// </summary>
        internal static Point GetToPoint(LinkUI linkUI)
        {
            Link link = linkUI.Link;
            if (link.FromAgent == null)
            {
                return new Point();
            }
            else
            {
                string position = link.GetStyle<string>("link.to.position");
                double xOffset = link.GetStyle<double>("link.to.xoffset");
                double yOffset = link.GetStyle<double>("link.to.yoffset");
                Nullable<Point> result = new Nullable<Point>();
                // The flag is set around the bus work because the bus point is aimed at
                // GetFromPoint's result, and GetFromPoint aims back at this method. With the flag
                // set, that nested call skips its bus logic, which ends the recursion.
                if (!eval_a4.bv)
                {
                    eval_a4.bv = true;
                    if (link.ToAgent is Bus)
                    {
                        Bus bus = (Bus)link.ToAgent;
                        if (NodeHelper.IsVectorContent(bus))
                        {
                            string shape = bus.GetStyle<string>("vector.shape");
                            // An oval bus meets the link on the ellipse of its bounds and a circle
                            // on the ellipse of the centred square of those bounds, both aimed at
                            // the other end.
                            if (shape == "oval")
                            {
                                result = new Nullable<Point>(GeometryUtil.GetEllipseIntersection(bus.Rect, LinkPathHelper.GetFromPoint(linkUI)));
                            }
                            else if (shape == "circle")
                            {
                                result = new Nullable<Point>(GeometryUtil.GetEllipseIntersection(GeometryUtil.GetCenteredSquare(bus.Rect), LinkPathHelper.GetFromPoint(linkUI)));
                            }
                            else if (shape == "rectangle" || shape == "roundrect")
                            {
                                // The rectangle outline is a five-point polyline that repeats its
                                // first corner at the end, so the closing edge is included.
                                IList<Point> corners = (IList<Point>)new List<Point>();
                                corners.Add(new Point(bus.X, bus.Y));
                                corners.Add(new Point(bus.X + bus.Width, bus.Y));
                                corners.Add(new Point(bus.X + bus.Width, bus.Y + bus.Height));
                                corners.Add(new Point(bus.X, bus.Y + bus.Height));
                                corners.Add(new Point(bus.X, bus.Y));
                                result = eval_bc.GetNearestPoint(corners, LinkPathHelper.GetFromPoint(linkUI), bus.GetStyle<string>("bus.style"));
                            }
                        }
                        else
                        {
                            // A bus that is not vector content attaches the link to its own
                            // points.
                            result = eval_bc.GetNearestPoint(bus.Points, LinkPathHelper.GetFromPoint(linkUI), bus.GetStyle<string>("bus.style"));
                        }
                    }
                    if (result.HasValue)
                    {
                        // The end offsets also shift the point found on the bus.
                        double x = result.Value.X + xOffset;
                        double y = result.Value.Y + yOffset;
                        result = new Nullable<Point>(new Point(x, y));
                    }
                    // Cleared so the next top-level call uses the bus logic again.
                    eval_a4.bv = false;
                }
                if (!result.HasValue)
                {
                    // When the end is not a bus, is a vector shape not listed above, or comes from
                    // a nested call, the position style places the end on the agent through the
                    // network.
                    result = new Nullable<Point>(linkUI.Network.GetPosition(position, link.ToAgent, Consts.EMPTY_SIZE, xOffset, yOffset));
                }
                return result.Value;
            }
        }

        /// <summary>
        /// Mirrors GetToPoint for the from end and aims at GetToPoint's result. The offsets are
        /// added inside the bus branch, which is the only place a result is set.
        /// </summary>
        internal static Point GetFromPoint(LinkUI linkUI)
        {
            Link link = linkUI.Link;
            if (link.FromAgent == null)
            {
                return new Point();
            }
            else
            {
                string position = link.GetStyle<string>("link.from.position");
                double xOffset = link.GetStyle<double>("link.from.xoffset");
                double yOffset = link.GetStyle<double>("link.from.yoffset");
                Nullable<Point> result = new Nullable<Point>();
                if (!eval_a4.bv)
                {
                    eval_a4.bv = true;
                    if (link.FromAgent is Bus)
                    {
                        Bus bus = (Bus)link.FromAgent;
                        if (NodeHelper.IsVectorContent(bus))
                        {
                            string shape = bus.GetStyle<string>("vector.shape");
                            if (shape == "oval")
                            {
                                result = new Nullable<Point>(GeometryUtil.GetEllipseIntersection(bus.Rect, LinkPathHelper.GetToPoint(linkUI)));
                            }
                            else if (shape == "circle")
                            {
                                result = new Nullable<Point>(GeometryUtil.GetEllipseIntersection(GeometryUtil.GetCenteredSquare(bus.Rect), LinkPathHelper.GetToPoint(linkUI)));
                            }
                            else if (shape == "rectangle" || shape == "roundrect")
                            {
                                IList<Point> corners = (IList<Point>)new List<Point>();
                                corners.Add(new Point(bus.X, bus.Y));
                                corners.Add(new Point(bus.X + bus.Width, bus.Y));
                                corners.Add(new Point(bus.X + bus.Width, bus.Y + bus.Height));
                                corners.Add(new Point(bus.X, bus.Y + bus.Height));
                                corners.Add(new Point(bus.X, bus.Y));
                                result = eval_bc.GetNearestPoint(corners, LinkPathHelper.GetToPoint(linkUI), bus.GetStyle<string>("bus.style"));
                            }
                        }
                        else
                        {
                            result = eval_bc.GetNearestPoint(bus.Points, LinkPathHelper.GetToPoint(linkUI), bus.GetStyle<string>("bus.style"));
                        }
                        if (result.HasValue)
                        {
                            double x = result.Value.X + xOffset;
                            double y = result.Value.Y + yOffset;
                            result = new Nullable<Point>(new Point(x, y));
                        }
                    }
                    eval_a4.bv = false;
                }
                if (!result.HasValue)
                {
                    result = new Nullable<Point>(linkUI.Network.GetPosition(position, link.FromAgent, Consts.EMPTY_SIZE, xOffset, yOffset));
                }
                return result.Value;
            }
        }

        /// <summary>
        /// Appends a loop that leaves and rejoins rect, and returns the outermost point, gap away
        /// from the anchor. The direction picks the anchor: the middle of an edge for north, east,
        /// south and west, and a corner for the diagonals. An unknown direction throws.
        /// </summary>
        internal static Point CreateLoopedPoints(LinkUI linkUI, Rect rect, IList<object> points)
        {
            double gap = LinkPathHelper.GetBundleGap(linkUI, true);
            // The loop reaches as far to each side as it reaches out.
            double size = gap;
            string loopedType = linkUI.Link.GetStyle<string>("link.looped.type");
            string direction = linkUI.Link.GetStyle<string>("link.looped.direction");
            if (direction == "north")
            {
                if (loopedType == "arc")
                {
                    // Arc loops are circles of radius gap around the anchor. North sweeps half a
                    // turn from angle 0, running from the right over the top to the left.
                    LinkPathHelper.AddArcPoints(rect.X + rect.Width / 2.0, rect.Y, 0.0, Math.PI, gap, gap, false, points);
                }
                else
                {
                    // For rect (0,0,100,40) and gap 20 this gives (70,0), (70,-20), (30,-20),
                    // (30,0), and the method returns (50,-20).
                    Point anchor = new Point(rect.X + rect.Width / 2.0, rect.Y);
                    points.Add((object)new Point(anchor.X + size, anchor.Y));
                    points.Add((object)new Point(anchor.X + size, anchor.Y - gap));
                    points.Add((object)new Point(anchor.X - size, anchor.Y - gap));
                    points.Add((object)new Point(anchor.X - size, anchor.Y));
                }
                return new Point(rect.X + rect.Width / 2.0, rect.Y - gap);
            }
            else if (direction == "northeast")
            {
                if (loopedType == "arc")
                {
                    // Corner loops sweep three quarters of a turn, so they leave and rejoin along
                    // the two edges that meet at the corner.
                    LinkPathHelper.AddArcPoints(rect.X + rect.Width, rect.Y, 4.71238898038469, 4.71238898038469, gap, gap, false, points);
                }
                else
                {
                    Point anchor = new Point(rect.X + rect.Width, rect.Y);
                    points.Add((object)new Point(anchor.X, anchor.Y + size));
                    points.Add((object)new Point(anchor.X + size, anchor.Y + size));
                    points.Add((object)new Point(anchor.X + size, anchor.Y - gap));
                    points.Add((object)new Point(anchor.X - size, anchor.Y - gap));
                    points.Add((object)new Point(anchor.X - size, anchor.Y));
                }
                // Diagonal outer points step gap * 0.707, about gap divided by the square root of
                // 2, along each axis, so they lie about gap from the corner.
                return new Point(rect.X + rect.Width + gap * 0.707, rect.Y - gap * 0.707);
            }
            else if (direction == "east")
            {
                if (loopedType == "arc")
                {
                    LinkPathHelper.AddArcPoints(rect.X + rect.Width, rect.Y + rect.Height / 2.0, 4.71238898038469, Math.PI, gap, gap, false, points);
                }
                else
                {
                    Point anchor = new Point(rect.X + rect.Width, rect.Y + rect.Height / 2.0);
                    points.Add((object)new Point(anchor.X, anchor.Y - size));
                    points.Add((object)new Point(anchor.X + gap, anchor.Y - size));
                    points.Add((object)new Point(anchor.X + gap, anchor.Y + size));
                    points.Add((object)new Point(anchor.X, anchor.Y + size));
                }
                return new Point(rect.X + rect.Width + gap, rect.Y + rect.Height / 2.0);
            }
            else if (direction == "southeast")
            {
                if (loopedType == "arc")
                {
                    LinkPathHelper.AddArcPoints(rect.X + rect.Width, rect.Y + rect.Height, Math.PI, 4.71238898038469, gap, gap, false, points);
                }
                else
                {
                    Point anchor = new Point(rect.X + rect.Width, rect.Y + rect.Height);
                    points.Add((object)new Point(anchor.X, anchor.Y - size));
                    points.Add((object)new Point(anchor.X + size, anchor.Y - size));
                    points.Add((object)new Point(anchor.X + size, anchor.Y + gap));
                    points.Add((object)new Point(anchor.X - size, anchor.Y + gap));
                    points.Add((object)new Point(anchor.X - size, anchor.Y));
                }
                return new Point(rect.X + rect.Width + gap * 0.707, rect.Y + rect.Height + gap * 0.707);
            }
            else if (direction == "south")
            {
                if (loopedType == "arc")
                {
                    LinkPathHelper.AddArcPoints(rect.X + rect.Width / 2.0, rect.Y + rect.Height, Math.PI, Math.PI, gap, gap, false, points);
                }
                else
                {
                    Point anchor = new Point(rect.X + rect.Width / 2.0, rect.Y + rect.Height);
                    points.Add((object)new Point(anchor.X - size, anchor.Y));
                    points.Add((object)new Point(anchor.X - size, anchor.Y + gap));
                    points.Add((object)new Point(anchor.X + size, anchor.Y + gap));
                    points.Add((object)new Point(anchor.X + size, anchor.Y));
                }
                return new Point(rect.X + rect.Width / 2.0, rect.Y + rect.Height + gap);
            }
            else if (direction == "southwest")
            {
                if (loopedType == "arc")
                {
                    LinkPathHelper.AddArcPoints(rect.X, rect.Y + rect.Height, 1.5707963267948966, 4.71238898038469, gap, gap, false, points);
                }
                else
                {
                    Point anchor = new Point(rect.X, rect.Y + rect.Height);
                    points.Add((object)new Point(anchor.X, anchor.Y - size));
                    points.Add((object)new Point(anchor.X - size, anchor.Y - size));
                    points.Add((object)new Point(anchor.X - size, anchor.Y + gap));
                    points.Add((object)new Point(anchor.X + size, anchor.Y + gap));
                    points.Add((object)new Point(anchor.X + size, anchor.Y));
                }
                return new Point(rect.X - gap * 0.707, rect.Y + rect.Height + gap * 0.707);
            }
            else if (direction == "west")
            {
                if (loopedType == "arc")
                {
                    LinkPathHelper.AddArcPoints(rect.X, rect.Y + rect.Height / 2.0, 1.5707963267948966, Math.PI, gap, gap, false, points);
                }
                else
                {
                    Point anchor = new Point(rect.X, rect.Y + rect.Height / 2.0);
                    points.Add((object)new Point(anchor.X, anchor.Y - size));
                    points.Add((object)new Point(anchor.X - gap, anchor.Y - size));
                    points.Add((object)new Point(anchor.X - gap, anchor.Y + size));
                    points.Add((object)new Point(anchor.X, anchor.Y + size));
                }
                return new Point(rect.X - gap, rect.Y + rect.Height / 2.0);
            }
            else if (direction == "northwest")
            {
                if (loopedType == "arc")
                {
                    LinkPathHelper.AddArcPoints(rect.X, rect.Y, 0.0, 4.71238898038469, gap, gap, false, points);
                }
                else
                {
                    Point anchor = new Point(rect.X, rect.Y);
                    points.Add((object)new Point(anchor.X, anchor.Y + size));
                    points.Add((object)new Point(anchor.X - size, anchor.Y + size));
                    points.Add((object)new Point(anchor.X - size, anchor.Y - gap));
                    points.Add((object)new Point(anchor.X + size, anchor.Y - gap));
                    points.Add((object)new Point(anchor.X + size, anchor.Y));
                }
                return new Point(rect.X - gap * 0.707, rect.Y - gap * 0.707);
            }
            else
            {
                throw new Exception("Can not resolve link looped direction '" + direction + "'");
            }
        }

        /// <summary>
        /// Draws the arrows that the "arrow.from" and "arrow.to" styles name (the ARROW_* values of
        /// Consts; null draws none) at the ends of the path, filled in the link colour and sized
        /// from the link width.
        /// </summary>
        internal static void DrawArrows(LinkUI linkUI, IList<object> points)
        {
            // An arrow needs a direction, so a path with fewer than two points draws nothing. Each
            // arrow points from its end toward the neighbouring point.
            IList<Point> path = eval_a4.eval_b(points);
            if (path.Count < 2)
            {
                return;
            }
            LinkPathHelper.DrawArrow(linkUI, linkUI.Link.GetStyle<string>("arrow.from"), path[0], path[1]);
            LinkPathHelper.DrawArrow(linkUI, linkUI.Link.GetStyle<string>("arrow.to"), path[path.Count - 1], path[path.Count - 2]);
        }

        private static void DrawArrow(LinkUI linkUI, string type, Point tip, Point previous)
        {
            if (type == null)
            {
                return;
            }
            // Both sizes grow with the link width. Width 2 gives length 12 and half-width 6, which
            // puts a standard arrow's notch at 8.4.
            double width = linkUI.Link.GetStyle<double>("link.width");
            double length = width * 3.0 + 6.0;
            double half = width * 1.5 + 3.0;
            // Corners in a frame with the tip at the origin and the x axis running back along the
            // link.
            double[] corners;
            // Standard adds a notch at 0.7 of the length, delta is a plain triangle and diamond is
            // widest halfway. Short is a triangle of half the length, and slant fills only one
            // side of the axis. Any other name throws.
            if (type == Consts.ARROW_STANDARD)
            {
                corners = new double[] { 0, 0, length, -half, length * 0.7, 0, length, half };
            }
            else if (type == Consts.ARROW_DELTA)
            {
                corners = new double[] { 0, 0, length, -half, length, half };
            }
            else if (type == Consts.ARROW_DIAMOND)
            {
                corners = new double[] { 0, 0, length / 2.0, -half, length, 0, length / 2.0, half };
            }
            else if (type == Consts.ARROW_SHORT)
            {
                corners = new double[] { 0, 0, length / 2.0, -half, length / 2.0, half };
            }
            else if (type == Consts.ARROW_SLANT)
            {
                corners = new double[] { 0, 0, length, -half, length, 0 };
            }
            else
            {
                throw new Exception("Can not resolve arrow type '" + type + "'");
            }
            // The angle points from the tip back toward the previous point, the local x direction.
            // Translate is applied after it, so corner (0,0) lands on the tip.
            Matrix matrix = eval_a4.eval_a(Math.Atan2(previous.Y - tip.Y, previous.X - tip.X), 0.0, 0.0);
            matrix.Translate(tip.X, tip.Y);
            PathFigure figure = new PathFigure();
            figure.IsClosed = true;
            figure.StartPoint = matrix.Transform(new Point(corners[0], corners[1]));
            for (int i = 2; i < corners.Length; i += 2)
            {
                figure.Segments.Add(new LineSegment(matrix.Transform(new Point(corners[i], corners[i + 1])), true));
            }
            PathGeometry geometry = new PathGeometry();
            geometry.Figures.Add(figure);
            System.Windows.Shapes.Path arrow = new System.Windows.Shapes.Path();
            arrow.Data = geometry;
            arrow.Fill = eval_a4.eval_c(linkUI.Link.GetStyle<Color>("link.color"));
            linkUI.AddComponent(arrow);
            // The arrow's bounds are added to the link's body bounds, so those bounds cover the
            // arrow as well as the path.
            linkUI.AddBodyBounds(geometry.Bounds);
        }

        /// <summary>
        /// Appends an elliptical arc around (centerX, centerY) as a start Point followed by one
        /// curve entry per segment. Angles are in radians and run counter-clockwise on screen
        /// because y is negated. A negative arcAngle runs the other way.
        /// </summary>
        internal static void AddArcPoints(double centerX, double centerY, double startAngle, double arcAngle, double radiusX, double radiusY, bool closed, IList<object> points)
        {
            // A sweep of more than a full turn either way becomes exactly one positive turn.
            if (Math.Abs(arcAngle) > 6.283185307179586)
            {
                arcAngle = 6.283185307179586;
            }
            // Each segment covers at most 45 degrees, so a half turn gives 4 segments and 100
            // degrees gives 3 of about 33.3. A zero sweep adds nothing, not even the start point.
            double segmentCount = Math.Ceiling(Math.Abs(arcAngle) / 0.7853981633974483);
            int i;
            if (segmentCount > 0.0)
            {
                double startX = centerX + Math.Cos(startAngle) * radiusX;
                double startY = centerY + Math.Sin(-startAngle) * radiusY;
                // With closed set, the centre is added before and after the arc, so the path runs
                // out from the centre and back.
                if (closed)
                {
                    points.Add((object)new Point(centerX, centerY));
                }
                points.Add((object)new Point(startX, startY));
                double segmentAngle = arcAngle / segmentCount;
                double step = -segmentAngle;
                double angle = -startAngle;
                for (i = 0; (double)i < segmentCount; ++i)
                {
                    angle += step;
                    double controlAngle = angle - step / 2.0;
                    double endX = centerX + Math.Cos(angle) * radiusX;
                    double endY = centerY + Math.Sin(angle) * radiusY;
                    // The control point lies on the middle angle at the radius divided by the
                    // cosine of half the step, which is where the tangents at the segment's two
                    // ends meet. For a 45 degree segment that is about 1.082 times the radius.
                    double controlX = centerX + Math.Cos(controlAngle) * (radiusX / Math.Cos(step / 2.0));
                    double controlY = centerY + Math.Sin(controlAngle) * (radiusY / Math.Cos(step / 2.0));
                    IList<Point> curve = (IList<Point>)new List<Point>();
                    curve.Add(new Point(controlX, controlY));
                    curve.Add(new Point(endX, endY));
                    points.Add((object)curve);
                }
                if (closed)
                {
                    points.Add((object)new Point(centerX, centerY));
                }
            }
        }
    }
}
