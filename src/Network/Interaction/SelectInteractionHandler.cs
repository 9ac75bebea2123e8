/*
 * Draws a rubber-band rectangle to select several elements and handles clicks that select single
 * elements. A left press on an element changes the selection at once. A press on empty space calls
 * Start, which records startPoint, captures the mouse and subscribes to mouse moves. Moves draw
 * and resize the rectangle. End runs on release, when a move or edit begins, or from
 * UninstallListeners; it toggles the elements the rectangle found into the selection and removes
 * the rectangle. startPoint, endPoint and mark together hold the state of one drag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ZalmeNia.Network.Interaction
{
    /// <summary>
    /// This interaction handler is used for selecting multi elements.
    /// </summary>
    public class SelectInteractionHandler : BasicInteractionHandler
    {
        public SelectInteractionHandler(Network network)
            : base(network)
        {
        }

        public override void InstallListeners()
        {
            network.NetworkCanvas.MouseLeftButtonDown += HandleMouseLeftButtonDown;
            network.NetworkCanvas.MouseLeftButtonUp += HandleMouseLeftButtonUp;
        }

        public override void UninstallListeners()
        {
            network.NetworkCanvas.MouseLeftButtonDown -= HandleMouseLeftButtonDown;
            network.NetworkCanvas.MouseLeftButtonUp -= HandleMouseLeftButtonUp;
            this.End(null);
        }

        void HandleMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (network.IsMovingElement || network.IsEditingElement)
            {
                return;
            }

            IElement element = network.GetElement(e);
            if (element == null)
            {
                // A press on empty space clears the selection unless eval_a4.eval_c() returns
                // true, in which case the existing selection is kept and the band toggles against
                // it.
                if (!ZalmeNia.Core.eval_a4.eval_c())
                {
                    network.SelectionModel.ClearSelection();
                }
                Start(e);
            }
            else
            {
                // IsSelectingElement is raised only while the selection changes, then lowered
                // again.
                network.IsSelectingElement = true;
                // When eval_a4.eval_c() returns true, the clicked element's membership is toggled.
                // Otherwise it becomes the sole selection unless it is already selected, so
                // pressing on one member of a multi-selection keeps the whole group.
                if (ZalmeNia.Core.eval_a4.eval_c())
                {
                    if (network.SelectionModel.Contains(element))
                    {
                        network.SelectionModel.RemoveSelection(element);
                    }
                    else
                    {
                        network.SelectionModel.AppendSelection(element);
                    }
                }
                else
                {
                    if (!network.SelectionModel.Contains(element))
                    {
                        network.SelectionModel.SetSelection(element);
                    }
                }
                network.IsSelectingElement = false;
            }
        }

        #region select
        void HandleMouseMove(Object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Any start of moving or editing cancels the band through End, which still applies the
            // rectangle drawn so far.
            if (network.IsMovingElement || network.IsEditingElement)
            {
                this.End(e);
                return;
            }
            
            // The rectangle is created on the first move rather than on the press, so a plain
            // click on empty space draws nothing and dispatches no select events.
            if (mark == null)
            {
                this.mark = new System.Windows.Shapes.Rectangle();
                mark.StrokeThickness = network.SelectOutlineWidth;
                mark.Stroke = ZalmeNia.Core.eval_a4.eval_c(network.SelectOutlineColor);
                network.NetworkCanvas.Children.Add(mark);
                network.IsSelectingElement = true;
                this.DispatchEvent("selectStart", e);
            }
            else
            {
                this.DispatchEvent("selectBetween", e);
            }
            this.endPoint = e.GetPosition(network.NetworkCanvas);
            // A Rect built from two points is normalized, so dragging in any direction yields a
            // positive size.
            Utils.SetValueToControlRect(mark, new Rect(startPoint.Value, endPoint.Value));

            // The fill is shown only in intersect mode, so in auto mode it appears and disappears
            // as the drag direction changes.
            if (this.IsIntersectMode())
            {
                mark.Fill = ZalmeNia.Core.eval_a4.eval_c(network.SelectFillColor);
            }
            else
            {
                mark.Fill = null;
            }
        }

        void Start(System.Windows.Input.MouseEventArgs mouseEventArgs)
        {
            this.End(mouseEventArgs);
            this.startPoint = mouseEventArgs.GetPosition(this.network.NetworkCanvas);
            this.network.NetworkCanvas.MouseMove += HandleMouseMove;
            this.network.NetworkCanvas.CaptureMouse();
        }

        System.Windows.Shapes.Rectangle mark = null;

        void HandleMouseLeftButtonUp(Object sender, System.Windows.Input.MouseEventArgs e)
        {
            End(e);
        }

        /// <summary>
        /// Runs whenever a drag ends; with no startPoint it only releases capture.
        /// </summary>
        void End(System.Windows.Input.MouseEventArgs mouseEventArgs)
        {
            if (this.startPoint != null)
            {
                if (this.mark != null)
                {
                    // A band with zero width or zero height selects nothing and dispatches no
                    // selectEnd, but the rectangle is still removed.
                    if (this.startPoint.Value.X != this.endPoint.Value.X
                        && this.startPoint.Value.Y != this.endPoint.Value.Y)
                    {
                        Rect rect = new Rect(startPoint.Value, endPoint.Value);
                        // The copy is divided by Zoom to get model units: at Zoom 2, a band at
                        // (100,40) sized 60x20 becomes (50,20) sized 30x10. GetElements receives
                        // both the screen rect and this scaled one.
                        rect.X /= network.Zoom;
                        rect.Y /= network.Zoom;
                        rect.Width /= network.Zoom;
                        rect.Height /= network.Zoom;
                        IList<IElement> elements = this.network.GetElements(new Rect(this.startPoint.Value, this.endPoint.Value), this.IsIntersectMode(), rect);
                        if (elements.Count > 0)
                        {
                            // Each element in the band flips its membership: with {A,B} selected
                            // and a band over {B,C}, the new selection is {A,C}.
                            IList<IElement> ss = this.network.SelectionModel.ToSelection();

                            for (int i = 0; i < elements.Count; i++)
                            {
                                IElement element = elements[i];
                                if (network.SelectionModel.Contains(element))
                                {
                                    ss.Remove(element);
                                }
                                else
                                {
                                    ss.Add(element);
                                }
                            }
                            this.network.SelectionModel.SetSelection(ss);
                        }

                        this.DispatchEvent("selectEnd", mouseEventArgs);
                    }
                    this.network.NetworkCanvas.Children.Remove(this.mark);
                    this.mark = null;
                    this.network.IsSelectingElement = false;
                }
                this.network.NetworkCanvas.MouseMove -= HandleMouseMove;
                this.startPoint = null;
                this.endPoint = null;
            }
            // Capture is released even when no drag was recorded.
            this.network.NetworkCanvas.ReleaseMouseCapture();
        }
        #endregion select

        #region IsIntersectMode
        Boolean IsIntersectMode()
        {
            // Fixed modes are checked first; any other SelectMode value means auto mode, which
            // needs both startPoint and endPoint to be set. In auto mode, dragging from (100,100)
            // to (40,60) intersects, while dragging to (40,150) contains, because both X and Y
            // must decrease.
            if (network.SelectMode == "intersect")
            {
                return true;
            }
            if (network.SelectMode == "contain")
            {
                return false;
            }
            //Auto mode, case from right to left
            return this.startPoint.Value.X > this.endPoint.Value.X && this.startPoint.Value.Y > this.endPoint.Value.Y;

        }
        #endregion IsIntersectMode

        Point? startPoint = null;
        Point? endPoint = null;
    }
}
