/*
 * Extends the two-click link creation so that clicks on empty space after the source add bend
 * points, and a click on a node finishes a ShapeLink through them. A polyline on RootCanvas starts
 * at the source center, collects each bend, and ends in a rubber-band point that follows the
 * pointer. It replaces the base straight line. The base class still handles hovering, the boxes
 * and the move logic. Clear here drops the polyline and points before the base reset.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Shapes;
using ZalmeNia.Network.Interaction;

namespace ZalmeNia.Network.Interaction
{
    /// <summary>
    /// Used to create a shape link by interactions.
    /// </summary>
    public class CreateShapeLinkInteractionHandler : CreateLinkInteractionHandler
    {
        #region magic-done
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateShapeLinkInteractionHandler"/> class.
        /// </summary>
        /// <param name="network">The network.</param>
        public CreateShapeLinkInteractionHandler(Network network)
            : this(network, typeof(ShapeLink))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateShapeLinkInteractionHandler"/> class.
        /// </summary>
        /// <param name="network">The network.</param>
        /// <param name="shapeLinkType">Type of the shape link.</param>
        public CreateShapeLinkInteractionHandler(Network network, Type shapeLinkType)
            : base(network)
        {
            if (shapeLinkType == null)
            {
                throw new ArgumentNullException("shapeLinkType");
            }
            // Null points means no bend was clicked, so the link keeps the Points its type starts
            // with.
            this.shapeLinkFunction = delegate(Node fromNode, Node toNode, IList<Point> points)
            {
                ShapeLink link = (ShapeLink)Activator.CreateInstance(shapeLinkType);
                link.FromNode = fromNode;
                link.ToNode = toNode;
                if (points != null)
                {
                    link.Points = points;
                }
                return link;
            };
        }
        #endregion

        #region magic-done
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateShapeLinkInteractionHandler"/> class.
        /// </summary>
        /// <param name="network">The network.</param>
        /// <param name="shapeLinkFunction">The function which is used to create a link instance.</param>
        public CreateShapeLinkInteractionHandler(Network network, Func<Node, Node, IList<Point>, ShapeLink> shapeLinkFunction)
            : base(network)
        {
            if (shapeLinkFunction == null)
            {
                throw new ArgumentNullException("shapeLinkFunction");
            }
            this.shapeLinkFunction = shapeLinkFunction;
        } 
        #endregion
        #region magic-done
        public override void Clear()
        {
            this.points = null;
            if (this.polyline != null)
            {
                this.network.RootCanvas.Children.Remove(this.polyline);
                this.polyline = null;
            }
            base.Clear();
        }
        #endregion
        #region magic-done
        /// <summary>
        /// Handles the mouse left button down.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        protected override void HandleMouseLeftButtonDown(Object sender, MouseButtonEventArgs e)
        {
            if (this.fromNode == null)
            {
                // With no node under the pointer, fromNode stays null and no polyline is created.
                this.fromNode = this.currentNode;
                if (this.fromNode != null)
                {
                    if (this.polyline == null)
                    {
                        this.polyline = new Polyline();
                        this.polyline.Stroke = ZalmeNia.Core.eval_a4.eval_c(this.network.EditLineColor);
                        this.polyline.StrokeThickness = this.network.EditLineWidth;
                        this.network.RootCanvas.Children.Add(this.polyline);
                    }
                    // The source center is the fixed first point of the polyline.
                    this.polyline.Points.Add(this.fromNode.CenterLocation);
                }
                // points stays null until the first bend click.
                this.points = null;
                this.currentNode = null;
                this.currentPoint = null;
                this.UpdateMark();
            }
            else
            {
                this.toNode = this.currentNode;
                if (this.toNode != null)
                {
                    ShapeLink link = this.shapeLinkFunction(this.fromNode, this.toNode, this.points);
                    if (link != null)
                    {
                        this.network.AddElementByInteraction(link);
                    }
                    // Clear runs only once a link is made; unlike the base handler, a click on
                    // empty space adds a bend instead of cancelling.
                    this.Clear();
                }
                else 
                {
                    if (this.points == null)
                    {
                        this.points = new List<Point>();
                    }
                    Point point = this.network.GetLogicalPoint(e);
                    // A click exactly on the last bend is ignored, so no zero-length segment is
                    // added.
                    if (points.Count > 0)
                    {
                        Point p = points[points.Count - 1];
                        if (p.X == point.X && p.Y == point.Y)
                        {
                            return;
                        }
                    }
                    points.Add(point);
                    // The click point is appended after the rubber-band end. The UpdateLine call
                    // that follows replaces that last entry with currentPoint, so the former
                    // rubber-band end stays as the vertex: [C, m] plus click b gives [C, m, b],
                    // then [C, m, m].
                    this.polyline.Points.Add(point);
                    this.UpdateMark();
                }
            }
        }
        #endregion
        #region magic-done
        /// <summary>
        /// Overriding this means the base Line shape is never created here. The last polyline point
        /// is the rubber band, replaced on each call, except when only the source point exists: [C]
        /// becomes [C, m1], then [C, m2].
        /// </summary>
        protected override void UpdateLine()
        {
            if (this.currentPoint != null && this.polyline != null)
            {
                if (this.polyline.Points.Count > 1)
                {
                    this.polyline.Points.RemoveAt(this.polyline.Points.Count - 1);
                }
                this.polyline.Points.Add(this.currentPoint.Value);
            }
        } 
        #endregion
        /// <summary>
        /// The base constructor still sets linkFunction, but clicks in this class build links only
        /// through this function.
        /// </summary>
        protected readonly Func<Node, Node, IList<Point>, ShapeLink> shapeLinkFunction;
        protected IList<Point> points;
        protected Polyline polyline;
    } 
}
