using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using ZalmeNia.Core;
using ZalmeNia.Network.Interaction;
using ZalmeNia.Network.UI;

namespace ZalmeNia.Network
{
    /// <summary>
    /// The control that shows an ElementBox. Each element gets the ElementUI its ElementUIClass
    /// names, in the canvas of its layer; the interaction handlers set on it turn mouse and keys
    /// into selection, moving, editing and creating.
    /// <para>Visual tree: this canvas holds a ScrollViewer over the NetworkCanvas, whose RootCanvas
    /// (scaled by Zoom) holds the background canvas, one GraphCanvas per layer, the
    /// AttachmentCanvas and the TopCanvas, in that order.</para>
    /// </summary>
    public class Network : Canvas
    {
        private readonly ScrollViewer scrollViewer = new ScrollViewer();
        private readonly NetworkCanvas networkCanvas;
        private readonly GraphCanvas rootCanvas = new GraphCanvas();
        private readonly GraphCanvas backgroundCanvas = new GraphCanvas();
        private readonly GraphCanvas attachmentCanvas = new GraphCanvas();
        private readonly Canvas topCanvas = new Canvas();
        private readonly ScaleTransform zoomTransform = new ScaleTransform(1, 1);
        private readonly BackgroundUI backgroundUI;
        private readonly Dictionary<IElement, ElementUI> elementUIMap = new Dictionary<IElement, ElementUI>();
        private readonly Dictionary<ILayer, GraphCanvas> layerMap = new Dictionary<ILayer, GraphCanvas>();
        private ElementBox elementBox;
        private ISubNetwork currentSubNetwork;
        private double zoom = 1;
        private IList<InteractionHandler> interactionHandlers = new List<InteractionHandler>();

        public event EventListener<PropertyChangeEvent<Network>> PropertyChange;

        /// <summary>
        /// Raised by DispatchInteractionEvent for every event the interaction handlers report.
        /// </summary>
        public event EventListener<InteractionEvent> NetworkInteraction;

        public Network() : this(new ElementBox())
        {
        }

        public Network(ElementBox elementBox)
        {
            this.networkCanvas = new NetworkCanvas(this);
            this.backgroundUI = new BackgroundUI(this);
            this.Focusable = true;
            this.ClipToBounds = true;
            this.rootCanvas.RenderTransform = this.zoomTransform;
            this.backgroundCanvas.Children.Add(this.backgroundUI);
            this.rootCanvas.Children.Add(this.backgroundCanvas);
            this.rootCanvas.Children.Add(this.attachmentCanvas);
            this.rootCanvas.Children.Add(this.topCanvas);
            this.networkCanvas.Children.Add(this.rootCanvas);
            this.scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            this.scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            this.scrollViewer.Focusable = false;
            this.scrollViewer.Content = this.networkCanvas;
            this.Children.Add(this.scrollViewer);
            // A press anywhere gives the keyboard focus to the network, so the key handlers hear
            // Ctrl+A and Delete.
            this.networkCanvas.MouseLeftButtonDown += (sender, e) => this.Focus();

            this.EditLineColor = Utils.CreateColor(0xff000000);
            this.EditLineWidth = 1;
            this.EditPointSize = 4;
            this.SelectOutlineColor = Utils.CreateColor(0xff3f6eb4);
            this.SelectOutlineWidth = 1;
            this.SelectFillColor = Utils.CreateColor(0x333f6eb4);
            this.SelectMode = Consts.SELECT_MODE_MIX;
            this.ResizeLineColor = Utils.CreateColor(0xff000000);
            this.ResizeLineWidth = 1;
            this.LazyMoveOutlineColor = Utils.CreateColor(0xff000000);
            this.LazyMoveOutlineWidth = 1;
            this.LazyMoveFillColor = Utils.CreateColor(0x33000000);
            this.KeyboardSelectEnabled = true;
            this.KeyboardRemoveEnabled = true;
            this.DoubleClickToSubNetwork = true;
            this.DoubleClickToUpSubNetwork = true;
            this.DoubleClickToLinkBundle = true;
            this.DoubleClickToGroupExpand = true;

            this.ElementBox = elementBox;
            this.SetDefaultInteractionHandlers();
            // Without a licence whose signature verifies against the public key, the evaluation
            // banner is laid over the view.
            if (!LicenseManager.IsPermitted)
            {
                eval_a4.eval_a(this);
            }
        }

        #region parts

        public NetworkCanvas NetworkCanvas
        {
            get { return this.networkCanvas; }
        }

        /// <summary>
        /// The canvas in logical coordinates, scaled by Zoom.
        /// </summary>
        public GraphCanvas RootCanvas
        {
            get { return this.rootCanvas; }
        }

        /// <summary>
        /// Holds the attachments that show above all elements.
        /// </summary>
        public GraphCanvas AttachmentCanvas
        {
            get { return this.attachmentCanvas; }
        }

        /// <summary>
        /// The topmost canvas in logical coordinates, for marks drawn while interacting.
        /// </summary>
        public Canvas TopCanvas
        {
            get { return this.topCanvas; }
        }

        public ScrollViewer ScrollViewer
        {
            get { return this.scrollViewer; }
        }

        public BackgroundUI BackgroundUI
        {
            get { return this.backgroundUI; }
        }

        public IDictionary<IElement, ElementUI> ElementUIMap
        {
            get { return this.elementUIMap; }
        }

        public IDictionary<ILayer, GraphCanvas> LayerMap
        {
            get { return this.layerMap; }
        }

        #endregion

        #region settings

        public Color EditLineColor { get; set; }
        public double EditLineWidth { get; set; }
        public double EditPointSize { get; set; }
        public Color SelectOutlineColor { get; set; }
        public double SelectOutlineWidth { get; set; }
        public Color SelectFillColor { get; set; }
        /// <summary>
        /// "intersect", "contain", or "mix": dragging up-left intersects, down-right contains.
        /// </summary>
        public string SelectMode { get; set; }
        public Color ResizeLineColor { get; set; }
        public double ResizeLineWidth { get; set; }
        public bool ResizeAnimate { get; set; }
        public bool LazyMoveAnimate { get; set; }
        public bool LazyMoveFill { get; set; }
        public Color LazyMoveFillColor { get; set; }
        public Color LazyMoveOutlineColor { get; set; }
        public double LazyMoveOutlineWidth { get; set; }
        public bool LimitElementInPositiveLocation { get; set; }
        public bool KeyboardSelectEnabled { get; set; }
        public bool KeyboardRemoveEnabled { get; set; }
        public bool DoubleClickToSubNetwork { get; set; }
        public bool DoubleClickToEmptySubNetwork { get; set; }
        public bool DoubleClickToUpSubNetwork { get; set; }
        public bool DoubleClickToLinkBundle { get; set; }
        public bool DoubleClickToGroupExpand { get; set; }
        public bool SubNetworkAnimate { get; set; }

        /// <summary>
        /// Set by the edit handler while it is installed; element UIs show their edit attachment
        /// only then.
        /// </summary>
        public bool HasEditInteractionHandler
        {
            get { return this.hasEditInteractionHandler; }
            set
            {
                this.hasEditInteractionHandler = value;
                foreach (IElement element in this.SelectionModel.Selection)
                {
                    ElementUI ui = this.GetElementUI(element);
                    if (ui != null)
                    {
                        ui.Invalidate(true);
                    }
                }
            }
        }
        private bool hasEditInteractionHandler;

        public bool IsEditingElement { get; set; }
        public bool IsMovingElement { get; set; }
        public bool IsSelectingElement { get; set; }

        #endregion

        #region element box

        public ElementBox ElementBox
        {
            get { return this.elementBox; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("ElementBox");
                }
                ElementBox oldValue = this.elementBox;
                if (oldValue == value)
                {
                    return;
                }
                if (oldValue != null)
                {
                    oldValue.DataBoxChange -= this.HandleDataBoxChange;
                    oldValue.DataPropertyChange -= this.HandleDataPropertyChange;
                    oldValue.PropertyChange -= this.HandleElementBoxPropertyChange;
                    oldValue.IndexChange -= this.HandleIndexChange;
                    oldValue.SelectionModel.SelectionChange -= this.HandleSelectionChange;
                    oldValue.LayerBox.DataBoxChange -= this.HandleLayerBoxChange;
                    oldValue.LayerBox.DataPropertyChange -= this.HandleLayerPropertyChange;
                }
                this.elementBox = value;
                this.currentSubNetwork = null;
                value.DataBoxChange += this.HandleDataBoxChange;
                value.DataPropertyChange += this.HandleDataPropertyChange;
                value.PropertyChange += this.HandleElementBoxPropertyChange;
                value.IndexChange += this.HandleIndexChange;
                value.SelectionModel.SelectionChange += this.HandleSelectionChange;
                value.LayerBox.DataBoxChange += this.HandleLayerBoxChange;
                value.LayerBox.DataPropertyChange += this.HandleLayerPropertyChange;
                this.ResetElementUIs();
                this.DispatchPropertyChangeEvent("ElementBox", oldValue, value);
            }
        }

        public SelectionModel<IElement> SelectionModel
        {
            get { return this.elementBox.SelectionModel; }
        }

        public ISubNetwork CurrentSubNetwork
        {
            get { return this.currentSubNetwork; }
            set
            {
                ISubNetwork oldValue = this.currentSubNetwork;
                if (oldValue == value)
                {
                    return;
                }
                this.currentSubNetwork = value;
                this.SelectionModel.ClearSelection();
                this.networkCanvas.InvalidateElementVisibility();
                this.backgroundUI.Invalidate();
                this.DispatchPropertyChangeEvent("CurrentSubNetwork", oldValue, value);
            }
        }

        /// <summary>
        /// Drops every element UI and layer canvas and builds them again for the current box.
        /// </summary>
        private void ResetElementUIs()
        {
            foreach (ElementUI ui in new List<ElementUI>(this.elementUIMap.Values))
            {
                this.RemoveElementUI(ui.Element);
            }
            foreach (GraphCanvas layerCanvas in this.layerMap.Values)
            {
                this.rootCanvas.Children.Remove(layerCanvas);
            }
            this.layerMap.Clear();
            this.UpdateLayers();
            foreach (IElement element in this.elementBox.Datas)
            {
                this.AddElementUI(element);
            }
            this.backgroundUI.Invalidate();
        }

        /// <summary>
        /// Gives each layer of the layer box a GraphCanvas, placed in the root canvas in the
        /// depth-first order of the layers, between the background and the attachment canvas.
        /// </summary>
        private void UpdateLayers()
        {
            IList<ILayer> layers = new List<ILayer>();
            this.elementBox.LayerBox.ForEachByDepthFirst(delegate(ILayer layer) { layers.Add(layer); });
            foreach (ILayer layer in new List<ILayer>(this.layerMap.Keys))
            {
                if (!layers.Contains(layer))
                {
                    this.rootCanvas.Children.Remove(this.layerMap[layer]);
                    this.layerMap.Remove(layer);
                }
            }
            int index = this.rootCanvas.Children.IndexOf(this.backgroundCanvas) + 1;
            foreach (ILayer layer in layers)
            {
                GraphCanvas layerCanvas;
                if (!this.layerMap.TryGetValue(layer, out layerCanvas))
                {
                    layerCanvas = new GraphCanvas();
                    this.layerMap[layer] = layerCanvas;
                }
                else
                {
                    this.rootCanvas.Children.Remove(layerCanvas);
                }
                this.rootCanvas.Children.Insert(index++, layerCanvas);
            }
            // Elements whose layer went away move to the layer the box gives them now.
            foreach (ElementUI ui in this.elementUIMap.Values)
            {
                this.PlaceElementUI(ui);
            }
            this.networkCanvas.InvalidateElementIndex();
            this.networkCanvas.InvalidateElementVisibility();
        }

        private void PlaceElementUI(ElementUI ui)
        {
            ILayer layer = this.elementBox.LayerBox.GetLayerByElement(ui.Element);
            GraphCanvas layerCanvas;
            if (layer == null || !this.layerMap.TryGetValue(layer, out layerCanvas))
            {
                return;
            }
            if (ui.Parent == layerCanvas)
            {
                return;
            }
            Panel parent = ui.Parent as Panel;
            if (parent != null)
            {
                parent.Children.Remove(ui);
            }
            layerCanvas.Children.Add(ui);
        }

        private void AddElementUI(IElement element)
        {
            if (this.elementUIMap.ContainsKey(element) || element.ElementUIClass == null)
            {
                return;
            }
            ElementUI ui = (ElementUI)Activator.CreateInstance(element.ElementUIClass, this, element);
            this.elementUIMap[element] = ui;
            this.PlaceElementUI(ui);
            this.networkCanvas.InvalidateElementIndex();
            this.networkCanvas.InvalidateElementVisibility();
        }

        private void RemoveElementUI(IElement element)
        {
            ElementUI ui;
            if (!this.elementUIMap.TryGetValue(element, out ui))
            {
                return;
            }
            this.elementUIMap.Remove(element);
            ui.Dispose();
            Panel parent = ui.Parent as Panel;
            if (parent != null)
            {
                parent.Children.Remove(ui);
            }
            this.networkCanvas.InvalidateElementIndex();
        }

        private void HandleDataBoxChange(DataBoxChangeEvent<IElement> e)
        {
            if (e.Kind == "add")
            {
                this.AddElementUI(e.Data);
                this.InvalidateRelatedUIs(e.Data);
            }
            else if (e.Kind == "remove")
            {
                this.RemoveElementUI(e.Data);
                this.InvalidateRelatedUIs(e.Data);
            }
            else if (e.Kind == "clear")
            {
                foreach (IElement element in e.Datas)
                {
                    this.RemoveElementUI(element);
                }
            }
            this.networkCanvas.InvalidateBackground();
        }

        /// <summary>
        /// A changed element invalidates its own UI, and the UIs drawn from it: the links whose
        /// ends it is or holds, and the groups around it.
        /// </summary>
        private void HandleDataPropertyChange(PropertyChangeEvent<IElement> e)
        {
            IElement element = e.Source;
            ElementUI ui = this.GetElementUI(element);
            if (ui != null)
            {
                ui.HandlePropertyChange(e);
                if (e.PropertyName == "LayerID")
                {
                    this.PlaceElementUI(ui);
                    this.networkCanvas.InvalidateElementIndex();
                }
            }
            this.InvalidateRelatedUIs(element);
            this.networkCanvas.InvalidateElementVisibility();
        }

        private void InvalidateRelatedUIs(IElement element)
        {
            if (!(element is Node))
            {
                return;
            }
            foreach (ElementUI other in this.elementUIMap.Values)
            {
                if (other.Element == element)
                {
                    continue;
                }
                LinkUI linkUI = other as LinkUI;
                if (linkUI != null)
                {
                    Link link = linkUI.Link;
                    if (IsEndOf(link.FromAgent, element) || IsEndOf(link.ToAgent, element)
                        || IsEndOf(link.FromNode, element) || IsEndOf(link.ToNode, element))
                    {
                        other.Invalidate(false);
                    }
                }
                else if (other is GroupUI && element.IsDescendantOf(other.Element))
                {
                    other.Invalidate(false);
                }
            }
        }

        private static bool IsEndOf(Node end, IElement element)
        {
            return end != null && (end == element || end.IsDescendantOf(element) || element.IsDescendantOf(end));
        }

        private void HandleSelectionChange(SelectionChangeEvent<IElement> e)
        {
            // A "set" event carries only the new selection, so the UIs of the elements that left
            // it are redrawn as well.
            foreach (IElement element in e.Kind == "set" ? new List<IElement>(this.elementUIMap.Keys) : e.Datas)
            {
                ElementUI ui = this.GetElementUI(element);
                if (ui != null)
                {
                    ui.HandleSelectionChange(e);
                }
            }
        }

        private void HandleIndexChange(IndexChangeEvent e)
        {
            this.networkCanvas.InvalidateElementIndex();
        }

        private void HandleElementBoxPropertyChange(PropertyChangeEvent<DataBox<IElement>> e)
        {
            this.networkCanvas.InvalidateBackground();
        }

        private void HandleLayerBoxChange(DataBoxChangeEvent<ILayer> e)
        {
            this.UpdateLayers();
        }

        private void HandleLayerPropertyChange(PropertyChangeEvent<ILayer> e)
        {
            this.networkCanvas.InvalidateElementVisibility();
        }

        private void DispatchPropertyChangeEvent(string propertyName, object oldValue, object newValue)
        {
            if (this.PropertyChange != null)
            {
                this.PropertyChange(new PropertyChangeEvent<Network>(this, propertyName, oldValue, newValue));
            }
        }

        #endregion

        #region element UIs and their looks

        public ElementUI GetElementUI(IElement element)
        {
            ElementUI ui = null;
            if (element != null)
            {
                this.elementUIMap.TryGetValue(element, out ui);
            }
            return ui;
        }

        /// <summary>
        /// An element shows when its layer is visible, it belongs to the current subnetwork, no
        /// collapsed group holds it, and, for a link, both ends show and its bundle shows it.
        /// </summary>
        public virtual bool IsVisible(IElement element)
        {
            if (element == null)
            {
                return false;
            }
            ILayer layer = this.elementBox.LayerBox.GetLayerByElement(element);
            if (layer != null && !layer.IsVisible)
            {
                return false;
            }
            if (NodeHelper.GetSubNetwork(element) != this.currentSubNetwork)
            {
                return false;
            }
            for (IData parent = element.Parent; parent != null; parent = parent.Parent)
            {
                if (parent is Group && !((Group)parent).IsExpanded)
                {
                    return false;
                }
            }
            Link link = element as Link;
            if (link != null)
            {
                if (link.FromAgent == null || link.ToAgent == null)
                {
                    return false;
                }
                if (link.BundleLinks != null && !link.GetStyle<bool>("link.bundle.expanded") && !link.IsBundleAgent())
                {
                    return false;
                }
            }
            return true;
        }

        public virtual bool IsMovable(IElement element)
        {
            ILayer layer = this.elementBox.LayerBox.GetLayerByElement(element);
            return layer == null || layer.IsMovable;
        }

        public virtual bool IsEditable(IElement element)
        {
            ILayer layer = this.elementBox.LayerBox.GetLayerByElement(element);
            return layer == null || layer.IsEditable;
        }

        public bool IsSelected(IElement element)
        {
            return this.SelectionModel.Contains(element);
        }

        public virtual string GetLabel(IElement element)
        {
            return element.Name;
        }

        public virtual string GetToolTip(IElement element)
        {
            return element.ToolTip;
        }

        /// <summary>
        /// The count of new alarms of the highest severity that has new alarms, with the first
        /// letter of that severity, such as "2C"; null without new alarms.
        /// </summary>
        public virtual string GetAlarmLabel(IElement element)
        {
            AlarmSeverity highest = null;
            foreach (AlarmSeverity severity in AlarmSeverity.Severities)
            {
                if (element.AlarmState.GetNewAlarmCount(severity) > 0 && AlarmSeverity.Compare(severity, highest) > 0)
                {
                    highest = severity;
                }
            }
            if (highest == null)
            {
                return null;
            }
            return element.AlarmState.GetNewAlarmCount(highest) + highest.Name.Substring(0, 1);
        }

        /// <summary>
        /// The colour of the element's own highest alarm, which dyes its body.
        /// </summary>
        public virtual Color? GetInnerColor(IElement element)
        {
            return GetAlarmColor(element.AlarmState.HighestNativeAlarmSeverity);
        }

        /// <summary>
        /// The colour of the highest alarm propagated from the element's children, which draws
        /// its outer glow or border.
        /// </summary>
        public virtual Color? GetOuterColor(IElement element)
        {
            return GetAlarmColor(element.AlarmState.PropagateSeverity);
        }

        public virtual Color GetSelectColor(IElement element)
        {
            return element.GetStyle<Color>("select.color");
        }

        /// <summary>
        /// A collapsed bundle shows the number of its links on the link that stands for it.
        /// </summary>
        public virtual string GetLinkHandlerLabel(Link link)
        {
            if (link == null || link.BundleLinks == null || !link.IsBundleAgent() || link.GetStyle<bool>("link.bundle.expanded"))
            {
                return null;
            }
            return "(" + link.BundleLinks.Links.Count + ")";
        }

        /// <summary>
        /// Returns null for no severity or a cleared one.
        /// </summary>
        public static Color? GetAlarmColor(AlarmSeverity severity)
        {
            if (severity == null || AlarmSeverity.IsClearedAlarmSeverity(severity))
            {
                return null;
            }
            if (severity == AlarmSeverity.CRITICAL)
            {
                return Utils.CreateColor(0xffff0000);
            }
            if (severity == AlarmSeverity.MAJOR)
            {
                return Utils.CreateColor(0xffffa500);
            }
            if (severity == AlarmSeverity.MINOR)
            {
                return Utils.CreateColor(0xffffff00);
            }
            if (severity == AlarmSeverity.WARNING)
            {
                return Utils.CreateColor(0xff00ffff);
            }
            return Utils.CreateColor(0xffc800ff);
        }

        /// <summary>
        /// Top-left point for an item of the given size at the named position of the element UI,
        /// moved by the offsets. "hotspot" centres the item on the UI's hot spot; "from" and "to"
        /// walk the offsets along a link or a shape node from that end.
        /// </summary>
        public Point GetPosition(string position, ElementUI ui, Size size, double xoffset, double yoffset)
        {
            Point point;
            if (position == Consts.POSITION_FROM || position == Consts.POSITION_TO)
            {
                bool from = position == Consts.POSITION_FROM;
                if (ui is ShapeNodeUI && ((ShapeNodeUI)ui).ShapeNode.Points.Count > 1)
                {
                    ShapeNodeUI shapeNodeUI = (ShapeNodeUI)ui;
                    point = from ? shapeNodeUI.GetFromPosition(xoffset, yoffset) : shapeNodeUI.GetToPosition(xoffset, yoffset);
                    return new Point(point.X - size.Width / 2, point.Y - size.Height / 2);
                }
                if (ui is LinkUI && ((LinkUI)ui).LinkPoints != null)
                {
                    LinkUI linkUI = (LinkUI)ui;
                    point = from ? linkUI.GetFromPosition(xoffset, yoffset) : linkUI.GetToPosition(xoffset, yoffset);
                    return new Point(point.X - size.Width / 2, point.Y - size.Height / 2);
                }
                position = Consts.POSITION_CENTER;
            }
            if (position == Consts.POSITION_HOTSPOT)
            {
                point = new Point(ui.HotSpot.X - size.Width / 2, ui.HotSpot.Y - size.Height / 2);
            }
            else
            {
                point = GeometryUtil.GetPosition(position, ui.BodyRect, size);
            }
            point.X += xoffset;
            point.Y += yoffset;
            return point;
        }

        /// <summary>
        /// As above for the element's UI; an element without one is placed by its own bounds.
        /// </summary>
        public Point GetPosition(string position, IElement element, Size size, double xoffset, double yoffset)
        {
            ElementUI ui = this.GetElementUI(element);
            if (ui != null)
            {
                return this.GetPosition(position, ui, size, xoffset, yoffset);
            }
            Node node = element as Node;
            Rect rect = node == null ? new Rect() : node.Rect;
            if (position == Consts.POSITION_FROM || position == Consts.POSITION_TO || position == Consts.POSITION_HOTSPOT)
            {
                position = Consts.POSITION_CENTER;
            }
            Point point = GeometryUtil.GetPosition(position, rect, size);
            point.X += xoffset;
            point.Y += yoffset;
            return point;
        }

        /// <summary>
        /// Fills the network canvas from the box's (or current subnetwork's) background styles.
        /// </summary>
        public void UpdateBackgroundBrush()
        {
            IStyle style = this.currentSubNetwork == null ? (IStyle)this.elementBox : this.currentSubNetwork;
            if (style.GetStyle<bool>("background.fill"))
            {
                this.networkCanvas.Background = eval_a4.eval_a(style.GetStyle<string>("background.gradient"),
                    style.GetStyle<Color>("background.fill.color"), style.GetStyle<Color>("background.gradient.color"));
            }
            else
            {
                this.networkCanvas.Background = Utils.CreateSolidColorBrush(0xffffffff);
            }
        }

        #endregion

        #region hit testing and coordinates

        /// <summary>
        /// The mouse position in logical (unzoomed, unscrolled) coordinates.
        /// </summary>
        public Point GetLogicalPoint(MouseEventArgs e)
        {
            return e.GetPosition(this.rootCanvas);
        }

        /// <summary>
        /// The topmost element under the mouse, or null.
        /// </summary>
        public IElement GetElement(MouseEventArgs e)
        {
            IList<IElement> elements = this.GetElements(e);
            return elements.Count == 0 ? null : elements[0];
        }

        /// <summary>
        /// Every element under the mouse, topmost first.
        /// </summary>
        public IList<IElement> GetElements(MouseEventArgs e)
        {
            return eval_a4.eval_a(e.GetPosition(this.networkCanvas), this.networkCanvas, this.ToElement);
        }

        /// <summary>
        /// The elements a rubber band selects. rect is in network canvas coordinates and
        /// logicalRect the same area in logical ones: in intersect mode every element the band
        /// touches, otherwise every visible element whose body lies inside it.
        /// </summary>
        public IList<IElement> GetElements(Rect rect, bool intersect, Rect logicalRect)
        {
            if (intersect)
            {
                return eval_a4.eval_a(rect, this.networkCanvas, this.ToElement);
            }
            IList<IElement> elements = new List<IElement>();
            foreach (ElementUI ui in this.elementUIMap.Values)
            {
                if (ui.Visibility == Visibility.Visible && logicalRect.Contains(ui.BodyRect))
                {
                    elements.Add(ui.Element);
                }
            }
            return elements;
        }

        /// <summary>
        /// Walks up from a hit visual to the element UI or attachment that holds it.
        /// </summary>
        private IElement ToElement(DependencyObject hit)
        {
            for (DependencyObject current = hit; current != null && current != this.networkCanvas; current = VisualTreeHelper.GetParent(current))
            {
                if (current is ElementUI)
                {
                    return ((ElementUI)current).Element;
                }
                if (current is Attachment)
                {
                    return ((Attachment)current).Element;
                }
            }
            return null;
        }

        #endregion

        #region zoom and scroll

        public double Zoom
        {
            get { return this.zoom; }
            set
            {
                double oldValue = this.zoom;
                if (value <= 0 || oldValue == value)
                {
                    return;
                }
                this.zoom = value;
                this.zoomTransform.ScaleX = value;
                this.zoomTransform.ScaleY = value;
                this.networkCanvas.InvalidateMeasure();
                this.DispatchPropertyChangeEvent("Zoom", oldValue, value);
            }
        }

        /// <summary>
        /// Changes the zoom at once or through a ZoomAnimation.
        /// </summary>
        public void SetZoom(double zoom, bool animate, Action finishFunction)
        {
            if (animate)
            {
                new ZoomAnimation(this, zoom).Start(finishFunction);
                return;
            }
            this.Zoom = zoom;
            if (finishFunction != null)
            {
                finishFunction();
            }
        }

        /// <summary>
        /// Zooms so that every visible element fits the view, then scrolls them into it.
        /// </summary>
        public void ZoomOverview(bool animate)
        {
            Rect rect = ElementBounds.GetUnionRect(this, this.elementBox.Datas);
            if (rect.IsEmpty || rect.Width <= 0 || rect.Height <= 0 || this.scrollViewer.ViewportWidth <= 0 || this.scrollViewer.ViewportHeight <= 0)
            {
                return;
            }
            double zoom = Math.Min(this.scrollViewer.ViewportWidth / rect.Width, this.scrollViewer.ViewportHeight / rect.Height);
            this.SetZoom(zoom, animate, delegate
            {
                // The scroll extent follows the new zoom only after a layout pass.
                this.CallLater(delegate { this.ScrollTo(rect.X * zoom, rect.Y * zoom, animate); });
            });
        }

        /// <summary>
        /// Scrolls the view by the given distance in view pixels.
        /// </summary>
        public void PanNetwork(double dx, double dy)
        {
            this.scrollViewer.ScrollToHorizontalOffset(this.scrollViewer.HorizontalOffset + dx);
            this.scrollViewer.ScrollToVerticalOffset(this.scrollViewer.VerticalOffset + dy);
        }

        private void ScrollTo(double horizontalOffset, double verticalOffset, bool animate)
        {
            if (animate)
            {
                new ScrollOffsetAnimation(this.scrollViewer, horizontalOffset, verticalOffset).Start();
                return;
            }
            this.scrollViewer.ScrollToHorizontalOffset(horizontalOffset);
            this.scrollViewer.ScrollToVerticalOffset(verticalOffset);
        }

        /// <summary>
        /// Runs the action once the dispatcher has finished the pending layout.
        /// </summary>
        public void CallLater(Action action)
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.Background, action);
        }

        /// <summary>
        /// Runs the action after two rounds of pending work, so a layout started by the first
        /// round (nodes that moved, UIs that changed size) is done as well.
        /// </summary>
        public void CallLater2(Action action)
        {
            this.CallLater(delegate { this.CallLater(action); });
        }

        #endregion

        #region selection, moving and subnetworks

        public IList<IElement> SelectAll()
        {
            IList<IElement> elements = new List<IElement>();
            foreach (IElement element in this.elementBox.Datas)
            {
                if (this.IsVisible(element))
                {
                    elements.Add(element);
                }
            }
            this.SelectionModel.SetSelection(elements);
            return this.SelectionModel.Selection;
        }

        /// <summary>
        /// Removes the selected elements from the box and returns them.
        /// </summary>
        public IList<IElement> RemoveSelection()
        {
            IList<IElement> elements = this.SelectionModel.ToSelection();
            foreach (IElement element in elements)
            {
                if (this.elementBox.Contains(element))
                {
                    this.elementBox.Remove(element);
                }
            }
            return elements;
        }

        public IList<IElement> GetMovableSelectedElements()
        {
            IList<IElement> elements = new List<IElement>();
            foreach (IElement element in this.SelectionModel.Selection)
            {
                if (this.IsVisible(element) && this.IsMovable(element))
                {
                    elements.Add(element);
                }
            }
            return elements;
        }

        public bool HasMovableSelectedElements()
        {
            return this.GetMovableSelectedElements().Count > 0;
        }

        public Rect GetMovableSelectedElementsRect()
        {
            return ElementBounds.GetUnionRect(this, this.GetMovableSelectedElements());
        }

        public void MoveSelectedElements(double xoffset, double yoffset, bool animate, Action finishFunction)
        {
            Utils.MoveElements(this.GetMovableSelectedElements(), xoffset, yoffset, animate, finishFunction);
        }

        /// <summary>
        /// Adds an element made by a create handler to the box, into the current subnetwork, and
        /// selects it.
        /// </summary>
        public void AddElementByInteraction(IElement element)
        {
            if (this.currentSubNetwork != null && element.Parent == null)
            {
                element.Parent = this.currentSubNetwork;
            }
            this.elementBox.Add(element);
            this.SelectionModel.SetSelection(element);
            this.DispatchInteractionEvent(new InteractionEvent(InteractionEvent.CREATE_ELEMENT, this, element, null, null, -1));
        }

        public void SetCurrentSubNetwork(ISubNetwork subNetwork, bool animate, Action finishFunction)
        {
            this.CurrentSubNetwork = subNetwork;
            if (animate)
            {
                this.CallLater2(delegate { this.ZoomOverview(true); });
            }
            if (finishFunction != null)
            {
                finishFunction();
            }
        }

        /// <summary>
        /// Goes to the subnetwork that holds the current one; does nothing at the top.
        /// </summary>
        public void UpSubNetwork(bool animate, Action finishFunction)
        {
            if (this.currentSubNetwork == null)
            {
                return;
            }
            this.SetCurrentSubNetwork(NodeHelper.GetSubNetwork(this.currentSubNetwork), animate, finishFunction);
        }

        #endregion

        #region interaction handlers

        /// <summary>
        /// Installing a list uninstalls the handlers set before.
        /// </summary>
        public IList<InteractionHandler> InteractionHandlers
        {
            get { return this.interactionHandlers; }
            set
            {
                foreach (InteractionHandler handler in this.interactionHandlers)
                {
                    handler.UninstallListeners();
                }
                this.interactionHandlers = value ?? new List<InteractionHandler>();
                foreach (InteractionHandler handler in this.interactionHandlers)
                {
                    handler.InstallListeners();
                }
            }
        }

        public void DispatchInteractionEvent(InteractionEvent interactionEvent)
        {
            if (this.NetworkInteraction != null)
            {
                this.NetworkInteraction(interactionEvent);
            }
        }

        /// <summary>
        /// Clicks, keys, rubber-band selection and moving.
        /// </summary>
        public void SetDefaultInteractionHandlers()
        {
            this.InteractionHandlers = new List<InteractionHandler> { new DefaultInteractionHandler(this), new SelectInteractionHandler(this), new MoveInteractionHandler(this, false) };
        }

        #endregion

        #region layout of this canvas

        /// <summary>
        /// The scroll viewer fills the control; the other children (the evaluation banner) sit at
        /// their Canvas.Left and Canvas.Top.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            base.MeasureOverride(constraint);
            Size size = new Size(double.IsInfinity(constraint.Width) ? 0 : constraint.Width, double.IsInfinity(constraint.Height) ? 0 : constraint.Height);
            this.scrollViewer.Measure(size);
            return size;
        }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            base.ArrangeOverride(arrangeSize);
            this.scrollViewer.Arrange(new Rect(arrangeSize));
            return arrangeSize;
        }

        #endregion
    }
}
