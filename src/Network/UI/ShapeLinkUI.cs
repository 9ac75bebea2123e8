/*
 * Builds the list of points a shape link is drawn through: the start point, the link's own
 * intermediate points, and the end point. It sets HotSpot at the middle of that list, then
 * reshapes the list according to the "shapelink.type" style. The style can leave the list
 * unchanged, group points for quadratic or cubic curves, or snap points into horizontal and
 * vertical runs. Each entry in the result is either a Point or an IList<Point> holding one curve
 * segment's points.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ZalmeNia.Core;

namespace ZalmeNia.Network.UI {

    public class ShapeLinkUI : LinkUI {

        public ShapeLinkUI(Network network, ShapeLink shapeLink) : base(network, shapeLink) { }

        public ShapeLink ShapeLink {
            get {
                return this.element as ShapeLink;
            }
        }

        /// <summary>
        /// The list is typed as object because curve types replace runs of points with
        /// IList&lt;Point&gt; groups.
        /// </summary>
        protected override IList<object> CreateLinkPoints() {
            IList<object> linkPoints = new List<object>();
            linkPoints.Add(this.FromPoint);

            if (this.ShapeLink.Points != null && this.ShapeLink.Points.Count != 0) {
                foreach (Point obj in this.ShapeLink.Points) {
                    linkPoints.Add(obj);
                }
            }

            linkPoints.Add(this.ToPoint);

            // The HotSpot comes from the point list before any grouping. With four points it is
            // the midpoint of indexes 1 and 2; with three points it is index 1.
            if (linkPoints.Count % 2 == 0) {
                Point left = (Point)linkPoints[linkPoints.Count / 2];
                Point right = (Point)linkPoints[linkPoints.Count / 2 - 1];
                this.HotSpot = new Point((left.X + right.X) / 2, (left.Y + right.Y) / 2);
            } else {
                this.HotSpot = (Point)linkPoints[linkPoints.Count / 2];
            }

            string type = this.ShapeLink.GetStyle<string>("shapelink.type");
            if (type == "lineTo") {
                // do nothing
            } else if (type == "quadTo") {
                // After the start point, points are taken in pairs as one quadratic segment.
                // [F,A,B,T] becomes [F,[A,B],T], and [F,A,T] becomes [F,[A,T]]; a leftover final
                // point is added alone.
                IList<object> result1 = new List<object>();
                result1.Add(linkPoints[0]);
                for (int i = 1; i < linkPoints.Count; i++) {
                    if (i < linkPoints.Count - 1) {
                        IList<Point> array = new List<Point>();
                        array.Add((Point)linkPoints[i++]);
                        array.Add((Point)linkPoints[i]);
                        result1.Add(array);
                    } else {
                        result1.Add(linkPoints[i]);
                    }
                }
                linkPoints = result1;
            } else if (type == "cubicto") {
                IList<object> result2 = new List<object>();
                result2.Add(linkPoints[0]);
                // Points are taken in triples where three remain, otherwise a final pair or a
                // single point. [F,A,B,C,T] becomes [F,[A,B,C],T].
                for (int i = 1; i < linkPoints.Count; i++) {
                    if (i < linkPoints.Count - 2) {
                        IList<Point> array = new List<Point>();
                        array.Add((Point)linkPoints[i++]);
                        array.Add((Point)linkPoints[i++]);
                        array.Add((Point)linkPoints[i]);
                        result2.Add(array);
                    } else if (i < linkPoints.Count - 1) {
                        IList<Point> array = new List<Point>();
                        array.Add((Point)linkPoints[i++]);
                        array.Add((Point)linkPoints[i]);
                        result2.Add(array);
                    } else {
                        result2.Add(linkPoints[i]);
                    }
                }
                linkPoints = result2;
            } else if (type == "orthogonalto") {
                IList<object> result3 = new List<object>();
                Point previous = (Point)linkPoints[0];
                result3.Add(linkPoints[0]);
                for (int i = 1; i < linkPoints.Count; i++) {
                    if (i < linkPoints.Count - 1) {
                        Point current = (Point)linkPoints[i];
                        double xx = current.X;
                        double yy = current.Y;
                        double dx = xx - previous.X;
                        double dy = yy - previous.Y;
                        // Each intermediate point is moved onto the dominant axis from the
                        // previous point: previous (0,0) and current (10,3) give (10,0). A tie
                        // gives a vertical step, and the end point is never snapped.
                        if (Math.Abs(dx) > Math.Abs(dy)) {
                            current.X = xx;
                            current.Y = previous.Y;
                        } else {
                            current.X = previous.X;
                            current.Y = yy;
                        }
                        // The snapped point, not the original, becomes the base for the next one,
                        // so the straightening carries along the chain.
                        previous = current;
                        result3.Add(previous);
                    } else {
                        result3.Add(linkPoints[i]);
                    }
                }
                linkPoints = result3;
            } else {
                // An unrecognised type, including a style that is not set, throws here.
                throw new Exception("Can not resolve shapelink type '" + type + "'");
            }
            return linkPoints;
        }

        protected override bool IsEditable() {
            return true;
        }

    }
}
