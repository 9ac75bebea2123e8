/*
 * Lets the user draw a ShapeNode as a polygon of clicked points. Each single click adds a vertex,
 * and a second click within 0.2 s of the previous one builds the node from the collected points
 * and resets. InstallListeners places a preview polyline on TopCanvas showing the vertices plus a
 * rubber-band end that follows the pointer, and UninstallListeners removes it. The preview exists
 * only between those two calls, so Clear and the click handler must not run before installation.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Shapes;

namespace ZalmeNia.Network.Interaction
{
    /// <summary>
    /// Used to create a shape node by interactions.
    /// </summary>
    public class CreateShapeNodeInteractionHandler : BasicInteractionHandler
    {
        #region magic-done
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateShapeNodeInteractionHandler"/> class.
        /// </summary>
        /// <param name="network">The network.</param>
        public CreateShapeNodeInteractionHandler(Network network)
            : this(network, typeof(ShapeNode))
        {
        }
        #endregion
        #region magic-done
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateShapeNodeInteractionHandler"/> class.
        /// </summary>
        /// <param name="network">The network.</param>
        /// <param name="shapeNodeType">Type of the shape node.</param>
        public CreateShapeNodeInteractionHandler(Network network, Type shapeNodeType)
            : base(network)
        {
            if (shapeNodeType == null)
            {
                throw new ArgumentNullException("shapeNodeType");
            }
            // Null points keeps the node type's own Points; otherwise the collected list is handed
            // to the node.
            this.shapeNodeFunction = delegate(IList<Point> points)
            {
                ShapeNode node = (ShapeNode)Activator.CreateInstance(shapeNodeType);
                if (points != null)
                {
                    node.Points = points;
                }
                return node;
            };
        }
        #endregion

        #region magic-done
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateShapeNodeInteractionHandler"/> class.
        /// </summary>
        /// <param name="network">The network.</param>
        /// <param name="shapeNodeFunction">The function which is used to create a node instance.</param>
        public CreateShapeNodeInteractionHandler(Network network, Func<IList<Point>, ShapeNode> shapeNodeFunction)
            : base(network)
        {
            if (shapeNodeFunction == null)
            {
                throw new ArgumentNullException("shapeNodeFunction");
            }
            this.shapeNodeFunction = shapeNodeFunction;
        }
        #endregion
        #region magic-done
        public override void InstallListeners()
        {
            this.network.NetworkCanvas.MouseLeftButtonDown += this.HandleMouseLeftButtonDown;
            this.network.NetworkCanvas.MouseMove += this.HandleMouseMove;
            // The mark is created here, not in a constructor, which is why Clear and the click
            // handler depend on installation.
            this.mark = new Polyline();
            this.mark.Stroke = ZalmeNia.Core.eval_a4.eval_c(this.network.EditLineColor);
            this.mark.StrokeThickness = this.network.EditLineWidth;
            this.network.TopCanvas.Children.Add(this.mark);
        } 
        #endregion
        #region magic-done
        public override void UninstallListeners()
        {
            this.network.NetworkCanvas.MouseLeftButtonDown -= this.HandleMouseLeftButtonDown;
            this.network.NetworkCanvas.MouseMove -= this.HandleMouseMove;
            // The mark leaves TopCanvas before Clear, which still empties its point list.
            this.network.TopCanvas.Children.Remove(this.mark);
            this.Clear();
        } 
        #endregion
        #region magic-done
        /// <summary>
        /// Clears this instance.
        /// </summary>
        public virtual void Clear()
        {
            // lastTime is not reset here; the finishing click nulls it itself.
            this.mark.Points.Clear();
            this.currentPoint = null;
            this.points = null;
        }
        #endregion
        #region magic-done
        /// <summary>
        /// Handles the mouse left button down.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        protected virtual void HandleMouseLeftButtonDown(Object sender, MouseButtonEventArgs e)
        {
            // A tick is 100 ns, so 2,000,000 ticks is 0.2 s. A click this soon after the previous
            // one is the finishing double click, and the first click of that pair has already
            // added its vertex through the else branch.
            if (this.lastTime != null && (DateTime.Now.Ticks - this.lastTime.Value.Ticks) < 2000000)
            {
                this.lastTime = null;
                // Without points there is nothing to build, and the quick click only resets
                // lastTime.
                if (this.points != null)
                {
                    ShapeNode node = this.shapeNodeFunction(points);
                    this.network.AddElementByInteraction(node);
                    this.Clear();
                    // Marking the routed event handled keeps the finishing click from reaching
                    // handlers further along its route.
                    e.Handled = true;
                }
            }
            else
            {
                // The time is recorded before the duplicate check, so even an ignored repeat click
                // can start a double click.
                this.lastTime = DateTime.Now;
                Point point = this.network.GetLogicalPoint(e);
                if (this.points == null)
                {
                    this.points = new List<Point>();
                }
                // A click exactly on the previous vertex adds no zero-length edge.
                if (points.Count > 0)
                {
                    Point p = this.points[points.Count - 1];
                    if (p.X == point.X && p.Y == point.Y)
                    {
                        return;
                    }
                }
                this.points.Add(point);
                // The vertex is appended after the rubber-band end. UpdateMark then replaces that
                // last entry with currentPoint, so the former rubber-band end stays as the vertex:
                // [a, m] plus click b gives [a, m, b], then [a, m, m].
                this.mark.Points.Add(point);
                this.UpdateMark();
            }
        }
        #endregion
        #region magic-done
        /// <summary>
        /// Handles the mouse move.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseEventArgs"/> instance containing the event data.</param>
        protected virtual void HandleMouseMove(Object sender, MouseEventArgs e)
        {
            // Moves before the first vertex do nothing, so no rubber band shows until drawing
            // starts.
            if (this.points != null)
            {
                this.currentPoint = this.network.GetLogicalPoint(e);
                this.UpdateMark();
            }
        } 
        #endregion
        #region magic-done
        protected virtual void UpdateMark()
        {
            if (this.mark == null)
            {
                return;
            }
            // Needs a vertex and a pointer position. The first rubber-band point is appended to
            // the lone vertex, and later ones replace the last point: [a] becomes [a, m1], then
            // [a, m2].
            if (this.points != null && this.points.Count > 0 && this.currentPoint != null)
            {
                if (this.mark.Points.Count > 1)
                {
                    this.mark.Points.RemoveAt(this.mark.Points.Count - 1);
                }
                this.mark.Points.Add(this.currentPoint.Value);
            }
        } 
        #endregion


        protected readonly Func<IList<Point>, ShapeNode> shapeNodeFunction;
        protected Point? currentPoint;
        protected IList<Point> points;
        protected Polyline mark;
        /// <summary>
        /// Time of the last click that added or tried to add a vertex; null right after a finishing
        /// click.
        /// </summary>
        private DateTime? lastTime;
    } 
}
