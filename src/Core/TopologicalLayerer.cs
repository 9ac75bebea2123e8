using System;

namespace ZalmeNia.Core  {

/// <summary>
/// 按拓扑次序分层，并反转指向上层的连线
/// </summary>
    public class TopologicalLayerer : ILayerer
    {
        public virtual int assignLayers(IDataBox graph, INodeMap layerMap, LinkList reversedLinks)
        {
            int layerCount = assignTopologicalLayers(graph, layerMap);
            collectReversedLinks(graph, layerMap, reversedLinks);
            return layerCount;
        }

        internal virtual int assignTopologicalLayers(Graph graph, INodeMap layerMap)
        {
            ElementList order = DfsOrdering.completionOrder(graph);
            // Reversed completion order puts sources before their targets in acyclic graphs; on a
            // cycle, a predecessor may still be -1 and so adds nothing.
            order.reverse();
            int maxLayer = 0;
            IElementCursor cursor = order.elements();
            while (cursor.ok())
            {
                layerMap.setInt(cursor.element(), -1);
                cursor.next();
            }
            IElementCursor orderCursor = order.elements();
            while (orderCursor.ok())
            {
                IElement element = orderCursor.element();
                int layer = -1;
                IElementCursor predecessorCursor = element.predecessors();
                while (predecessorCursor.ok())
                {
                    // A node lies one layer below its deepest already-layered predecessor; with no
                    // predecessors it gets layer 0.
                    layer = Math.Max(layer, layerMap.getInt(predecessorCursor.element()));
                    predecessorCursor.next();
                }
                layerMap.setInt(element, layer + 1);
                maxLayer = Math.Max(maxLayer, layer + 1);
                orderCursor.next();
            }
            // Returns the number of layers, one more than the highest index.
            return maxLayer + 1;
        }

        private void collectReversedLinks(Graph graph, INodeMap layerMap, LinkList reversedLinks)
        {
            reversedLinks.addAll(reverseBackwardLinks(graph, layerMap));
        }

        public static LinkList reverseBackwardLinks(Graph graph, INodeMap layerMap)
        {
            LinkList reversed = new LinkList();
            ILinkCursor cursor = graph.links();
            while (cursor.ok())
            {
                ILink link = cursor.link();
                // Only links from a higher layer to a lower one are flipped; links within the same
                // layer are left as they are.
                if (layerMap.getInt(link.source()) > layerMap.getInt(link.target()))
                {
                    // The graph is changed in place; the returned list lets the caller undo the
                    // reversal later.
                    graph.reverseLink(link);
                    reversed.addLink(link);
                }
                cursor.next();
            }
            return reversed;
        }
    }
}
