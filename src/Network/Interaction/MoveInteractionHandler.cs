/*
 * Lets the user drag the selected movable elements on the network canvas, in one of two modes
 * fixed by LazyMode. A left press on a movable element calls Start, which captures the mouse and
 * subscribes to mouse moves, to capture loss and, in lazy mode, to key events. End undoes all of
 * that and finishes the move; it is the single exit used by button release, capture loss, aborted
 * moves and UninstallListeners. In live mode each mouse move shifts the elements at once, while in
 * lazy mode only an outline follows the mouse and the elements move once, in End. Holding P during
 * a lazy drag picks a new parent for the moved elements.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ZalmeNia.Network.UI;

namespace ZalmeNia.Network.Interaction
{
    public class MoveInteractionHandler : BasicInteractionHandler
    {
        /// <summary>
        /// When true, a drag moves an outline and applies the move on release; when false, elements
        /// move with every mouse move. Start and End both read it, so it should only change between
        /// drags.
        /// </summary>
        public Boolean LazyMode
        {
            get;
            set;
        }

        public MoveInteractionHandler(Network network, Boolean lazyMode)
            : base(network)
        {
            this.LazyMode = lazyMode;
        }

        /// <summary>
        /// Offset in model units, which are screen pixels divided by Zoom. In lazy mode it is the
        /// total since the press, because lastPoint stays fixed; in live mode it is only the step
        /// since the previous move.
        /// </summary>
        Double xoffset;
        Double yoffset;

        /// <summary>
        /// Lazy-mode outline with its transform and geometry; a non-null mark means a lazy drag has
        /// visibly started.
        /// </summary>
        System.Windows.Shapes.Path mark = null;
        TranslateTransform translateTransform = null;
        GeometryGroup geometryGroup = null;
        /// <summary>
        /// True while P is held during a lazy drag; parent is the candidate under the mouse and
        /// parentMark is its dashed outline.
        /// </summary>
        Boolean isChangingParent = false;
        IElement parent = null;
        System.Windows.Shapes.Rectangle parentMark = null;
        /// <summary>
        /// Non-null only while a drag is in progress; End does nothing when it is null, so repeated
        /// End calls are harmless.
        /// </summary>
        Point? lastPoint = null;

        public override void InstallListeners()
        {
            this.network.NetworkCanvas.MouseLeftButtonDown += new MouseButtonEventHandler(HandleMouseLeftButtonDown);
            network.NetworkCanvas.MouseLeftButtonUp += new MouseButtonEventHandler(HandleMouseLeftButtonUp);
        }

        public override void UninstallListeners()
        {
            network.NetworkCanvas.MouseLeftButtonDown -= HandleMouseLeftButtonDown;
            network.NetworkCanvas.MouseLeftButtonUp -= HandleMouseLeftButtonUp;
            // Ends any drag in progress so that no outline, capture or handlers are left behind;
            // events dispatched from here carry null mouse args.
            End(null);
        }

        #region Move
        void HandleMouseLeftButtonDown(Object sender, MouseButtonEventArgs e)
        {
            // Presses are ignored while selecting or editing; a press on empty space or on an
            // immovable element starts nothing.
            if (network.IsSelectingElement || network.IsEditingElement)
            {
                return;
            }

            IElement element = network.GetElement(e);
            if (element != null && network.IsMovable(element))
            {
                Start(e);
            }
        }

        void HandleMouseLeftButtonUp(Object sender, MouseButtonEventArgs e)
        {
            End(e);
        }


        void HandleMouseMove(Object sender, MouseEventArgs e)
        {
            // Aborts the drag as soon as selection or editing begins or nothing movable is
            // selected, finishing it through End as a release would.
            if (network.IsSelectingElement || network.IsEditingElement || !network.HasMovableSelectedElements())
            {
                this.End(e);
                return;
            }
            
            Point point = e.GetPosition(network.NetworkCanvas);
            // lastPoint is set in Start before this handler is subscribed. Dividing by Zoom
            // converts pixels to model units: at Zoom 2, a 10-pixel move gives an offset of 5.
            xoffset = (point.X - lastPoint.Value.X) / network.Zoom;
            yoffset = (point.Y - lastPoint.Value.Y) / network.Zoom;


            if (network.LimitElementInPositiveLocation)
            {
                // Clamps the offset so the bounding rect of the movable selection never crosses
                // the left or top edge: with rect.Left 5 and xoffset -8, xoffset becomes -5. In
                // lazy mode the rect is still the unmoved one, which matches the total offset.
                Rect rect = network.GetMovableSelectedElementsRect();
                if (rect.Left + xoffset < 0)
                {
                    xoffset = -rect.Left;
                }
                if (rect.Top + yoffset < 0)
                {
                    yoffset = -rect.Top;
                }
            }

            // Filters jitter in lazy mode: until the outline exists, moves of under 2 model units
            // on both axes are dropped, so a plain click shows no outline and moves nothing.
            if (LazyMode && mark == null && Math.Abs(xoffset) < 2 && Math.Abs(yoffset) < 2)
            {
                return;
            }
            if (LazyMode)
            {
                if (mark == null)
                {
                    // The first real move builds the outline and dispatches lazyMoveStart; later
                    // moves dispatch lazyMoveBetween.
                    this.CreatePath();
                    network.IsMovingElement = true;
                    this.DispatchEvent("lazyMoveStart", e);
                }
                else
                {
                    this.DispatchEvent("lazyMoveBetween", e);
                }

                // The transform holds the whole offset since the press, so only the outline is
                // shifted and the elements stay put.
                translateTransform.X = xoffset;
                translateTransform.Y = yoffset;

                if (isChangingParent)
                {
                    IElement currentParent = null;
                    // The new parent is the first element under the mouse that is not selected,
                    // which skips the dragged elements themselves. The dashed marker is rebuilt
                    // only when that candidate changes, including a change to null.
                    foreach (IElement element in network.GetElements(e))
                    {
                        if (!network.IsSelected(element))
                        {
                            currentParent = element;
                            break;
                        }
                    }
                    if (currentParent != this.parent)
                    {
                        parent = currentParent;
                        CreateParentPath();
                    }
                }
            }
            else
            {
                // Moves the elements by the step and advances lastPoint so the next offset is
                // incremental; IsMovingElement tells the first step, which dispatches
                // liveMoveStart, from later ones.
                network.MoveSelectedElements(xoffset, yoffset, false, null);
                this.lastPoint = point;
                if (!network.IsMovingElement)
                {
                    network.IsMovingElement = true;
                    this.DispatchEvent("liveMoveStart", e);
                }
                else
                {
                    this.DispatchEvent("liveMoveBetween", e);
                }
            }
        }

        /// <summary>
        /// Builds the lazy outline from each movable selected element's UnionRect, one rectangle
        /// per element in a Nonzero group so that overlapping rectangles fill as one area. It is
        /// added to RootCanvas, and afterwards only translateTransform changes.
        /// </summary>
        private void CreatePath()
        {
            this.mark = new System.Windows.Shapes.Path();
            translateTransform = new TranslateTransform();
            mark.RenderTransform = translateTransform;
            geometryGroup = new GeometryGroup();
            geometryGroup.FillRule = FillRule.Nonzero;
            mark.Data = geometryGroup;
            mark.StrokeThickness = network.LazyMoveOutlineWidth;
            mark.Stroke = ZalmeNia.Core.eval_a4.eval_c(network.LazyMoveOutlineColor);
            if (network.LazyMoveFill)
            {
                mark.Fill = ZalmeNia.Core.eval_a4.eval_c(network.LazyMoveFillColor);
            }
            else
            {
                mark.Fill = null;
            }

            IList<IElement> list = network.GetMovableSelectedElements();
            foreach (IElement element in list)
            {
                ElementUI elementUI = network.GetElementUI(element);
                RectangleGeometry rectangleGeometry = new RectangleGeometry();
                rectangleGeometry.Rect = elementUI.UnionRect;
                geometryGroup.Children.Add(rectangleGeometry);
            }
            network.RootCanvas.Children.Add(mark);
        }

        private void CreateParentPath()
        {
            // Removes any previous marker first so that at most one dashed rectangle is shown; a
            // null parent, or one without a UI, leaves none.
            if (this.parentMark != null)
            {
                this.network.RootCanvas.Children.Remove(parentMark);
                this.parentMark = null;
            }
            if (parent != null)
            {
                ElementUI parentUI = network.GetElementUI(parent);
                if (parentUI != null)
                {
                    parentMark = new System.Windows.Shapes.Rectangle();
                    parentMark.StrokeThickness = 1;
                    parentMark.Stroke = ZalmeNia.Core.eval_a4.eval_c(Colors.Black);
                    parentMark.StrokeDashArray = new DoubleCollection() { 5, 5 };
                    Utils.SetValueToControlRect(parentMark, parentUI.UnionRect);
                    network.RootCanvas.Children.Add(parentMark);
                }
            }
        }

        private void Start(MouseEventArgs mouseEventArgs)
        {
            // Ending first clears any drag left over, so the handlers are never subscribed twice.
            End(mouseEventArgs);
            this.lastPoint = mouseEventArgs.GetPosition(network.NetworkCanvas);
            network.NetworkCanvas.MouseMove += new MouseEventHandler(HandleMouseMove);
            network.NetworkCanvas.LostMouseCapture += new MouseEventHandler(HandleLostMouseCapture);
            // Key handlers are attached only in lazy mode, where P matters; End detaches them
            // under the same condition.
            if (LazyMode)
            {
                network.KeyDown += new KeyEventHandler(HandleKeyDown);
                network.KeyUp += new KeyEventHandler(HandleKeyUp);
            }
            // Capturing the mouse keeps moves and the release reaching the canvas even when the
            // pointer leaves it.
            network.NetworkCanvas.CaptureMouse();
        }

        void HandleLostMouseCapture(Object sender, MouseEventArgs e)
        {
            End(null);
        }

        void HandleKeyDown(Object sender, KeyEventArgs e)
        {
            if (e.Key == Key.P)
            {
                this.isChangingParent = true;
            }
        }

        void HandleKeyUp(Object sender, KeyEventArgs e)
        {
            // Releasing P cancels reparenting and removes the dashed marker, but the drag itself
            // continues.
            if (e.Key == Key.P)
            {
                this.isChangingParent = false;
                if (this.parentMark != null)
                {
                    this.network.RootCanvas.Children.Remove(parentMark);
                    this.parentMark = null;
                }
            }
        }

        void End(MouseEventArgs mouseEventArgs)
        {
            if (lastPoint != null)
            {
                if (LazyMode)
                {
                    // The elements move only here, by the total offset from the last mouse move,
                    // with LazyMoveAnimate passed through and lazyMoveEnd dispatched from the
                    // callback handed to MoveSelectedElements. If the outline never appeared,
                    // nothing is moved.
                    if (mark != null)
                    {
                        InteractionEvent interactionEvent = new InteractionEvent("lazyMoveEnd", network, null, mouseEventArgs, null, -1);
                        network.MoveSelectedElements(xoffset, yoffset, network.LazyMoveAnimate, () => { network.DispatchInteractionEvent(interactionEvent); });
                        network.RootCanvas.Children.Remove(mark);
                        this.mark = null;
                        this.translateTransform = null;
                        this.geometryGroup = null;

                        network.IsMovingElement = false;
                    }
                    if (this.parentMark != null)
                    {
                        network.RootCanvas.Children.Remove(parentMark);
                        parentMark = null;
                    }
                    // If P is still held, the top-most selected elements get the chosen parent, or
                    // the current subnetwork when no unselected element was under the mouse.
                    if (isChangingParent)
                    {
                        if (this.parent == null)
                        {
                            parent = network.CurrentSubNetwork;
                        }
                        IList<IElement> selections = network.SelectionModel.GetToppestSelectedElement();
                        foreach (IElement element in selections){
                            element.Parent = this.parent;
                        }
                    }
                    this.isChangingParent = false;
                    this.parent = null;
                }
                else if (network.IsMovingElement)
                {
                    // Dispatches liveMoveEnd only if at least one step actually moved the
                    // elements.
                    this.network.IsMovingElement = false;
                    this.DispatchEvent("liveMoveEnd", mouseEventArgs);
                }

                // lastPoint is cleared and the handlers are removed before ReleaseMouseCapture,
                // because releasing capture can raise LostMouseCapture and re-enter End, which by
                // then does nothing.
                lastPoint = null;

                network.NetworkCanvas.MouseMove -= HandleMouseMove;
                network.NetworkCanvas.LostMouseCapture -= HandleLostMouseCapture;
                if (LazyMode)
                {
                    network.KeyDown -= HandleKeyDown;
                    network.KeyUp -= HandleKeyUp;
                }
                network.NetworkCanvas.ReleaseMouseCapture();
            }
        }
        #endregion Move
    }
}
