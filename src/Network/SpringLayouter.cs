/*
 * Force-directed layout driven by a DispatcherTimer with a 50 ms interval. Each Relax rebuilds
 * spring nodes and links from the visible elements. It then runs stepCount rounds of link
 * attraction, pairwise node repulsion and damped movement, and writes the new positions back to
 * the elements. The damper decays as motion settles, and Relax stops doing work once the damper is
 * below 0.1 and motion is under motionLimit. Element, box and setting changes reset the damper to
 * 1. snodes, snodeMap and slinks are scratch state that every Relax rebuilds, and limitBounds can
 * confine nodes to a rectangle.
 */
namespace ZalmeNia.Network {

    using System;
    using System.Windows;
    using System.Collections.Generic;
    
    public class SpringLayouter {

        /// <summary>
        /// Multiplies each node's motion: 1 means full motion and 0 freezes it. Damp lowers it, and
        /// changes or setters reset it.
        /// </summary>
        private double damper = 1.0;
        /// <summary>
        /// The largest damped step length from the last MoveNodes, measured before halving and
        /// before the ±30 clamp.
        /// </summary>
        private double maxMotion;
        private double lastMaxMotion;
        /// <summary>
        /// Equal to lastMaxMotion / maxMotion - 1. Example: motion falling from 2 to 1 gives 1, and
        /// steady motion gives 0.
        /// </summary>
        private double motionRatio;
        /// <summary>
        /// Running maximum used while MoveNodes loops over the nodes.
        /// </summary>
        private double maxMotionA;
        /// <summary>
        /// True while Relax writes positions, so DataPropertyChange events arriving then do not
        /// reset the damper.
        /// </summary>
        private bool isAdjusting = false;

        private bool damping = true;
        private double rigidity = 0.25;//弹性系数
        private double newRigidity = 0.25;
        /// <summary>
        /// Number of attract, repel and move rounds per Relax.
        /// </summary>
        private  int stepCount = 10;
        /// <summary>
        /// The node factor scales a node's diagonal to its repulsion, and the link factor scales
        /// summed end sizes to a link length.
        /// </summary>
        private double nodeRepulsionFactor = .6;
        private double linkRepulsionFactor = .6;
        /// <summary>
        /// When maxMotion falls below this value with damping on, Damp sets the damper to 0.
        /// </summary>
        private double motionLimit = 0.01;
        /// <summary>
        /// Gives coincident nodes a random push apart.
        /// </summary>
        private System.Random random = new System.Random();
        private System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();
        /// <summary>
        /// When this is null, nodes are only kept at x and y of at least 1, by shifting all of
        /// them.
        /// </summary>
        private Rect? limitBounds = null;
        /// <summary>
        /// Maps each element to its SNode so that a node reached by several links gets only one
        /// SNode.
        /// </summary>
        private IDictionary<IElement, SNode> snodeMap = new Dictionary<IElement, SNode>();
        private IList<SNode> snodes = new List<SNode>();
        private IList<SLink> slinks = new List<SLink>();

        public Network Network { get; internal set; }

        /// <summary>
        /// Subscribes to box and network changes but does not start the timer; Start must be
        /// called.
        /// </summary>
        public SpringLayouter(Network network) {
         
            this.Network = network;
            timer.Interval = new System.TimeSpan(0, 0, 0, 0, 50);
            timer.Tick += (Tick);
            network.ElementBox.DataBoxChange += HandleDataBoxChange;
            network.ElementBox.DataPropertyChange += this.HandleDataPropertyChange;
            network.PropertyChange += HandleNetworkPropertyChange;
        }

        /// <summary>
        /// Any element property change restarts motion, except during Relax's own write-back.
        /// </summary>
        void HandleDataPropertyChange(PropertyChangeEvent<IElement> propertyChangeEvent) {

            if (!this.isAdjusting) {
                this.damper = 1d;
            }
        }

        /// <summary>
        /// An empty box freezes motion. The next Relax then finds no nodes and leaves maxMotion at
        /// 0, so later ticks return early.
        /// </summary>
        void HandleDataBoxChange(DataBoxChangeEvent<IElement> dataBoxChangeEvent) {
            
            if (this.Network.ElementBox.Count == 0) {
                this.damper = 0d;
                return;
            }
            this.damper = 1d;
        }

        /// <summary>
        /// When the ElementBox is replaced, the handlers move from the old box, which may be null,
        /// to the new one.
        /// </summary>
        void HandleNetworkPropertyChange(PropertyChangeEvent<Network> propertyChangeEvent) {
            
            if (propertyChangeEvent.PropertyName == "ElementBox") {
                ElementBox e = propertyChangeEvent.OldValue as ElementBox;
                if (e != null) {
                    e.DataBoxChange -= HandleDataBoxChange;
                    e.DataPropertyChange -= HandleDataPropertyChange;
                }
                this.Network.ElementBox.DataBoxChange += this.HandleDataBoxChange;
                this.Network.ElementBox.DataPropertyChange += this.HandleDataPropertyChange;
            }
        }

        /// <summary>
        /// Resets the damper so that a settled layout moves again.
        /// </summary>
        public void Start() {

            if (timer.IsEnabled)
                return;
            timer.Start();
            this.damper = 1d;
        }

        public void Stop() {
            
            if (timer.IsEnabled) {
                timer.Stop();
            }
        }

        public bool IsRunning {
            get {
                return timer.IsEnabled;
            }
        }

        private void Tick(object sender, System.EventArgs e) {
            
            this.Relax();
        }

        /// <summary>
        /// Public, so it can also be called without the timer. Velocities do not carry over between
        /// calls, because Rebuild creates fresh SNodes with dx and dy at 0 and positions taken from
        /// the elements.
        /// </summary>
        public void Relax() {

            // Example: damper 0.05, damping on and maxMotion 0.004 means it returns before
            // rebuilding.
            if (this.damper < 0.1 && this.damping && this.maxMotion < this.motionLimit) {
                return;
            }
            // Rebuilding on every call picks up added, removed, hidden or moved elements.
            this.Rebuild();
            // Each step applies springs, then repulsion, then movement, so that forces accumulate
            // in dx and dy before nodes move.
            for (int step = 0; step < this.stepCount; step++) {
                foreach (SLink slink in this.slinks) {
                    this.RelaxLink(slink);
                }
                // Ordered pairs are visited, so each unordered pair is repelled twice per step.
                for (int i = 0; i < this.snodes.Count; i++) {
                    for (int j = 0; j < this.snodes.Count; j++) {
                        SNode first = this.snodes[i];
                        SNode second = this.snodes[j];
                        if (first != second) {
                            this.RelaxNodePair(first, second);
                        }
                    }
                }
                this.MoveNodes();
            }

            // Copying newRigidity into rigidity here means a change takes effect from the next
            // Relax.
            if (this.rigidity != this.newRigidity) {
                this.rigidity = this.newRigidity;
            }

            // Fixed nodes are skipped, so their elements keep their own positions.
            this.isAdjusting = true;
            {
                for (int i = 0; i < this.snodes.Count; i++) {
                    SNode snode = this.snodes[i];
                    if (!snode.isFixed) {
                        snode.element.SetLocation(snode.x, snode.y);
                    }
                }
                this.isAdjusting = false;
            }
        }

        /// <summary>
        /// Pulls both end nodes toward each other with a force of distance squared × rigidity /
        /// (length × 100); it never pushes them apart. Example: dx 200, dy 0, rigidity 0.25 and
        /// length 100 give forceX 0.005, so 1 is taken from toNode.dx and added to fromNode.dx.
        /// </summary>
        private void RelaxLink(SLink link) {
            double dx = link.toNode.x - link.fromNode.x;
            double dy = link.toNode.y - link.fromNode.y;
            double distance = System.Math.Sqrt(dx * dx + dy * dy);
            double forceX = dx * this.rigidity;
            double forceY = dy * this.rigidity;
            // A larger length divides the pull, so longer links pull more weakly.
            forceX /= (link.length * 100);
            forceY /= (link.length * 100);

            link.toNode.dx = link.toNode.dx - forceX * distance;
            link.toNode.dy = link.toNode.dy - forceY * distance;
            link.fromNode.dx = link.fromNode.dx + forceX * distance;
            link.fromNode.dy = link.fromNode.dy + forceY * distance;
        }

        /// <summary>
        /// Pushes the pair apart along their offset, scaled by 1/distance. Pairs 600 or more apart
        /// (600² = 360000) get no push. Example: repulsions of 60 and 60 give force 36 × 0.25 = 9,
        /// and nodes 30 apart on x give vx = 30/900, so first.dx gains 0.3.
        /// </summary>
        private void RelaxNodePair(SNode first, SNode second) {

            double vx = 0;
            double vy = 0;
            double dx = first.x - second.x;
            double dy = first.y - second.y;
            double distanceSquared = dx * dx + dy * dy;
            // Coincident nodes have no direction to push along, so they get a random push in [0,
            // 1) on each axis.
            if (distanceSquared == 0d) {
                vx = this.random.NextDouble();
                vy = this.random.NextDouble();
            } else if (distanceSquared < 360000d) {
                vx = dx / distanceSquared;
                vy = dy / distanceSquared;
            }

            // Bigger nodes, which have higher repulsion, push harder.
            double repulsion = first.repulsion * second.repulsion / 100d;
            double force = repulsion * this.rigidity;
            first.dx += vx * force;
            first.dy += vy * force;
            second.dx -= vx * force;
            second.dy -= vy * force;
        }

        /// <summary>
        /// Moves every node by its damped velocity and keeps half of that velocity for the next
        /// step. It records the largest step in maxMotion, then calls Damp. Example: dx 80 with
        /// damper 1 moves the node 30, keeps dx 40 and records motion 80.
        /// </summary>
        private void MoveNodes() {

            this.lastMaxMotion = this.maxMotion;
            this.maxMotionA = 0;
            for (int i = 0; i < this.snodes.Count; i++) {
                SNode snode = this.snodes[i];
                double dx = snode.dx;
                double dy = snode.dy;
                // With damper 0 nothing moves and motion is 0.
                dx *= this.damper;
                dy *= this.damper;
                snode.dx = dx / 2d;
                snode.dy = dy / 2d;
                // Fixed nodes count toward the motion too, even though they do not move.
                double motion = System.Math.Sqrt(dx * dx + dy * dy);
                if (!snode.isFixed) {
                    // Each step moves a node at most 30 per axis.
                    snode.x = snode.x + System.Math.Max(-30, System.Math.Min(30, dx));
                    snode.y = snode.y + System.Math.Max(-30, System.Math.Min(30, dy));
                    // Without bounds, each node found with x or y under 1 shifts every node by 1
                    // on that axis. That node itself gains only 1, so it may still be under 1
                    // after the shift.
                    if (!this.limitBounds.HasValue) {
                        if (snode.x < 1d) {
                            this.adjustLocation(1, 0);
                        }
                        if (snode.y < 1d) {
                            this.adjustLocation(0, 1);
                        }
                    }
                    else {

                        if (snode.x < this.limitBounds.Value.X)
                        {
                            snode.x = this.limitBounds.Value.X;
                            this.adjustLocation(1, 0);
                        }

                        if (snode.y < this.limitBounds.Value.Y)
                        {
                            snode.y = this.limitBounds.Value.Y;
                            this.adjustLocation(0, 1);
                        }

                        // With bounds, the node is clamped inside the rectangle using its
                        // UnionRect size, and every node is then nudged 1 away from that edge.
                        ZalmeNia.Network.UI.ElementUI elementUI = this.Network.GetElementUI(snode.element);
                        if (snode.x + elementUI.UnionRect.Width > this.limitBounds.Value.Right) {
                            snode.x = this.limitBounds.Value.Right - elementUI.UnionRect.Width;
                            this.adjustLocation(-1, 0);
                        }
                        if (snode.y + elementUI.UnionRect.Height > this.limitBounds.Value.Bottom) {
                            snode.y = this.limitBounds.Value.Bottom - elementUI.UnionRect.Height;
                            this.adjustLocation(0, -1);
                        }
                    }
                }
                this.maxMotionA = System.Math.Max(motion, this.maxMotionA);
            }
            this.maxMotion = this.maxMotionA;
            if (this.maxMotion > 0d) {
                // Guarded because zero motion would divide by zero.
                this.motionRatio = this.lastMaxMotion / this.maxMotion - 1d;
            }
            else {
                this.motionRatio = 0d;
            }
            this.Damp();
        }

        /// <summary>
        /// Lowers the damper only when motion did not shrink by more than 0.1%. The steps are 0.01
        /// when motion is tiny, or above 1 with the damper already under 0.9; 0.003 when motion is
        /// under 0.4; and 0.0001 otherwise. Example: maxMotion 0.1 and damper 0.5 give 0.49.
        /// </summary>
        private void Damp() {

            if (this.damping && this.motionRatio <= 0.001d) {
                // && binds tighter than ||, so the damper test under 0.9 applies only to the case
                // where motion is above 1.
                if ((this.maxMotion < 0.2d || this.maxMotion > 1.0d && this.damper < 0.9d) && this.damper > 0.01d) {
                    this.damper -= 0.01d;
                } else if (this.maxMotion < 0.4d && this.damper > 0.003d) {
                    this.damper -= 0.003d;
                } else if (this.damper > 0.0001d) {
                    this.damper -= 0.0001d;
                }
            }
            // Motion under the limit stops the layout at once, whatever the damper was.
            if (this.maxMotion < this.motionLimit && this.damping) {
                this.damper = 0;
            }
        }

        /// <summary>
        /// Only visible elements are read. A visible link also adds both of its end nodes through
        /// AddNode, without checking whether those nodes are visible.
        /// </summary>
        private void Rebuild() {
            
            this.snodeMap.Clear();
            this.snodes.Clear();
            this.slinks.Clear();
            foreach (IElement element in this.Network.ElementBox.Datas) {
                if (this.IsVisible(element)) {
                    // Any element that is neither a Link nor a Node is ignored.
                    if (element as Link != null) {
                        this.AddLink(element as Link);
                    }
                    else if (element as Node != null) {
                        this.AddNode(element as Node);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the existing SNode for an element that is already added, so links and nodes
        /// share one SNode per element.
        /// </summary>
        private SNode AddNode(Node element) {

            SNode snode = null;
            this.snodeMap.TryGetValue(element, out snode);
            if (snode != null) {
                return snode;
            }
            snode = new SNode();
            snode.element = element;
            snode.repulsion = this.GetRepulsion(element);
            snode.x = element.X;
            snode.y = element.Y;
            // Nodes that cannot move still take part in forces, but MoveNodes does not move them.
            snode.isFixed = !this.IsMovable(element);
            this.snodeMap[element] = snode;
            this.snodes.Add(snode);
            return snode;
        }

        /// <summary>
        /// Several links between the same two nodes each add their own spring.
        /// </summary>
        private void AddLink(Link element) {
            
            SLink slink = new SLink();
            slink.fromNode = this.AddNode(element.FromNode);
            slink.toNode = this.AddNode(element.ToNode);
            slink.element = element;

            // Requires an ElementUI for each end node, since their UnionRect sizes are read
            // directly.
            ZalmeNia.Network.UI.ElementUI elementUI = this.Network.GetElementUI(element.ToNode);
            ZalmeNia.Network.UI.ElementUI elementUI2 = this.Network.GetElementUI(element.FromNode);

            double width = elementUI.UnionRect.Width + elementUI2.UnionRect.Width;
            double height = elementUI.UnionRect.Height + elementUI2.UnionRect.Height;
            // The diagonal of the summed sizes, times the factor, truncated to an int, with 100
            // used when the result is zero or less. Example: two 40×40 nodes give 80×80, then
            // about 113.1 × 0.6 = 67.9, which becomes 67.
            slink.length = (int)(Math.Sqrt(width * width + height * height) * this.linkRepulsionFactor);
            if (slink.length <= 0) {
                slink.length = 100;
            }
            this.slinks.Add(slink);
        }

        /// <summary>
        /// The node's UnionRect diagonal times the factor, truncated, with 100 used when the result
        /// is zero or less. Example: 40×40 gives about 56.57 × 0.6 = 33.9, which becomes 33.
        /// </summary>
        private double GetRepulsion(Node node) {
            
            ZalmeNia.Network.UI.ElementUI elementUI = this.Network.GetElementUI(node);
            int num = (int)(Math.Sqrt(elementUI.UnionRect.Width * elementUI.UnionRect.Width + elementUI.UnionRect.Height * elementUI.UnionRect.Height) * this.nodeRepulsionFactor);
            if (num <= 0) {
                num = 100;
            }
            return num;
        }

        /// <summary>
        /// Shifts every SNode, fixed ones included, by the offset, skipping a node on an axis where
        /// the shift would cross a bound. Fixed nodes shift only in the simulation, because Relax
        /// does not write them back.
        /// </summary>
        private void adjustLocation(double xoffset, double yoffset) {

            for (int i = 0; i < this.snodes.Count; i++) {
                SNode snode = this.snodes[i];
                ZalmeNia.Network.UI.ElementUI elementUI = this.Network.GetElementUI(snode.element);
                // A positive x shift checks the right edge; a zero or negative shift checks the
                // left edge.
                if (xoffset > 0d) {

                    if (!this.limitBounds.HasValue || (snode.x + elementUI.UnionRect.Width + xoffset < this.limitBounds.Value.Right)) {
                        snode.x += xoffset;
                    }

                } else if (!this.limitBounds.HasValue || (snode.x + xoffset > this.limitBounds.Value.Left)) {
                    snode.x += xoffset;
                }

                // A positive y shift is skipped when it would reach the bottom. Otherwise the top
                // is checked, and with a zero y offset only y += 0 is skipped.
                if (yoffset > 0.0) {
                    if ((this.limitBounds.HasValue) &&
                         (snode.y + elementUI.UnionRect.Height + yoffset >= this.limitBounds.Value.Bottom)) {
                        continue;
                    }
                    snode.y += yoffset;
                }
                else {
                    if ((this.limitBounds.HasValue) && (snode.y + yoffset <= this.limitBounds.Value.Top)) {
                        continue;
                    }
                    snode.y += yoffset;
                }
                
            }
        }

        protected bool IsVisible(IElement element) {
            return this.Network.IsVisible(element);
        }

        /// <summary>
        /// Nodes the network marks as not movable, selected nodes and groups all stay fixed.
        /// </summary>
        protected bool IsMovable(Node node) {
            
            if (!this.Network.IsMovable(node)) {
                return false;
            }
            if (this.Network.SelectionModel.Contains(node)) {
                return false;
            }

            if (node as Group != null) {
                return false;
            }
            return true;
        }

        public double NodeRepulsionFactor {
            get {
                return this.nodeRepulsionFactor;
            }
            set {
                // Values under 0.02 are raised to 0.02, and the damper reset restarts motion.
                if (value < 0.02d) {
                    value = 0.02d;
                }
                this.nodeRepulsionFactor = value;
                this.damper = 1;
            }
        }

        public double LinkRepulsionFactor {
            get {
                return this.linkRepulsionFactor;
            }
            set {
                if (value < 0.02d) {
                    value = 0.02d;
                }
                this.linkRepulsionFactor = value;
                this.damper = 1;
            }
        }

        public int StepCount {
            get {
                return this.stepCount;
            }
            // Not clamped. A value of 0 or less skips the simulation loop, so Relax writes back
            // unchanged positions.
            set {
                this.stepCount = value;
                this.damper = 1;
            }
        }

        /// <summary>
        /// Read and written in whole milliseconds.
        /// </summary>
        public int Interval {
            get {
                return (int)this.timer.Interval.TotalMilliseconds;
            }
            set {
                this.timer.Interval = new System.TimeSpan(0, 0, 0, 0, value);
            }
        }

        public Rect? LimitBounds {
            get {
                if (!limitBounds.HasValue)
                    return null;
                return limitBounds.Value;
            }
            // Setting or clearing the bounds resets the damper so that nodes resettle.
            set {
                limitBounds = value;
                damper = 1;
            }
        }

        /// <summary>
        /// Spring between two SNodes; length is the int divisor used in RelaxLink.
        /// </summary>
        internal class SLink {
            internal SNode fromNode;
            internal SNode toNode;
            internal Link element;
            internal int length;
        }

        /// <summary>
        /// Simulated node with its position and the velocity it accumulates within one Relax, plus
        /// its repulsion and fixed flag.
        /// </summary>
        internal class SNode {
            internal double x;
            internal double y;
            internal double dx;
            internal double dy;
            internal double repulsion;
            internal bool isFixed;
            internal Node element;
        }

    }
}
