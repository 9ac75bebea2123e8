/*
 * Gives every graph element a layer number and gathers the links that run from a higher layer to a
 * lower one. Analyze first assigns layers in reversed depth-first completion order. Each element
 * gets one more than the largest layer among its eval_m() elements. All links are then scanned,
 * and each backward link is handed to graph.eval_k and added to the caller's list.
 */
using System;

namespace ZalmeNia.Core  {
    using Graph = al;
    using IDataBox = eval_b0;
    using IElement = eval_c4;
    using IElementCursor = INodeCursor;
    using ILayerer = IGraphAnalyzer;
    using ILink = eval_dg;
    using ILinkCursor = IEdgeCursor;
    using LinkList = eval_o;
    using ElementList = YValuesLinkedList;

/// <summary>
/// 按拓扑次序分层，并反转指向上层的连线
/// </summary>
    public class TopologicalLayerer : ILayerer
    {
        public virtual int Analyze(IDataBox graph, INodeMap layerMap, LinkList reversedLinks)
        {
            int layerCount = assignTopologicalLayers(graph, layerMap);
            collectReversedLinks(graph, layerMap, reversedLinks);
            return layerCount;
        }

        internal virtual int assignTopologicalLayers(Graph graph, INodeMap layerMap)
        {
            ElementList order = DfsOrdering.completionOrder(graph);
            // In reversed completion order, the source of every link comes before its target,
            // except for links that close a cycle.
            order.Reverse();
            int maxLayer = 0;
            // Resetting every layer to -1 means an eval_m() element that has not been handled yet
            // counts as -1 and raises nothing.
            IElementCursor cursor = order.GetValuesIterator();
            while (cursor.imethod_0())
            {
                layerMap.imethod_0(cursor.imethod_5(), -1);
                cursor.imethod_1();
            }
            IElementCursor orderCursor = order.GetValuesIterator();
            while (orderCursor.imethod_0())
            {
                IElement element = orderCursor.imethod_5();
                int layer = -1;
                IElementCursor predecessorCursor = element.eval_m();
                while (predecessorCursor.imethod_0())
                {
                    // If B's eval_m() yields A and C's yields B, the layers are 0, 1 and 2, and
                    // the count returned is 3.
                    layer = Math.Max(layer, layerMap.eval_t(predecessorCursor.imethod_5()));
                    predecessorCursor.imethod_1();
                }
                layerMap.imethod_0(element, layer + 1);
                maxLayer = Math.Max(maxLayer, layer + 1);
                orderCursor.imethod_1();
            }
            return maxLayer + 1;
        }

        private void collectReversedLinks(Graph graph, INodeMap layerMap, LinkList reversedLinks)
        {
            reversedLinks.AddAll(reverseBackwardLinks(graph, layerMap));
        }

        public static LinkList reverseBackwardLinks(Graph graph, INodeMap layerMap)
        {
            LinkList reversed = new LinkList();
            ILinkCursor cursor = graph.vmethod_5();
            while (cursor.imethod_0())
            {
                ILink link = cursor.imethod_4();
                // Only links whose eval_d() end has the higher layer are collected; links between
                // equal layers are left as they are.
                if (layerMap.eval_t(link.eval_d()) > layerMap.eval_t(link.eval_a()))
                {
                    graph.eval_k(link);
                    reversed.Add(link);
                }
                cursor.imethod_1();
            }
            return reversed;
        }
    }
}
