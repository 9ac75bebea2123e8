/*
 * Arranges a network's visible, movable nodes on a sphere that spins under the mouse and projects
 * them onto the canvas, stretched into an ellipse to fit the layout rectangle when IsElliptical is
 * set. Start installs the listeners, sizes the rectangle, reloads the sphere and runs a
 * DispatcherTimer that calls Update on each tick. Update turns the pointer's offset from the
 * center into rotation angles, or decays the previous angles by CeaseRate. UpdateNodes then
 * rotates every point, applies perspective, moves the node and reorders the element box by depth.
 * Selecting a node makes CenterNode steer the spin until IsAtCenter holds, then the layout
 * freezes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using ZalmeNia.Network.Interaction;

namespace ZalmeNia.Network {
	/// <summary>
	/// This layouter can make any network to be a cloud.
	/// </summary>
	public class CloudLayouter {
		//internal struct
		private class NodeStruct {
			/// <summary>
			/// Sphere coordinates relative to the center. Reload places each point at distance
			/// radius, UpdateNodes overwrites them with the rotated values, and UpdateLayoutRect
			/// rescales them when radius changes.
			/// </summary>
			internal double x;
			internal double y;
			internal double z;
			/// <summary>
			/// Ranges from 1 at z = -radius to 0 at z = radius, and is passed to UpdateNode.
			/// </summary>
			internal double alpha;
			/// <summary>
			/// The projection scale focus / (focus + z) from the last UpdateNodes.
			/// </summary>
			internal double perspective;
			internal Node node;
		}

		//internal properties
		private double radius = 1;
		private double centerX;
		private double centerY;
		private Rect rect;
		protected ElementBox elementBox;
		/// <summary>
		/// Logical point that drives the rotation; null means nothing steers, so Update only decays
		/// the last angles.
		/// </summary>
		private Point? localPoint = null;
		protected Network network;
		private DispatcherTimer timer = new DispatcherTimer();
		/// <summary>
		/// Cached by SineCosine for the current step's angles, which are given in degrees.
		/// </summary>
		private double sinX;
		private double cosX;
		private double sinY;
		private double cosY;
		private double sinZ;
		private double cosZ;
		/// <summary>
		/// Angles in degrees from the previous Update, reused and multiplied by CeaseRate when no
		/// pointer drives the spin.
		/// </summary>
		private double lasta;
		private double lastb;
		/// <summary>
		/// centering is set while the selected node is being steered; freeze is set once it
		/// arrives, and it stops Update.
		/// </summary>
		private bool centering = false;
		private NodeStruct centeringNode = null;
		private bool freeze = false;
		/// <summary>
		/// Canvas size at the last UpdateLayoutRect; the far-off start makes the first resize pass
		/// the 2-pixel check.
		/// </summary>
		private double lastWidth = -1000;
		private double lastHeight = -1000;
		private List<NodeStruct> nodes = new List<NodeStruct>();
		private bool listening = false;

		/// <summary>
		/// Creates a cloud layouter on the specified network.
		/// </summary>
		/// <param name="network">The network that wraps in this layouter.</param>
		public CloudLayouter(Network network) {
			if (network == null) {
				throw new ArgumentNullException("network can not be null");
			}
			this.network = network;
            // Replaces the network's handlers so that only selection handling remains.
            IList<InteractionHandler> InteractionHandlers = new List<InteractionHandler>();
            InteractionHandlers.Add(new SelectInteractionHandler(network));
            this.network.InteractionHandlers = InteractionHandlers;
			this.MoveSpeed = 2;
			this.CeaseRate = 0.9;
			this.CeaseLimit = 0.01;
			this.IsActive = false;
			this.HorizontalElliptical = 1;
			this.VerticalElliptical = 1;
			this.IsElliptical = true;
			this.IsReloadOnDataBoxChanged = true;
			this.IsUpdateLayoutRectOnResized = true;
			this.PercentPadding = 0.25;
			// 50 ms gives about 20 ticks per second.
			this.timer.Interval = new TimeSpan(0, 0, 0, 0, 50);
		}

		/// <summary>
		/// True while the pointer is over the canvas or while CenterNode is steering.
		/// </summary>
		public bool IsActive { get; set; }
		/// <summary>
		/// Degrees per tick when the pointer sits on the layout rectangle's edge; the rate scales
		/// linearly with the distance from the center.
		/// </summary>
		public double MoveSpeed { get; set; }
		/// <summary>
		/// With 0.9 and a limit of 0.01, an angle of 2 falls under the limit after 51 ticks,
		/// because 2 × 0.9^51 ≈ 0.009.
		/// </summary>
		public double CeaseRate { get; set; }
		public double CeaseLimit { get; set; }
        /// <summary>
        /// Overwritten by UpdateLayoutRect: 1 when not elliptical, otherwise that side's
        /// half-length divided by radius.
        /// </summary>
        public double HorizontalElliptical { get; set; }
		public double VerticalElliptical { get; set; }
		public bool IsElliptical { get; set; }
		public bool IsReloadOnDataBoxChanged { get; set; }
		public bool IsUpdateLayoutRectOnResized { get; set; }
		/// <summary>
		/// Fraction cut from each side, so 0.25 leaves the middle half of the width and height.
		/// </summary>
		public double PercentPadding { get; set; }

		protected void HandleDataBoxChange(DataBoxChangeEvent<IElement> dataBoxChangeEvent) {
			// A clear always reloads because every cached NodeStruct would refer to a node that is
			// gone.
			if (this.IsReloadOnDataBoxChanged || dataBoxChangeEvent.Kind == "clear") {
				this.Reload();
			} else if (dataBoxChangeEvent.Kind == "remove") {
				// A removed node leaves the list too, so AdjustIndex only moves nodes still in Datas.
				this.nodes.RemoveAll(n => n.node == dataBoxChangeEvent.Data);
			}
		}

		private void HandleSelectionChange(SelectionChangeEvent<IElement> selectionChangeEvent) {
			// A null or non-Node selection goes to CenterNode's reset branch.
			this.CenterNode(elementBox.SelectionModel.LastData as Node);
		}

		protected virtual void HandleNetworkSizeChanged(object sender, SizeChangedEventArgs e) {
			if (!this.IsUpdateLayoutRectOnResized) {
				return;
			}
			// Changes of 2 pixels or less in both dimensions are ignored.
			if (Math.Abs(this.network.NetworkCanvas.ActualWidth - this.lastWidth) <= 2 && Math.Abs(this.network.NetworkCanvas.ActualHeight - this.lastHeight) <= 2) {
				return;
			}
			this.UpdateLayoutRect();
		}

		protected virtual void HandleMouseLeave(object sender, MouseEventArgs e) {
			this.IsActive = false;
		}

		protected virtual void HandleMouseEnter(object sender, MouseEventArgs e) {
			// While centering, localPoint holds the control point, so the mouse must not overwrite
			// it.
			if (!this.centering) {
				this.UpdateLogicalPoint(e);
			}
			this.IsActive = true;
		}

		protected virtual void HandleMouseMove(object sender, MouseEventArgs e) {
			if (!this.centering) {
				this.UpdateLogicalPoint(e);
			}
			this.IsActive = true;
		}
		
		private void HandleNetworkPropertyChange(PropertyChangeEvent<Network> propertyChangeEvent) {
			if (propertyChangeEvent.PropertyName == "Zoom") {
				this.HandleNetworkZoomChange((double)(propertyChangeEvent.OldValue), (double)(propertyChangeEvent.NewValue));
			}
			if (propertyChangeEvent.PropertyName == "ElementBox") {
				this.HandleNetworkElementBoxChange(propertyChangeEvent);
			}
		}

		private void Tick(object sender, EventArgs e) {
			this.Update();
		}

		/// <summary>
		/// The network.
		/// </summary>
		public Network Network {
            get { return network; }
		}
		/// <summary>
		/// Determines whether the target node can participate layout.
		/// </summary>
		public virtual bool IsLayoutable(Node node) {
			// Reload keeps only nodes that pass this check, and CenterNode refuses nodes that fail
			// it.
			return this.network.IsVisible(node) && this.network.IsMovable(node);
		}
		private void InstallListeners() {
			// The box is cached so that UninstallListeners and HandleNetworkElementBoxChange
			// detach from the same instance they attached to.
			this.elementBox = this.network.ElementBox;
			this.elementBox.SelectionModel.SelectionChange += new EventListener<SelectionChangeEvent<IElement>>(this.HandleSelectionChange);
			this.elementBox.DataBoxChange += new EventListener<DataBoxChangeEvent<IElement>>(this.HandleDataBoxChange);
			this.network.NetworkCanvas.SizeChanged += new SizeChangedEventHandler(this.HandleNetworkSizeChanged);
			this.network.NetworkCanvas.MouseMove += new MouseEventHandler(this.HandleMouseMove);
			this.network.NetworkCanvas.MouseEnter += new MouseEventHandler(this.HandleMouseEnter);
			this.network.NetworkCanvas.MouseLeave += new MouseEventHandler(this.HandleMouseLeave);
			this.network.PropertyChange += new EventListener<PropertyChangeEvent<Network>>(this.HandleNetworkPropertyChange);
			this.timer.Tick += new EventHandler(this.Tick);
			this.listening = true;
		}

		private void UninstallListeners() {
			this.elementBox.SelectionModel.SelectionChange -= new EventListener<SelectionChangeEvent<IElement>>(this.HandleSelectionChange);
			this.elementBox.DataBoxChange -= new EventListener<DataBoxChangeEvent<IElement>>(this.HandleDataBoxChange);
			this.network.NetworkCanvas.SizeChanged -= new SizeChangedEventHandler(this.HandleNetworkSizeChanged);
			this.network.NetworkCanvas.MouseMove -= new MouseEventHandler(this.HandleMouseMove);
			this.network.NetworkCanvas.MouseEnter -= new MouseEventHandler(this.HandleMouseEnter);
			this.network.NetworkCanvas.MouseLeave -= new MouseEventHandler(this.HandleMouseLeave);
			this.network.PropertyChange -= new EventListener<PropertyChangeEvent<Network>>(this.HandleNetworkPropertyChange);
			this.timer.Tick -= new EventHandler(this.Tick);
			this.listening = false;
		}

		/// <summary>
		/// Returns the Dispatcher timer.
		/// </summary>
		public DispatcherTimer Timer {
            get { return timer; }
		}
		/// <summary>
		/// Starts the cloud layout and needs to reset the size automatically.
		/// </summary>
		public void Start() {
			this.Start(true);
		}
		/// <summary>
		/// Starts the cloud layout.
		/// </summary>
		/// <param name="needToReset">Whether needs to reset the size automatically.</param>
		public void Start(bool needToReset) {
			// Returning when already running, and installing only when not yet listening (after
			// Stop(false)), stops the listeners from being installed twice.
			if (this.timer.IsEnabled) {
				return;
			}
			if (!this.listening) {
				this.InstallListeners();
			}
			if (needToReset) {
				// Recomputes the rectangle and reloads node positions.
				this.UpdateLayoutRect(true);
			}
			this.timer.Start();
			// Draws the first frame at once instead of waiting one interval.
			this.Update();
		}
		/// <summary>
		/// Stop the cloud layout and remove listeners.
		/// </summary>
		public void Stop() {
			this.Stop(true);
		}
		/// <summary>
		/// Stop the cloud layout.
		/// </summary>
		/// <param name="removeListeners">Whether remove listeners.</param>
		public void Stop(bool removeListeners) {
			// Listeners are removed whenever they are attached, so Stop(false) and then Stop()
			// removes them too.
			this.timer.Stop();
			// Stop(false) only pauses the timer, and Start then skips reinstalling the listeners.
			if (removeListeners && this.listening) {
				this.UninstallListeners();
			}
		}
		/// <summary>
		/// Returns whether this cloud layout is running.
		/// </summary>
		public bool IsRunning() {
			return this.timer.IsEnabled;
		}
		/// <summary>
		/// Gets or sets the time between Ticks in milliseconds.
		/// </summary>
		public int Interval {
			get {
				// Fractional milliseconds are truncated.
				return (int)this.timer.Interval.TotalMilliseconds;
			}
			set {
				this.timer.Interval = new TimeSpan(0, 0, 0, 0, value);
			}
		}
		/// <summary>
		/// The rectangle for layouter.
		/// </summary>
		public virtual Rect LayoutRect {
			get {
				// Dividing by Zoom gives logical units. For example, an 800×600 canvas at zoom 1
				// with padding 0.25 yields Rect(200, 150, 400, 300).
				double width = this.network.NetworkCanvas.ActualWidth / this.network.Zoom;
				double height = this.network.NetworkCanvas.ActualHeight / this.network.Zoom;
				double xPadding = width * this.PercentPadding;
				double yPadding = height * this.PercentPadding;

				return new Rect(xPadding, yPadding, width - 2 * xPadding, height - 2 * yPadding);
			}
		}
		/// <summary>
		/// Updates the rectangle for layouter and reload the network.
		/// </summary>
		public void UpdateLayoutRect() {
			this.UpdateLayoutRect(false);
		}
		/// <summary>
		/// Updates the rectangle for layouter.
		/// </summary>
		/// <param name="needToReload">Whether needs to reload the network.</param>
		public void UpdateLayoutRect(bool needToReload) {
			double preRadius = this.radius;
			this.rect = this.LayoutRect;
			// Clamping keeps radius at least 1, so the divisions below stay finite.
			if (this.rect.Width <= 2) {
				this.rect.Width = 2;
			}
			if (this.rect.Height <= 2) {
				this.rect.Height = 2;
			}
			// For a 400×300 rectangle, radius is 150; with IsElliptical set, the factors become
			// 200/150 ≈ 1.33 horizontally and 1 vertically.
			this.radius = Math.Min(this.rect.Width / 2, this.rect.Height / 2);
			if (this.IsElliptical) {
				this.HorizontalElliptical = this.rect.Width / 2 / this.radius;
				this.VerticalElliptical = this.rect.Height / 2 / this.radius;
			} else {
				this.HorizontalElliptical = 1;
				this.VerticalElliptical = 1;
			}
			this.centerX = this.rect.X + this.rect.Width / 2;
			this.centerY = this.rect.Y + this.rect.Height / 2;
			if (needToReload) {
				this.Reload();
			} else {
				// Without a reload, existing points are scaled by the new radius over the old one,
				// so a radius going from 150 to 75 halves every coordinate. The angles are reset
				// to 1 so motion resumes.
				this.lasta = 1;
				this.lastb = 1;
				int count = this.nodes.Count;
				for (int i = 1; i <= count; i++) {
					NodeStruct node = this.nodes[i - 1];
					node.x *= this.radius / preRadius;
					node.y *= this.radius / preRadius;
					node.z *= this.radius / preRadius;
				}
				// When frozen, UpdateNodes(0, 0, 0) reprojects without rotating, so the arrived
				// node stays in front.
				if (this.freeze) {
					this.UpdateNodes(0, 0, 0);
				} else {
					this.Update();
				}
			}
		    // Stored for the 2-pixel check in HandleNetworkSizeChanged.
		    this.lastWidth = this.network.NetworkCanvas.ActualWidth;
			this.lastHeight = this.network.NetworkCanvas.ActualHeight;
		}
		/// <summary>
		/// Reloads the network.
		/// </summary>
		public void Reload() {
			// Drops any centering, freeze and pointer state, because the node set is rebuilt.
			this.freeze = false;
			this.centeringNode = null;
			this.centering = false;
			this.localPoint = null;

			List<NodeStruct> nodesList = new List<NodeStruct>();
			IList<IElement> elements = this.network.ElementBox.Datas;
			int elCount = elements.Count;
			for (int i = 0; i < elCount; i++) {
				IElement element = elements[i];
				if (element is Node) {
					Node node = (Node)element;
					if (!this.IsLayoutable(node)) {
					    continue;
					}
					NodeStruct vertexStruct = new NodeStruct();
					vertexStruct.node = node;
					nodesList.Add(vertexStruct);
				}
			}
			this.nodes = nodesList;
			// Zero angles make the cached sines 0 and cosines 1.
			this.SineCosine(0, 0, 0);
			this.IsActive = false;

			// Nonzero angles let Update rotate and project the fresh points even with no pointer;
			// Reload itself does not move any node on screen.
			this.lasta = 1;
			this.lastb = 1;

			// Spiral spread: z = radius × (-1 + (2k-1)/N) steps evenly between the poles while
			// theta winds around. For N = 4, z is -0.75r, -0.25r, 0.25r and 0.75r. With no nodes
			// the loop does nothing.
			double phi = 0;
			double theta = 0;
			int nodeCount = this.nodes.Count;
			for (int k = 1; k <= nodeCount; k++) {
				phi = Math.Acos(-1 + (2 * k - 1) / (1.0 * nodeCount));
				theta = Math.Sqrt(nodeCount * Math.PI) * phi;
				NodeStruct node = nodes[k - 1];
				node.x = radius * Math.Cos(theta) * Math.Sin(phi);
				node.y = radius * Math.Sin(theta) * Math.Sin(phi);
				node.z = radius * Math.Cos(phi);
			}
		}
		
		/// <summary>
		/// Takes degrees and converts them to radians before caching.
		/// </summary>
		private void SineCosine(double xAngle, double yAngle, double zAngle) {
			double radian = Math.PI / 180;
			this.sinX = Math.Sin(xAngle * radian);
			this.cosX = Math.Cos(xAngle * radian);
			this.sinY = Math.Sin(yAngle * radian);
			this.cosY = Math.Cos(yAngle * radian);
			this.sinZ = Math.Sin(zAngle * radian);
			this.cosZ = Math.Cos(zAngle * radian);
		}

		private void UpdateLogicalPoint(MouseEventArgs mouseEventArgs) {
			this.localPoint = this.network.GetLogicalPoint(mouseEventArgs);
		}
		/// <summary>
		/// Invoked when the ElementBox is changed.
		/// </summary>
		protected virtual void HandleNetworkElementBoxChange(PropertyChangeEvent<Network> propertyChangeEvent) {
			// Moves both element-box subscriptions from the old box to the new one, then rebuilds
			// the sphere from the new data.
			this.elementBox.SelectionModel.SelectionChange -= new EventListener<SelectionChangeEvent<IElement>>(this.HandleSelectionChange);
			this.elementBox.DataBoxChange -= new EventListener<DataBoxChangeEvent<IElement>>(this.HandleDataBoxChange);
			this.elementBox = this.network.ElementBox;
			this.elementBox.SelectionModel.SelectionChange += new EventListener<SelectionChangeEvent<IElement>>(this.HandleSelectionChange);
			this.elementBox.DataBoxChange += new EventListener<DataBoxChangeEvent<IElement>>(this.HandleDataBoxChange);
            this.Reload();
		}
		/// <summary>
		/// Invoked when the zoom is changed.
		/// </summary>
		/// <param name="oldZoom">The old zoom.</param>
		/// <param name="newZoom">The new zoom.</param>
		protected virtual void HandleNetworkZoomChange(double oldZoom, double newZoom) {
			// The pointer's logical point shifts with zoom, so it is dropped before the rectangle
			// is rescaled.
			this.localPoint = null;
			this.UpdateLayoutRect();
		}

		/// <summary>
		/// Sorts by descending z, then moves each node to index i of Datas in turn. The nodes
		/// already placed occupy 0..i-1, so after the loop the first Count entries are the layout
		/// nodes ordered from largest z to smallest. Each move raises an IndexChangeEvent and calls
		/// the UpdateNode hook.
		/// </summary>
		private void AdjustIndex() {
			this.nodes.Sort(this.Compare);
			int count = this.nodes.Count;
			for (int i = 0; i < count; i++) {
				Node node = this.nodes[i].node;
				int oldIndex = this.elementBox.Datas.IndexOf(node);
				this.elementBox.Datas.RemoveAt(oldIndex);
				this.elementBox.Datas.Insert(i, node);
				this.elementBox.DispatchIndexChangeEvent(new IndexChangeEvent(node, oldIndex, i));
				this.UpdateNode(node, i, count, this.nodes[i].alpha);
			}
		}

		/// <summary>
		/// Reversed comparison, so the largest z sorts first.
		/// </summary>
		private int Compare(NodeStruct node1, NodeStruct node2) {
			return node2.z.CompareTo(node1.z);
		}

		/// <summary>
		/// Updates the special node.
		/// </summary>
		/// <param name="node">The special node.</param>
		/// <param name="zIndex">The z-index.</param>
		/// <param name="count">The count of all collect nodes in the cloud.</param>
		/// <param name="alpha">The alpha value.</param>
		protected virtual void UpdateNode(Node node, int zIndex, int count, double alpha) {
		}

		private void Update() {
			if (this.freeze) {
				return;
			}
			// Arrival is checked before any rotation, so a centered node freezes on the first tick
			// that IsAtCenter holds.
			if (this.centering) {
				if (this.centeringNode != null) {
					NodeStruct node = this.centeringNode;
					if (this.IsAtCenter(node.node, node.perspective, node.x, node.y, node.z)) {
						this.freeze = true;
						this.centering = false;
						this.centeringNode = null;
						return;
					}
				}
			}
			
			double a;
			double b;
			// The vertical offset becomes the angle about the x axis and the horizontal offset the
			// angle about the y axis. For example, with a 300-high rectangle, centerY 300, pointer
			// Y 150 and MoveSpeed 2, a = 150/150 × 2 = 2 degrees.
			if (!this.freeze && (this.IsActive || this.centering) && this.localPoint != null) {
				if (this.IsElliptical) {
					a = (this.centerY - this.localPoint.Value.Y) / (this.rect.Height / 2) * this.MoveSpeed;
					b = (this.localPoint.Value.X - this.centerX) / (this.rect.Width / 2) * this.MoveSpeed;
				} else {
					a = (this.centerY - this.localPoint.Value.Y) / this.radius * this.MoveSpeed;
					b = (this.localPoint.Value.X - this.centerX) / this.radius * this.MoveSpeed;
				}
			} else {
				a = this.lasta * this.CeaseRate;
				b = this.lastb * this.CeaseRate;
			}
			this.lasta = a;
			this.lastb = b;
			
			double c;
			// Rotation stops once both angles fall to CeaseLimit or below; the z angle is always 0
			// here.
			if (Math.Abs(a) > this.CeaseLimit || Math.Abs(b) > this.CeaseLimit) {
				c = 0;
				this.UpdateNodes(a, b, c);
			}
		}

		/// <summary>
		/// Centers the special node to the center of the last mouse position.
		/// </summary>
		/// <param name="node">The special node.</param>
		public void CenterNode(Node node) {
			// Any unusable node cancels centering and unfreezes, so the cloud just decays to rest.
			if (node == null || !this.IsLayoutable(node)) {
				this.centering = false;
				this.freeze = false;
				this.IsActive = false;
				this.localPoint = null;
				return;
			}
			// Reselecting the node that has already arrived leaves it frozen in place.
			if (this.centeringNode != null && node == this.centeringNode.node) {
				if (this.freeze) {
					return;
				}
			}
			NodeStruct vertexStruct;
			int nCount = nodes.Count;
			// A layoutable node that is not in the list since the last Reload leaves the state
			// unchanged.
			for (int i = 0; i < nCount; i++) {
				vertexStruct = nodes[i];
				if (node == vertexStruct.node) {
					this.centering = true;
					this.freeze = false;
					this.IsActive = true;
					this.centeringNode = vertexStruct;
					this.localPoint = this.CreateControlPoint(this.centeringNode.node);
			        return;
			    }
			}
		}
		/// <summary>
		/// Creates the center local point.
		/// </summary>
		/// <param name="node">The special node.</param>
		protected virtual Point CreateControlPoint(Node node) {
			// Places a point on the ray from the layout center through the node, at distance width
			// + height, far beyond the rectangle. For a 400×300 rectangle centered at (400, 300)
			// and a node to the right, the point is (1100, 300), giving b = 700/200 × 2 = 7
			// degrees per tick.
			Point node2Point = node.CenterLocation;
			Rect rect = this.LayoutRect;
			double gcX = rect.X + rect.Width / 2;
			double gcY = rect.Y + rect.Height / 2;
			double angle = Math.Atan2(node2Point.Y - gcY, node2Point.X - gcX);
			double factor = rect.Width + rect.Height;
			return new Point(gcX + factor * Math.Cos(angle), gcY + factor * Math.Sin(angle));
		}
		/// <summary>
		/// Returns whether this node is at the center of this canvas.
		/// </summary>
		/// <param name="node">The special node.</param>
		/// <param name="perspective">The perspective value.</param>
		/// <param name="x">The x-coordinate value.</param>
		/// <param name="y">The y-coordinate value.</param>
		/// <param name="z">The z-coordinate value.</param>
		protected virtual bool IsAtCenter(Element node, double perspective, double x, double y, double z) {
			// With no speed there is no rotation, so the node counts as arrived.
			if (this.MoveSpeed <= 0) {
				return true;
			}

			// The limit is 16 / MoveSpeed clamped to [2, 20]; the default speed of 2 gives 8. The
			// node counts as centered when -z exceeds 8 times its distance from the z axis, which
			// means it is near the point z = -radius, where the scale is largest.
			double zLimit = 16 / this.MoveSpeed;
			if (zLimit > 20) {
				zLimit = 20;
			} else if (zLimit < 2) {
				zLimit = 2;
			}

			return (-z / Math.Sqrt(x * x + y * y)) > zLimit;
		}

	    /// <summary>
	    /// Rotates about x, then y, then z, and stores the result, so rotations accumulate across
	    /// ticks. With focus 2r, scale is 2 at z = -r and 2/3 at z = r. Screen x is stretched by
	    /// HorizontalElliptical, scaled, shifted by -2 × HorizontalElliptical and offset to
	    /// centerX, while y uses VerticalElliptical. After every move, AdjustIndex reorders the
	    /// element box.
	    /// </summary>
	    private void UpdateNodes(double a, double b, double c) {
			this.SineCosine(a, b, c);

            int nCount = this.nodes.Count;
			for (int i = 0; i < nCount; i++) {
				NodeStruct vertex = this.nodes[i];
				double rotx1 = vertex.x;
				double roty1 = vertex.y * this.cosX + vertex.z * (-this.sinX);
				double rotz1 = vertex.y * this.sinX + vertex.z * this.cosX;

				double rotx2 = rotx1 * this.cosY + rotz1 * this.sinY;
				double roty2 = roty1;
				double rotz2 = rotx1 * (-this.sinY) + rotz1 * this.cosY;

				double rotx3 = rotx2 * this.cosZ + roty2 * (-this.sinZ);
				double roty3 = rotx2 * this.sinZ + roty2 * this.cosZ;
				double rotz3 = rotz2;

				vertex.x = rotx3;
				vertex.y = roty3;
				vertex.z = rotz3;

				double focus = this.radius * 2;
				double scale = focus / (focus + rotz3);
				vertex.perspective = scale;
				vertex.alpha = (radius - rotz3) / (radius * 2);

				double stax = (this.HorizontalElliptical * (rotx3)) * scale - (this.HorizontalElliptical * 2) + this.centerX;
				double stay = (roty3) * scale * this.VerticalElliptical + this.centerY;
				vertex.node.SetCenterLocation(stax, stay);
			}
            this.AdjustIndex();
		}

		/// <summary>
		/// Gets the count of the collect nodes in this layout.
		/// </summary>
		public int Count {
			// Counts the nodes gathered by the last Reload, minus any removed since then.
			get {
				return this.nodes.Count;
			}
		}
	}
}
