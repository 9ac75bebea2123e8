/*
 * Creates links interactively and previews their routes. The constructor chain fills in defaults
 * and stamps route styles onto a private preview Link. UpdateLine routes from the source node's
 * body to the node or point under the cursor and draws the result as a Path on the network's root
 * canvas. CreateLink copies matching styles onto the link that the base handler builds. The
 * preview Path is created on first use and updated as the pointer moves. It is removed by Clear,
 * or when the pointer is back over the source. A negative split value means the global default
 * from Styles is used.
 */
namespace ZalmeNia.Network.Interaction {
    using System;
    using System.Windows.Shapes;

    public class CreateOrthogonalLinkInteractionHandler : CreateLinkInteractionHandler {

        /// <summary>
        /// Template that the router reads in UpdateLine. CreateLink returns a different Link, built
        /// by base.CreateLink.
        /// </summary>
        private Link link;
        private string linkType;
        /// <summary>
        /// Chooses whether the orthogonal split is stored under link.split.percent or under
        /// link.split.value.
        /// </summary>
        private bool isSplitByPercent;
        /// <summary>
        /// For extend or flexional types this value is written as link.extend, and for orthogonal
        /// types it is written as the split. A negative value means unset.
        /// </summary>
        private double splitPercent;
        /// <summary>
        /// When true, CreateLink stores a control point instead of an extend or split style.
        /// </summary>
        private bool isByControlPoint;
        /// <summary>
        /// Preview shape on network.RootCanvas, or null while no preview is shown.
        /// </summary>
        private Path path;

        /// <summary>
        /// Defaults passed down the chain: Link type, "orthogonal" route, no control point, split
        /// -1 (resolved from Styles) and split by percent.
        /// </summary>
        public CreateOrthogonalLinkInteractionHandler(Network network) : this(network, typeof(Link)) {
            
        }

        public CreateOrthogonalLinkInteractionHandler(Network network, Type type)
            : this(network, type, "orthogonal") {

        }

        public CreateOrthogonalLinkInteractionHandler(Network network, Type type, string linkType)
            : this(network, type, linkType, false) {

        }

        public CreateOrthogonalLinkInteractionHandler(Network network, Type type, string linkType, bool isByControlPoint)
            : this(network, type, linkType, isByControlPoint, -1d) {

        }

        public CreateOrthogonalLinkInteractionHandler(Network network, Type type, string linkType, bool isByControlPoint, double splitPercent)
            : this(network, type, linkType, isByControlPoint, splitPercent, true) {

        }

        public CreateOrthogonalLinkInteractionHandler(Network network, Type type, string linkType, bool isByControlPoint, double splitPercent, bool isSplitByPercent)
            : base(network, type) {

                // Checked here because linkType feeds SetStyle and the LinkRouterHelper type tests
                // below.
                if (linkType == null) {
                    throw new ArgumentNullException("linkType");
                }
                
                this.linkType = linkType;
                this.isByControlPoint = isByControlPoint;
                this.splitPercent = splitPercent;
                this.isSplitByPercent = isSplitByPercent;
                
                // The preview link receives the styles that the preview route is computed from.
                this.link = new Link();
                this.link.SetStyle("link.type", this.linkType);
                this.link.SetStyle("link.split.by.percent", this.isSplitByPercent);
                // Example: with an extend type and splitPercent -1, the value of the global
                // link.extend style is stored and used.
                if (ZalmeNia.Core.LinkRouterHelper.IsExtendType(this.linkType) || ZalmeNia.Core.LinkRouterHelper.IsFlexionalType(this.linkType)) {
                    
                    if (this.splitPercent < 0.0d) {
                        // Unboxing requires the global style to hold a double; any other boxed
                        // type throws an InvalidCastException.
                        this.splitPercent = (double)ZalmeNia.Styles.GetStyle("link.extend");
                    }
                    this.link.SetStyle("link.extend", this.splitPercent);
                } else if (ZalmeNia.Core.LinkRouterHelper.IsOrthogonalType(this.linkType)) {
                    
                    if (this.splitPercent < 0.0d) {
                        // Picks the default that matches the storage mode; for example,
                        // isSplitByPercent true reads link.split.percent.
                        this.splitPercent = (double)(this.isSplitByPercent ? ZalmeNia.Styles.GetStyle("link.split.percent") : ZalmeNia.Styles.GetStyle("link.split.value"));
                    }

                    if (this.isSplitByPercent) {
                        this.link.SetStyle("link.split.percent", this.splitPercent);
                        // Leaving early here means link.split.value is not also set. Link types
                        // that match none of the three tests get no extend or split style at all.
                        return;
                    }
                    this.link.SetStyle("link.split.value", this.splitPercent);
                }
                
        }

        /// <summary>
        /// Takes the preview off the canvas before the base reset and drops the reference, so the
        /// next UpdateLine draws a new Path.
        /// </summary>
        public override void Clear() {
            
            if (this.path != null) {
                network.RootCanvas.Children.Remove(this.path);
            }
            this.path = null;
            base.Clear();
        }

        /// <summary>
        /// Receives a fresh link from the base and applies the type and split mode. It then adds
        /// either a control point or the extend or split style.
        /// </summary>
        protected override Link CreateLink () {
            
            Link link = base.CreateLink();
            link.SetStyle("link.type", linkType);
            link.SetStyle("link.split.by.percent", isSplitByPercent);
            if (isByControlPoint) {
                // The control point is computed from the new link. If none is found, the link is
                // returned with only the type and split mode set.
                System.Nullable<System.Windows.Point> controlPoint = ZalmeNia.Core.LinkRouterHelper.GetControlPoint(link);
                if (controlPoint.HasValue) {
                    link.SetStyle("link.control.point", controlPoint);
                    return link;
                }
            } else {
                if (ZalmeNia.Core.LinkRouterHelper.IsExtendType(linkType) || ZalmeNia.Core.LinkRouterHelper.IsFlexionalType(linkType)) {
                    
                    // Negative values are resolved the same way as in the constructor, and the
                    // resolved value stays in the field for later links.
                    if (splitPercent < 0.0) {
                        splitPercent = (double)ZalmeNia.Styles.GetStyle("link.extend");
                    }
                    link.SetStyle("link.extend", splitPercent);
                } else if (ZalmeNia.Core.LinkRouterHelper.IsOrthogonalType(linkType)) {
                    
                    if (splitPercent < 0.0) {
                        splitPercent = (isSplitByPercent ? (double)ZalmeNia.Styles.GetStyle("link.split.percent") : (double)ZalmeNia.Styles.GetStyle("link.split.value"));
                    }
                    if (isSplitByPercent) {
                        link.SetStyle("link.split.percent", splitPercent);
                    } else {
                        link.SetStyle("link.split.value", splitPercent);
                    }
                }
            }
            return link;
        }

        /// <summary>
        /// Redraws the preview from the base handler's state. It needs currentPoint, a fromNode
        /// with an ElementUI and BodyRect, and a target; if any of these is missing, it returns
        /// without touching the existing path.
        /// </summary>
        protected override void UpdateLine() {

            if (!currentPoint.HasValue) {
                return;
            }

            // Draws only while the pointer is off the source. Otherwise, including when there is
            // no fromNode, the else branch removes the preview.
            if (fromNode != null && currentNode != fromNode) {
                ZalmeNia.Network.UI.ElementUI fromElementUI = network.GetElementUI(fromNode);
                if (fromElementUI == null) {
                    return;
                }
                System.Nullable<System.Windows.Rect> from = fromElementUI.BodyRect;
                if (!from.HasValue) {
                    return;
                }
                System.Nullable<System.Windows.Rect> to;
                if (currentNode != null && currentNode != fromNode) {
                    
                    ZalmeNia.Network.UI.ElementUI currentElementUI = network.GetElementUI(currentNode);
                    if (currentElementUI == null) {
                        return;
                    }
                    to = currentElementUI.BodyRect;
                } else {
                    System.Windows.Point point = currentPoint.Value;
                    // A 1×1 rect at the pointer serves as the target when no other node is under
                    // it; a cursor at (120, 40) gives Rect(120, 40, 1, 1).
                    to = new System.Windows.Rect(point.X, currentPoint.Value.Y, 1, 1);
                }

                if (!to.HasValue) {
                    return;
                }
                // The route is computed with the preview link's styles, then corners are applied
                // to the same point list before its size is checked.
                System.Collections.Generic.IList<object> data = ZalmeNia.Core.LinkRouterHelper.GetRoutePoints(linkType, from.Value, to.Value, link);
                ZalmeNia.Core.LinkRouterHelper.ApplyCorner(data, link);
                // Fewer than two points cannot form a line; any previous path stays as drawn.
                if (data.Count < 2) {
                    return;
                }

                System.Windows.Media.Geometry geometry = ZalmeNia.Core.eval_a4.eval_a(data);

                // The Path is created once and kept in the field; later calls only replace its
                // Data.
                if (path == null) {
                    path = new System.Windows.Shapes.Path();
                    path.StrokeThickness = network.EditLineWidth;
                    path.Stroke = ZalmeNia.Core.eval_a4.eval_c(network.EditLineColor);
                    network.RootCanvas.Children.Add(path);
                }
                path.Data = geometry;
            } else if (path != null) {
                // Back over the source, the preview of the earlier route is taken away.
                network.RootCanvas.Children.Remove(path);
                // Cleared so that a later move away from the source adds a new Path.
                path = null;
            }
        }
    }
}
