/*
 * Lets the user edit elements on a network canvas with the left mouse button: resize a node from
 * eight handles, move, add or remove the vertices of shape nodes and shape links, and drag the
 * control point of an adjustable link. While no button is down, mouse moves hit-test the element
 * under the pointer, store the target in the fields, set a matching cursor and raise
 * network.IsEditingElement. A press then starts the edit and captures the mouse, later moves
 * update it, and the release commits it, releases capture and calls Clear. Each stage is announced
 * through DispatchEvent. In LazyMode a resize is previewed with an outline and applied only on
 * release.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows;
using ZalmeNia.Network.UI;
using ZalmeNia.Network;
using ZalmeNia.Core;
using System.Windows.Shapes;
using System.Reflection;

namespace ZalmeNia.Network.Interaction
{
    public class EditInteractionHandler : BasicInteractionHandler
    {
        /// <summary>
        /// Tolerance, in logical units, for how close a press must be to a segment for
        /// GetPointIndex to put a new vertex on that segment.
        /// </summary>
        const double GAP = 6;
        /// <summary>
        /// True once a press has begun a drag; mouse moves and the release only change the element
        /// while it is set.
        /// </summary>
        bool isStart = false;
        Node node;
        ShapeNode shapeNode;
        ShapeLink shapeLink;
        LinkUI linkUI;
        private Rect? resizingRect = null;
        /// <summary>
        /// Index of the vertex being moved or removed, or -1 when no vertex is targeted.
        /// </summary>
        int pointIndex = -1;
        /// <summary>
        /// One of the eight compass names set by IsResizing, or null when the pointer is not on a
        /// resize handle.
        /// </summary>
        string resizeDirection;
        bool isCrossCursor = false;
        string cursorID;
        Cursor oldCursor;
        /// <summary>
        /// Lazy-mode outline of the pending resize on RootCanvas; Clear removes it.
        /// </summary>
        Rectangle mark;

        /// <summary>
        /// Defaults to live mode, where the node changes on every mouse move during a resize.
        /// </summary>
        public EditInteractionHandler(Network network) : this(network, false)
        {
        }

        public EditInteractionHandler(Network network, bool lazyMode)
            : base(network)
        {
            this.LazyMode = lazyMode;
        }

        /// <summary>
        /// When true, a resize only moves an outline until release, and the node gets its new
        /// bounds then.
        /// </summary>
        public bool LazyMode
        {
            get;
            set;
        }

        #region Override methods

        /// <summary>
        /// Saves the canvas cursor so the handler can restore it when a handle cursor is removed or
        /// the handler is uninstalled.
        /// </summary>
        public override void InstallListeners()
        {
            network.NetworkCanvas.MouseLeftButtonDown += HandleMouseLeftButtonDown;
            network.NetworkCanvas.MouseLeftButtonUp += HandleMouseLeftButtonUp;
            network.NetworkCanvas.MouseMove += HandleMouseMove;
            oldCursor = network.NetworkCanvas.Cursor;
            network.HasEditInteractionHandler = true;
        }

        /// <summary>
        /// Restores the saved cursor and calls Clear so no edit target or outline stays behind
        /// after the handlers are detached.
        /// </summary>
        public override void UninstallListeners()
        {
            network.NetworkCanvas.MouseLeftButtonDown -= HandleMouseLeftButtonDown;
            network.NetworkCanvas.MouseLeftButtonUp -= HandleMouseLeftButtonUp;
            network.NetworkCanvas.MouseMove -= HandleMouseMove;
            network.NetworkCanvas.Cursor = oldCursor;
            network.HasEditInteractionHandler = false;
            Clear();
        }

        /// <summary>
        /// Resets every edit target and drops the IsEditingElement flag, so the next mouse move has
        /// to find a target again before a press can edit anything.
        /// </summary>
        public virtual void Clear()
        {
            network.IsEditingElement = false;
            isStart = false;
            node = null;
            shapeNode = null;
            shapeLink = null;
            linkUI = null;
            this.resizingRect = null;
            resizeDirection = null;
            pointIndex = -1;
            RemoveCursor();
            if (this.mark != null)
            {
                network.RootCanvas.Children.Remove(this.mark);
                this.mark = null;
            }
        }

        /// <summary>
        /// Restores the saved cursor only if this handler set one. It also clears resizeDirection,
        /// so callers that set a new direction must do so after calling it.
        /// </summary>
        private void RemoveCursor()
        {
            if (this.cursorID != null)
            {
                network.NetworkCanvas.Cursor = this.oldCursor;
                this.cursorID = null;
            }
            this.resizeDirection = null;
            this.isCrossCursor = false;
        }

        /// <summary>
        /// The guard keeps repeated hover events over a vertex from resetting the cursor each time.
        /// </summary>
        private void SetCrossCursor()
        {
            if (!this.isCrossCursor)
            {
                RemoveCursor();
                SetCursor("Cross");
                this.isCrossCursor = true;
            }
        }

        /// <summary>
        /// Looks up a static property of System.Windows.Input.Cursors by name, for example "Cross"
        /// or "SizeNWSE". An unknown name falls back to the saved cursor, but cursorID is still
        /// recorded.
        /// </summary>
        private void SetCursor(string cursorID)
        {
            this.cursorID = cursorID;
            PropertyInfo info = typeof(Cursors).GetProperty(cursorID);
            if (info != null)
            {
                network.NetworkCanvas.Cursor = (Cursor)info.GetValue(null, null);
            }
            else
            {
                network.NetworkCanvas.Cursor = oldCursor;
            }
        }

        #endregion Override methods

        #region Handle mouse events

        /// <summary>
        /// A press does one of two things. In add/remove mode, when no target is armed, it inserts
        /// a vertex at the press point and starts dragging it at once. Otherwise it acts on the
        /// target armed by HandleMouseMove.
        /// </summary>
        private void HandleMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (IsAddingOrRemovingPoint() && !network.IsEditingElement)
            {
                Point logicalPoint = network.GetLogicalPoint(e);
                IElement element = network.GetElement(e);
                if (element is ShapeNode)
                {
                    shapeNode = element as ShapeNode;
                    // GetPointIndex returns the index of the end of the segment that was hit, so
                    // the new vertex is inserted between that segment's two ends.
                    pointIndex = GetPointIndex(shapeNode.Points, logicalPoint);
                    shapeNode.AddPointAt(logicalPoint, pointIndex);
                    SetCrossCursor();
                    network.IsEditingElement = true;
                    isStart = true;
                    DispatchEvent("addPoint", e, shapeNode);
                    DispatchEvent("liveMovePointStart", e, shapeNode, null, pointIndex);
                }
                if (element is ShapeLink)
                {
                    shapeLink = element as ShapeLink;
                    // The link's endpoints are not in shapeLink.Points, so FromPoint and ToPoint
                    // are added to the list to make the first and last segments hittable. The
                    // index is then shifted back by one. Example: with one bend P0, the list is
                    // [From, P0, To]. A press near From–P0 gives 1, so the vertex goes in at 0. A
                    // press near P0–To gives 2, so it goes in at 1.
                    List<Point> points = new List<Point>();
                    ShapeLinkUI ui = network.GetElementUI(shapeLink) as ShapeLinkUI;
                    points.Add(ui.FromPoint);
                    points.AddRange(shapeLink.Points);
                    points.Add(ui.ToPoint);
                    pointIndex = GetPointIndex(points, logicalPoint) - 1;
                    shapeLink.AddPointAt(logicalPoint, pointIndex);
                    SetCrossCursor();
                    network.IsEditingElement = true;
                    isStart = true;
                    DispatchEvent("addPoint", e, shapeLink);
                    DispatchEvent("liveMovePointStart", e, shapeLink, null, pointIndex);
                }
            }
            // Runs after an insertion too. Then isStart is already true and only the capture below
            // happens.
            if (!network.IsEditingElement)
            {
                return;
            }
            if (!isStart)
            {
                if (node != null && resizeDirection != null)
                {
                    isStart = true;
                    DispatchEvent(LazyMode ? "lazyResizeStart" : "liveResizeStart", e, node, this.resizeDirection);
                }
                else if (shapeNode != null && pointIndex >= 0)
                {
                    // In add/remove mode a press on an existing vertex deletes it and leaves
                    // isStart false, so the release only clears state.
                    if (IsAddingOrRemovingPoint())
                    {
                        shapeNode.RemovePointAt(pointIndex);
                        DispatchEvent("removePoint", e, shapeNode);
                    }
                    else
                    {
                        isStart = true;
                        DispatchEvent("liveMovePointStart", e, shapeNode, null, pointIndex);
                    }
                }
                else if (shapeLink != null && pointIndex >= 0)
                {
                    if (IsAddingOrRemovingPoint())
                    {
                        shapeLink.RemovePointAt(pointIndex);
                        DispatchEvent("removePoint", e, shapeLink);
                    }
                    else
                    {
                        isStart = true;
                        DispatchEvent("liveMovePointStart", e, shapeLink, null, pointIndex);
                    }
                }
                else if (linkUI != null)
                {
                    isStart = true;
                    DispatchEvent("liveMovePointStart", e, linkUI.Link);
                }
            }
            // Capturing keeps moves and the release coming to the canvas even when the pointer
            // leaves it during the drag.
            network.NetworkCanvas.CaptureMouse();
        }

        private void HandleMouseLeftButtonUp(object sender, MouseEventArgs e)
        {
            if (isStart)
            {
                // resizingRect is only set by HandleResizing, so a press and release on a handle
                // with no move in between changes nothing and sends no end event.
                if (this.resizingRect != null)
                {
                    if (LazyMode)
                    {
                        if (network.ResizeAnimate)
                        {
                            // The event is built before the call so the callback can dispatch it
                            // later. In this branch the handler does not set the node's bounds
                            // itself; the node, the final rectangle and the callback go to
                            // eval_a4.eval_a.
                            InteractionEvent interactionEvent = new InteractionEvent("lazyResizeEnd", network, node, e, resizeDirection, -1);
                            eval_a4.eval_a(this.node, this.resizingRect.Value, delegate
                            {
                                network.DispatchInteractionEvent(interactionEvent);
                            });
                        }
                        else
                        {
                            node.SetLocation(this.resizingRect.Value.X, this.resizingRect.Value.Y);
                            node.SetSize(this.resizingRect.Value.Width, this.resizingRect.Value.Height);
                            DispatchEvent("lazyResizeEnd", e, node, resizeDirection);
                        }
                    }
                    else
                    {
                        node.SetLocation(this.resizingRect.Value.X, this.resizingRect.Value.Y);
                        node.SetSize(this.resizingRect.Value.Width, this.resizingRect.Value.Height);
                        DispatchEvent("liveResizeEnd", e, node, resizeDirection);
                    }
                }
                else if (shapeNode != null && pointIndex >= 0)
                {
                    Point point = network.GetLogicalPoint(e);
                    shapeNode.SetPointAt(point, pointIndex);
                    DispatchEvent("liveMovePointEnd", e, shapeNode, null, pointIndex);
                }
                else if (shapeLink != null && pointIndex >= 0)
                {
                    Point point = network.GetLogicalPoint(e);
                    shapeLink.SetPointAt(point, pointIndex);
                    DispatchEvent("liveMovePointEnd", e, shapeLink, null, pointIndex);
                }
                else if (linkUI != null)
                {
                    linkUI.ControlPoint = network.GetLogicalPoint(e);
                    DispatchEvent("liveMovePointEnd", e, linkUI.Link);
                }
            }
            // Capture is released and state cleared on every release, whether or not an edit was
            // in progress.
            network.NetworkCanvas.ReleaseMouseCapture();
            Clear();
        }

        /// <summary>
        /// Returns the index of the end of the first segment, in list order, that lies within GAP
        /// of the point. If none does, it returns the last index. Example: for [A, B, C], a point
        /// near B–C gives 2, and a point near no segment also gives 2. Lists with fewer than two
        /// points give 0.
        /// </summary>
        private int GetPointIndex(IList<Point> points, Point point)
        {
            if (points.Count < 2)
            {
                return 0;
            }
            Point start = points[0];
            int i;
            for (i = 1; i < points.Count; i++)
            {
                Point end = points[i];
                if (GeometryUtil.IsNearLine(point.X, point.Y, start.X, start.Y, end.X, end.Y, GAP))
                {
                    break;
                }
                start = end;
            }
            if (i == points.Count)
            {
                return points.Count - 1;
            }
            return i;
        }
 
        /// <summary>
        /// Decides whether presses add and remove vertices instead of dragging them; the answer
        /// comes only from eval_a4.eval_a.
        /// </summary>
        private bool IsAddingOrRemovingPoint()
        {
            return eval_a4.eval_a();
        }

        /// <summary>
        /// Drags in progress are served first, in the order vertex, link vertex, resize, control
        /// point. Only when none is active does the move hover-test for a new target.
        /// </summary>
        private void HandleMouseMove(object sender, MouseEventArgs e)
        {
            if (isStart && shapeNode != null && pointIndex >= 0)
            {
                HandleMovingShapeNodePoint(e);
                return;
            }
            if (isStart && shapeLink != null && pointIndex >= 0)
            {
                HandleMovingShapeLinkPoint(e);
                return;
            }
            if (isStart && node != null && resizeDirection != null)
            {
                HandleResizing(e);
                return;
            }
            if (isStart && linkUI != null)
            {
                HandleMovingLinkControlPoint(e);
                return;
            }
            // Hover targets are looked for only while nothing is being rubber-band selected or
            // moved, and only when something is selected. Any move that finds no target ends in
            // Clear, which drops the previous target and cursor.
            if (!network.IsSelectingElement && !network.IsMovingElement && network.SelectionModel.Count > 0)
            {
                IElement element = network.GetElement(e);
                ElementUI ui = network.GetElementUI(element);
                if (ui != null && ui.EditAttachment != null)
                {
                    Point point = network.GetLogicalPoint(e);
                    if (element is Node)
                    {
                        node = element as Node;
                        // Vertex hits are tested before resize handles, so a vertex that lies on a
                        // handle is moved rather than resized.
                        if (IsEditingShapeNode(point) || IsResizingNode(point))
                        {
                            network.IsEditingElement = true;
                            return;
                        }
                    }
                    else if (element is ShapeLink)
                    {
                        shapeLink = element as ShapeLink;
                        // A shape node hovered just before must not take this link's point index.
                        shapeNode = null;
                        if (IsEditingShapeLink(point))
                        {
                            network.IsEditingElement = true;
                            return;
                        }
                    }
                    else if (ui is LinkUI && LinkRouterHelper.IsAdjustableLink((ui as LinkUI).Link))
                    {
                        this.linkUI = ui as LinkUI;
                        // A shape point hovered just before must not be dragged by this press.
                        pointIndex = -1;
                        Point? controlPoint = linkUI.ControlPoint;
                        // Unlike the vertex tests, a null control point means the link cannot be
                        // armed.
                        if (controlPoint != null && GeometryUtil.Distance(point, controlPoint.Value) < network.EditPointSize)
                        {
                            SetCrossCursor();
                            network.IsEditingElement = true;
                            return;
                        }
                    }

                    Clear();
                    return;
                }
                Clear();
                return;
            }
            Clear();
        }

        private void HandleMovingShapeNodePoint(MouseEventArgs e)
        {
            Point point = network.GetLogicalPoint(e);
            shapeNode.SetPointAt(point, pointIndex);
            DispatchEvent("liveMovePointBetween", e, shapeNode, null, pointIndex);
        }

        private void HandleMovingShapeLinkPoint(MouseEventArgs e)
        {
            Point point = network.GetLogicalPoint(e);
            shapeLink.SetPointAt(point, pointIndex);
            DispatchEvent("liveMovePointBetween", e, shapeLink, null, pointIndex);
        }

        private void HandleMovingLinkControlPoint(MouseEventArgs e)
        {
            linkUI.ControlPoint = network.GetLogicalPoint(e);
            DispatchEvent("liveMovePointBetween", e, linkUI.Link);
        }

        /// <summary>
        /// The dragged edges follow the pointer, and the other edges are read from the node's
        /// current bounds. Example: a node at (10,20) with size 100×50 dragged southeast to
        /// (150,90) gives a rectangle with corners (10,20) and (150,90).
        /// </summary>
        private void HandleResizing(MouseEventArgs e)
        {
            Point point = network.GetLogicalPoint(e);
            if (resizeDirection == "northwest")
            {
                resizingRect = GeometryUtil.CreateRect(point.X, point.Y, node.X + node.Width, node.Y + node.Height);
            }
            if (resizeDirection == "north")
            {
                resizingRect = GeometryUtil.CreateRect(node.X, point.Y, node.X + node.Width, node.Y + node.Height);
            }
            if (resizeDirection == "northeast")
            {
                resizingRect = GeometryUtil.CreateRect(node.X, point.Y, point.X, node.Y + node.Height);
            }
            if (resizeDirection == "west")
            {
                resizingRect = GeometryUtil.CreateRect(point.X, node.Y, node.X + node.Width, node.Y + node.Height);
            }
            if (resizeDirection == "east")
            {
                resizingRect = GeometryUtil.CreateRect(node.X, node.Y, point.X, node.Y + node.Height);
            }
            if (resizeDirection == "southwest")
            {
                resizingRect = GeometryUtil.CreateRect(point.X, node.Y, node.X + node.Width, point.Y);
            }
            if (resizeDirection == "south")
            {
                resizingRect = GeometryUtil.CreateRect(node.X, node.Y, node.X + node.Width, point.Y);
            }
            if (resizeDirection == "southeast")
            {
                resizingRect = GeometryUtil.CreateRect(node.X, node.Y, point.X, point.Y);
            }
            // In lazy mode the outline rectangle is created on the first move and reused after
            // that. It is not hit-test visible, so GetElement keeps seeing the elements under it.
            if (LazyMode)
            {
                if (mark == null)
                {
                    mark = new Rectangle();
                    mark.IsHitTestVisible = false;
                    network.RootCanvas.Children.Add(mark);
                    mark.StrokeThickness = network.ResizeLineWidth;
                    mark.Stroke = eval_a4.eval_c(network.ResizeLineColor);
                }
                Utils.SetValueToControlRect(this.mark, this.resizingRect.Value);
                DispatchEvent("lazyResizeBetween", e, node, this.resizeDirection);
            }
            else
            {
                // Live mode writes the bounds on every move, so the next move reads the
                // already-updated node.
                node.SetLocation(this.resizingRect.Value.X, this.resizingRect.Value.Y);
                node.SetSize(this.resizingRect.Value.Width, this.resizingRect.Value.Height);
                DispatchEvent("liveResizeBetween", e, node, this.resizeDirection);
            }
        }

        /// <summary>
        /// Sets shapeNode when the node is a ShapeNode, even if no vertex is hit. Then pointIndex
        /// becomes -1, and the vertex branches, which need pointIndex &gt;= 0, are skipped.
        /// </summary>
        private bool IsEditingShapeNode(Point point)
        {
            if (node is ShapeNode)
            {
                shapeNode = node as ShapeNode;
                IList<Point> points = shapeNode.Points;
                int i;
                for (i = 0; i < points.Count; i++)
                {
                    Point p = points[i];
                    if (GeometryUtil.Distance(point, p) < network.EditPointSize)
                    {
                        SetCrossCursor();
                        pointIndex = i;
                        return true;
                    }
                }
            }
            pointIndex = -1;
            return false;
        }

        /// <summary>
        /// Picks the first vertex, by list order, within EditPointSize of the point. The endpoints
        /// are not in shapeLink.Points, so they cannot be picked.
        /// </summary>
        private bool IsEditingShapeLink(Point point)
        {
            IList<Point> points = shapeLink.Points;
            int i;
            for (i = 0; i < points.Count; i++)
            {
                Point p = points[i];
                if (GeometryUtil.Distance(point, p) <= network.EditPointSize)
                {
                    SetCrossCursor();
                    pointIndex = i;
                    return true;
                }
            }
            pointIndex = -1;
            return false;
        }
        

        /// <summary>
        /// Handles are tested in the order corners and edge midpoints from northwest to southeast,
        /// and the first hit wins. On a very small node, where handles overlap, this order decides
        /// the direction.
        /// </summary>
        private bool IsResizingNode(Point point)
        {
            if (IsResizing(point, node.X, node.Y, "northwest", "SizeNWSE"))
            {
                return true;
            }
            if (IsResizing(point, node.X + node.Width / 2, node.Y, "north", "SizeNS"))
            {
                return true;
            }
            if (IsResizing(point, node.X + node.Width, node.Y, "northeast", "SizeNESW"))
            {
                return true;
            }
            if (IsResizing(point, node.X, node.Y + node.Height / 2, "west", "SizeWE"))
            {
                return true;
            }
            if (IsResizing(point, node.X + node.Width, node.Y + node.Height / 2, "east", "SizeWE"))
            {
                return true;
            }
            if (IsResizing(point, node.X, node.Y + node.Height, "southwest", "SizeNESW"))
            {
                return true;
            }
            if (IsResizing(point, node.X + node.Width / 2, node.Y + node.Height, "south", "SizeNS"))
            {
                return true;
            }
            if (IsResizing(point, node.X + node.Width, node.Y + node.Height, "southeast", "SizeNWSE"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each handle is a square of side 2 × EditPointSize centred on (x, y). With an
        /// EditPointSize of 4, a handle at (110, 20) covers x 106–114 and y 16–24. The cursor is
        /// replaced only when the direction changes. RemoveCursor clears resizeDirection, so the
        /// new direction is stored after it.
        /// </summary>
        private bool IsResizing(Point point, double x, double y, string direction, string cursor)
        {
            double enlarge = network.EditPointSize;
            Rect handleRect = new Rect(x - enlarge, y - enlarge, enlarge + enlarge, enlarge + enlarge);
            if (handleRect.Contains(point))
            {
                if (resizeDirection != direction)
                {
                    RemoveCursor();
                    SetCursor(cursor);
                    resizeDirection = direction;
                }
                return true;
            }
            return false;
        }

        #endregion
    }
}
