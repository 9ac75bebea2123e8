/*
 * Lets the user create a link with two clicks on the network canvas. The first click fixes the
 * source node; the second creates a link to the node under the pointer and then resets. Mouse
 * moves keep currentNode at the node under the pointer. Once a source exists, they also track the
 * logical pointer position in currentPoint. UpdateMark and UpdateLine turn that state into
 * temporary marks on RootCanvas: a box around the source, a box around the hovered node, and a
 * line from the source center to the pointer. Clear removes all marks and resets the state after
 * each second click, during element moves or edits, and on uninstall.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Shapes;
using ZalmeNia.Network;
using ZalmeNia.Network.UI;

namespace ZalmeNia.Network.Interaction
{
    /// <summary>
    /// Used to create a link by interactions.
    /// </summary>
    public class CreateLinkInteractionHandler : BasicInteractionHandler
    {
        #region magic-done
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateLinkInteractionHandler"/> class.
        /// </summary>
        /// <param name="network">The network.</param>
        public CreateLinkInteractionHandler(Network network)
            : this(network, typeof(Link))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateLinkInteractionHandler"/> class.
        /// </summary>
        /// <param name="network">The network.</param>
        /// <param name="type">The type.</param>
        public CreateLinkInteractionHandler(Network network, Type type)
            : base(network)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }
            // The type is only checked for null here and is instantiated on the second click. A
            // type that is not a Link, or that has no public parameterless constructor, fails at
            // that point in Activator.CreateInstance or the cast.
            this.linkFunction = delegate(Node fromNode, Node toNode)
            {
                Link link = (Link)Activator.CreateInstance(type);
                link.FromNode = fromNode;
                link.ToNode = toNode;
                return link;
            };
        }
        #endregion
        #region magic-done
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateLinkInteractionHandler"/> class.
        /// </summary>
        /// <param name="network">The network.</param>
        /// <param name="linkFunction">The function which is used to create link instance.</param>
        public CreateLinkInteractionHandler(Network network, Func<Node, Node, Link> linkFunction)
            : base(network)
        {
            if (linkFunction == null)
            {
                throw new ArgumentNullException("linkFunction");
            }
            this.linkFunction = linkFunction;
        }
        #endregion
        #region magic-done
        public override void InstallListeners()
        {
            // Both handlers share the mutable state below, so they are hooked and unhooked as a
            // pair.
            this.network.NetworkCanvas.MouseLeftButtonDown += this.HandleMouseLeftButtonDown;
            this.network.NetworkCanvas.MouseMove += this.HandleMouseMove;
        }
        #endregion
        #region magic-done
        public override void UninstallListeners()
        {
            this.network.NetworkCanvas.MouseLeftButtonDown -= this.HandleMouseLeftButtonDown;
            this.network.NetworkCanvas.MouseMove -= this.HandleMouseMove;
            // Clear runs after unhooking so no marks stay on RootCanvas once the handler is
            // inactive.
            this.Clear();
        }
        #endregion
        #region magic-done
        /// <summary>
        /// Clears this instance.
        /// </summary>
        public virtual void Clear()
        {
            // Each mark is removed from RootCanvas and nulled. UpdateMark and UpdateLine read null
            // as not shown and build a new shape on their next call.
            if (this.fromRectangle != null)
            {
                this.network.RootCanvas.Children.Remove(this.fromRectangle);
                this.fromRectangle = null;
            }
            if (this.toRectangle != null)
            {
                this.network.RootCanvas.Children.Remove(this.toRectangle);
                this.toRectangle = null;
            }
            if (this.line != null)
            {
                this.network.RootCanvas.Children.Remove(this.line);
                this.line = null;
            }
            // Resetting fromNode returns the handler to waiting for a source.
            this.currentPoint = null;
            this.currentNode = null;
            this.fromNode = null;
            this.toNode = null;
        }
        #endregion
        #region magic-done
        /// <summary>
        /// Creates the link.
        /// </summary>
        protected virtual Link CreateLink()
        {
            return this.linkFunction(this.fromNode, this.toNode);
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
            // A null fromNode means this click picks the source; otherwise it picks the target.
            if (this.fromNode == null)
            {
                // If no node is under the pointer, currentNode is null and the handler keeps
                // waiting for a source. Nulling currentNode and currentPoint makes UpdateMark drop
                // the hover box and line and draw only the source box.
                this.fromNode = this.currentNode;
                this.currentNode = null;
                this.currentPoint = null;
                this.UpdateMark();
            }
            else
            {
                this.toNode = this.currentNode;
                // A second click on empty space creates nothing but still reaches Clear, so it
                // cancels the pending link.
                if (this.toNode != null)
                {
                    Link link = this.CreateLink();
                    // A link function may return null, which simply skips adding the link.
                    if (link != null)
                    {
                        this.network.AddElementByInteraction(link);
                    }
                }
                this.Clear();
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
            // While an element is being moved or edited, each move drops any pending link.
            if (!(this.network.IsMovingElement || this.network.IsEditingElement))
            {
                if (this.fromNode == null)
                {
                    Node node = this.GetFromNode(e);
                    // Before a source is picked, marks are redrawn only when the hovered node
                    // changes, not on every move.
                    if (this.currentNode != node)
                    {
                        this.currentNode = node;
                        this.UpdateMark();
                    }
                }
                else
                {
                    // After the source is chosen, every move updates the target, its box and the
                    // line.
                    this.currentNode = this.GetToNode(e);
                    // currentPoint is set only in this branch, so UpdateLine can rely on fromNode
                    // being set whenever currentPoint has a value.
                    this.currentPoint = this.network.GetLogicalPoint(e);
                    this.UpdateMark();
                }
            }
            else
            {
                this.Clear();
            }
        }
        #endregion
        #region magic-done
        /// <summary>
        /// Gets from node.
        /// </summary>
        protected virtual Node GetFromNode(MouseEventArgs mouseEventArgs)
        {
            // Source and target lookups are separate virtual hooks so each can be narrowed on its
            // own. Both yield null when the element under the pointer is not a Node.
            return this.network.GetElement(mouseEventArgs) as Node;
        }
        #endregion
        #region magic-done
        /// <summary>
        /// Gets to node.
        /// </summary>
        protected virtual Node GetToNode(MouseEventArgs mouseEventArgs)
        {
            return this.network.GetElement(mouseEventArgs) as Node;
        }
        #endregion
        #region magic-done
        /// <summary>
        /// Updates the mark.
        /// </summary>
        protected virtual void UpdateMark()
        {
            // The source box follows the union rect at the moment it is created and is not resized
            // if the node moves later. The target box is set to the current node on every update.
            if ((this.fromNode != null) && (this.fromRectangle == null))
            {
                // The box is sized from the node UI's UnionRect, which is used without a null
                // check, so the network must have a UI for this node.
                ElementUI elementUI = this.network.GetElementUI(this.fromNode);
                this.fromRectangle = new Rectangle();
                this.fromRectangle.StrokeThickness = this.network.EditLineWidth;
                this.fromRectangle.Stroke = ZalmeNia.Core.eval_a4.eval_c(this.network.EditLineColor);
                Utils.SetValueToControlRect(this.fromRectangle, elementUI.UnionRect);
                this.network.RootCanvas.Children.Add(this.fromRectangle);
            }
            // Removes a stale source box if fromNode was reset without Clear.
            if ((this.fromNode == null) && (this.fromRectangle != null))
            {
                this.network.RootCanvas.Children.Remove(this.fromRectangle);
                this.fromRectangle = null;
            }
            if ((this.currentNode != null) && (this.toRectangle == null))
            {
                ElementUI elementUI = this.network.GetElementUI(this.currentNode);
                this.toRectangle = new Rectangle();
                this.toRectangle.StrokeThickness = this.network.EditLineWidth;
                this.toRectangle.Stroke = ZalmeNia.Core.eval_a4.eval_c(this.network.EditLineColor);
                Utils.SetValueToControlRect(this.toRectangle, elementUI.UnionRect);
                this.network.RootCanvas.Children.Add(this.toRectangle);
            }
            else if (this.currentNode != null)
            {
                Utils.SetValueToControlRect(this.toRectangle, this.network.GetElementUI(this.currentNode).UnionRect);
            }
            // Leaving all nodes removes the target box; the next hover creates a fresh one.
            if ((this.currentNode == null) && (this.toRectangle != null))
            {
                this.network.RootCanvas.Children.Remove(this.toRectangle);
                this.toRectangle = null;
            }
            this.UpdateLine();
        }
        #endregion
        #region magic-done
        /// <summary>
        /// Updates the line.
        /// </summary>
        protected virtual void UpdateLine()
        {
            // The line exists only while a pointer position is tracked, that is after the source
            // click and at least one move.
            if (this.currentPoint != null)
            {
                if (this.line == null)
                {
                    this.line = new Line();
                    this.line.StrokeThickness = this.network.EditLineWidth;
                    this.line.Stroke = ZalmeNia.Core.eval_a4.eval_c(this.network.EditLineColor);
                    this.network.RootCanvas.Children.Add(this.line);
                }
                // Both ends are rewritten on each call, so the line follows the pointer from the
                // source center.
                this.line.X1 = this.fromNode.CenterLocation.X;
                this.line.Y1 = this.fromNode.CenterLocation.Y;
                this.line.X2 = this.currentPoint.Value.X;
                this.line.Y2 = this.currentPoint.Value.Y;
            }
            else if (this.line != null)
            {
                this.network.RootCanvas.Children.Remove(this.line);
                this.line = null;
            }
        } 
        #endregion

        /// <summary>
        /// Set by a constructor and never null afterwards; CreateLink passes it fromNode and
        /// toNode.
        /// </summary>
        protected readonly Func<Node, Node, Link> linkFunction;
        /// <summary>
        /// currentNode is the node under the pointer and fromNode is the chosen source. toNode is
        /// the target captured on the second click and matters only until the following Clear.
        /// </summary>
        protected Node currentNode;
        protected Node fromNode;
        protected Node toNode;
        protected Rectangle fromRectangle;
        protected Rectangle toRectangle;
        protected Line line;
        protected Point? currentPoint;
    } 
}
