/*
 * Finds a longest path in a graph and returns it as a list of edges. DepthSearch records, for each
 * node, its two deepest branches through different edges. The node with the largest sum of those
 * two depths becomes the center, and the path is rebuilt by following longestEdge links outward
 * from it. Records are indexed by node.vmethod_5(), so those indices must be below the graph's
 * node count.
 */
using eval_q = ZalmeNia.Core.INodeCursor;
namespace ZalmeNia.Core
{
   public class eval_cd
   {
      public static eval_o eval_a(al graph)
      {
         int index;
         // One record per node, all starting at depth 0 with null edges.
         eval_cd.NodeDepth[] depths = new eval_cd.NodeDepth[graph.eval_i()];
         for (index = 0; index < depths.Length; index++)
         {
            depths[index] = new eval_cd.NodeDepth();
         }
         eval_dg edge;
         eval_c4 center, node;
         eval_dg branchEdge;
         eval_q cursor;
         eval_o result;
         eval_b1 search = new eval_cd.DepthSearch(depths);
         search.eval_b(false);
         search.vmethod_0(graph);
         int longest = -1;
         center = null;
         cursor = graph.vmethod_4();
         while (cursor.imethod_0())
         {
            node = (eval_c4)cursor.imethod_5();
            eval_cd.NodeDepth depth = depths[node.vmethod_5()];
            // The sum is the length, in edges, of the path through this node along its two stored
            // branches. Only a strictly larger sum replaces the center, so on a tie the node found
            // first is kept.
            if (depth.longestDepth + depth.secondDepth > longest)
            {
               longest = depth.longestDepth + depth.secondDepth;
               center = node;
            }
            cursor.imethod_1();
         }
         result = new eval_o();
         // A graph without nodes has no path.
         if (center == null)
         {
            return result;
         }
         // The first half runs from the center along longestEdge links. Each edge is added at the
         // front, so the list begins at the far end of the longest branch.
         node = center;
         edge = depths[node.vmethod_5()].longestEdge;
         while (edge != null)
         {
            result.AddFirst((object)edge);
            node = edge.eval_a(node);
            edge = depths[node.vmethod_5()].longestEdge;
         }
         node = center;
         // The second half starts with the center's secondEdge and then follows longestEdge links,
         // appending each edge. For a center with depths 2 and 1, the result has 3 edges running
         // end to end through it.
         branchEdge = depths[node.vmethod_5()].secondEdge;
         while (branchEdge != null)
         {
            result.AddLast((object)branchEdge);
            node = branchEdge.eval_a(node);
            branchEdge = depths[node.vmethod_5()].longestEdge;
         }
         return result;
      }
      public eval_cd()
      {
      }
      private class DepthSearch:eval_b1
      {
         private eval_cd.NodeDepth[] depths;
         public DepthSearch(eval_cd.NodeDepth[] nodeDepths)
         {
            this.SetDepths(nodeDepths);
         }
         private void SetDepths(eval_cd.NodeDepth[] nodeDepths)
         {
            this.depths = nodeDepths;
         }
         /// <summary>
         /// Feeds node's depth to the node at the other end of edge. node's longestDepth + 1 either
         /// becomes the opposite node's best branch, pushing the old best down to second, or,
         /// failing that, its second branch. Example: an opposite node with longest 1 via e1, fed
         /// from a node of longest 2, ends with longest 3 via edge and second 1 via e1.
         /// </summary>
         protected internal override void eval_x(eval_dg edge, eval_c4 node)
         {
            eval_c4 opposite = edge.eval_a(node);
            eval_cd.NodeDepth oppositeDepth = this.depths[opposite.vmethod_5()];
            eval_cd.NodeDepth nodeDepth = this.depths[node.vmethod_5()];
            if (nodeDepth.longestDepth + 1 > oppositeDepth.longestDepth)
            {
               oppositeDepth.secondDepth = oppositeDepth.longestDepth;
               oppositeDepth.secondEdge = oppositeDepth.longestEdge;
               oppositeDepth.longestDepth = nodeDepth.longestDepth + 1;
               oppositeDepth.longestEdge = edge;
               return;
            }
            if (nodeDepth.longestDepth + 1 > oppositeDepth.secondDepth)
            {
               oppositeDepth.secondDepth = nodeDepth.longestDepth + 1;
               oppositeDepth.secondEdge = edge;
            }
         }
      }
      private class NodeDepth
      {
         internal eval_dg longestEdge;
         internal eval_dg secondEdge;
         internal int longestDepth;
         internal int secondDepth;
      }
   }
}
