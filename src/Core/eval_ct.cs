/*
 * Builds a layout graph from diagram elements and maps the laid-out vertices back. The constructor
 * makes one vertex per Node, sized by the layouter, and records it in idictionary_0. Links are
 * held back until every node has a vertex and only then become edges. eval_a(offsetX, offsetY)
 * reads each recorded element's vertex position back, shifted by the offset.
 */
using eval_ax = ZalmeNia.Core.Vector2d;
using System.Collections.Generic;
using System.Windows;
using ZalmeNia.Network;

namespace ZalmeNia.Core {
    internal class eval_ct : eval_cm {
        internal IDictionary<IElement, eval_c4> idictionary_0 = new Dictionary<IElement, eval_c4>();

        public eval_ct(ZalmeNia.Network.AutoLayouter layouter, IList<IElement> elements) {
            IList<IElement> links = new List<IElement>();
            foreach (IElement element in elements) {
                // Elements that are neither a Link nor a Node are ignored.
                if (element is Link) {
                    links.Add(element);
                }
                else if (element is ZalmeNia.Node) {
                    // A group is measured while expanded and is left collapsed afterwards.
                    if (element is Group) {
                        ((Group) element).IsExpanded = true;
                    }
                    System.Windows.Size size = layouter.GetSize(element as ZalmeNia.Node);
                    if (element is Group) {
                        ((Group) element).IsExpanded = false;
                    }
                    eval_c4 vertex = this.eval_bk();
                    // For the leftright and rightleft types, height is passed where width goes and
                    // width where height goes.
                    if (layouter.type == "leftright" || layouter.type == "rightleft") {
                        this.eval_bs(vertex, size.Height, size.Width);
                    } else {
                        this.eval_bs(vertex, size.Width, size.Height);
                    }
                    this.idictionary_0[element] = vertex;
                }
            }
            // Links whose ends are not among the given nodes, or that start and end at the same
            // node, add no edge; TryGetValue leaves a missing end null.
            foreach (Link link in links) {
                eval_c4 from = null;
                this.idictionary_0.TryGetValue(link.FromAgent, out from);
                eval_c4 to = null;
                this.idictionary_0.TryGetValue(link.ToAgent, out to);
                if (from != null && to != null && (object) from != (object) to) {
                    this.eval_bi(from, to);
                }
            }
        }

        public IDictionary<IElement, System.Windows.Point> eval_a(double offsetX, double offsetY) {
            IDictionary<IElement, System.Windows.Point> result = new Dictionary<IElement, System.Windows.Point>();
            foreach (IElement element in this.idictionary_0.Keys) {
                eval_c4 vertex = this.idictionary_0[element];
                eval_ax bounds = this.eval_d(vertex);
                bounds.X += offsetX;
                bounds.Y += offsetY;
                result[element] = new System.Windows.Point(bounds.GetX(), bounds.GetY());
            }
            return result;
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException for a node that was not in the constructor's
        /// element list.
        /// </summary>
        public double eval_a(Node node) {
            eval_c4 vertex = this.idictionary_0[node];
            return this.eval_bp(vertex);
        }

        public double eval_b(Node node) {
            eval_c4 vertex = this.idictionary_0[node];
            return this.eval_bq(vertex);
        }
    }
}
