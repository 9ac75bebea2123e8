/*
 * Holds a graph with its layer map, node map and edge map, plus a number that defaults to 20 and
 * is set through vmethod_0. It offers virtual hooks: vmethod_1 and vmethod_2 return the layer
 * array they are given, vmethod_3 and vmethod_4 read two optional per-node maps, and vmethod_5
 * passes those two maps to the graph's eval_a.
 */
using eval_a5 = ZalmeNia.Core.INodeMap;
using eval_am = ZalmeNia.Core.IEdgeMap;
using eval_l = ZalmeNia.Core.YValuesLinkedList;
using System.Collections.Generic;
using System.Windows;

namespace ZalmeNia.Core {
    internal class eval_x {
        internal eval_l lo;
        internal eval_b0 eval_b0_0;
        internal eval_a5 eval_a5_0;
        internal eval_a5 eval_d;
        internal eval_am eval_am_0;
        internal eval_a5 eval_a5_1;
        internal eval_a5 eval_a5_2;
        internal Dictionary<object, object> dictionary_0;
        internal double double_0 = 20;

        internal eval_x(eval_b0 graph, eval_a5 layerMap, eval_a5 nodeMap, eval_am edgeMap) {
            this.eval_b0_0 = graph;
            this.eval_a5_0 = layerMap;
            this.eval_d = nodeMap;
            this.eval_am_0 = edgeMap;
        }

        internal virtual void vmethod_0(double value) {
            double_0 = value;
        }

        internal virtual eval_l[] vmethod_1(eval_l[] layers) {
            return layers;
        }

        internal virtual eval_l[] vmethod_2(eval_l[] layers) {
            return layers;
        }

        /// <summary>
        /// False while eval_a5_1 is unset; otherwise the map's eval_v answer for the node.
        /// </summary>
        internal virtual bool vmethod_3(eval_c4 node) {
            return eval_a5_1 != null && eval_a5_1.eval_v(node);
        }

        /// <summary>
        /// Returns null while eval_a5_2 is unset; otherwise the map's entry for the node, cast to
        /// the nested record.
        /// </summary>
        internal virtual eval_x.eval_a vmethod_4(eval_c4 node) {
            if (eval_a5_2 != null) {
                return (eval_x.eval_a) eval_a5_2.eval_s(node);
            }
            return null;
        }

        internal virtual void vmethod_5() {
            eval_b0_0.eval_a(eval_a5_2);
            eval_b0_0.eval_a(eval_a5_1);
        }

        /// <summary>
        /// Record returned by vmethod_4. The constructor creates all four eval_o fields, so none
        /// starts null, while the eval_c4 field starts null.
        /// </summary>
        internal class eval_a {
            internal eval_o eval_o_0;
            internal eval_o eval_o_1;
            internal eval_o eval_o_2;
            internal eval_o eval_o_3;
            internal eval_c4 eval_c4_0;

            internal eval_a() {
                eval_o_0 = new eval_o();
                eval_o_1 = new eval_o();
                eval_o_2 = new eval_o();
                eval_o_3 = new eval_o();
            }
        }
    }
}
