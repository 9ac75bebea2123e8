/*
 * Tree helpers built on the eval_b1 search. eval_d reports whether a search sees nothing but tree
 * edges. eval_c picks a root: the single node with eval_a() of 0, else the single node with
 * eval_k() of 0, else the top-scoring node. smethod_0 scores each node by the pairs of other nodes
 * it separates, walking out-edges below a root. eval_a(graph, root) first applies eval_k to the
 * collected tree edges, and eval_a(graph, valueMap) applies it to the same edges once more after
 * scoring.
 */
using eval_a5 = ZalmeNia.Core.INodeMap;
using eval_b9 = ZalmeNia.Core.IEdgeCursor;
using eval_q = ZalmeNia.Core.INodeCursor;
namespace ZalmeNia.Core
{
   public class eval_s
   {
      public static bool eval_d(al graph)
      {
         eval_s.at search = new eval_s.at();
         search.vmethod_0(graph);
         // bool_2 starts true and is cleared by any edge reported with treeEdge false and by any
         // eval_aj call.
         return search.bool_2;
      }
      public static eval_c4 eval_c(al graph)
      {
         eval_q cursor = (eval_q)graph.vmethod_4();
         eval_c4 candidate = null;
         // candidate keeps the last matching node, and it is used only when exactly one node
         // matched.
         int count = 0;
         cursor.eval_d();
         while (cursor.imethod_0())
         {
            if (((eval_c4)cursor.imethod_5()).eval_a() == 0)
            {
               candidate = (eval_c4)cursor.imethod_5();
               count++;
            }
            cursor.imethod_1();
         }
         if (count == 1)
         {
            return candidate;
         }
         count = 0;
         cursor.eval_d();
         while (cursor.imethod_0())
         {
            if (((eval_c4)cursor.imethod_5()).eval_k() == 0)
            {
               candidate = (eval_c4)cursor.imethod_5();
               count++;
            }
            cursor.imethod_1();
         }
         if (count == 1)
         {
            return candidate;
         }
         // Neither test found a single node, so the highest score decides.
         return eval_s.eval_a(graph);
      }
      public static eval_o eval_b(al graph)
      {
         // Returns the edges that eval_a(graph, root) applied eval_k to, for the root eval_c
         // picks. Here that step is not applied a second time.
         return eval_s.eval_a(graph, eval_s.eval_c(graph));
      }
      public static eval_c4 eval_a(al graph)
      {
         int[] ranks = new int[graph.eval_i()];
         // Scores are written into a plain int array wrapped as a node map; only the best node is
         // returned.
         eval_a5 rankMap = eval_b7.eval_b(ranks);
         return eval_s.eval_a(graph, rankMap);
      }
      public static eval_c4 eval_a(al graph, eval_a5 valueMap)
      {
         eval_c4 root = graph.eval_j();
         eval_c4[] best = new eval_c4[1];
         int[] subtreeSizes = new int[graph.eval_i()];
         int index;
         eval_b9 edgeCursor;
         eval_o reversedEdges = eval_s.eval_a(graph, root);
         for (index = 0; index < subtreeSizes.Length; index++)
         {
            subtreeSizes[index] = -1;
         }
         // Starting the maximum at −1 lets a node scoring 0 become best. best is a one-element
         // array so the recursion can write to it.
         eval_s.smethod_0(root, valueMap, best, subtreeSizes, -1);
         edgeCursor = reversedEdges.vmethod_9();
         while (edgeCursor.imethod_0())
         {
            graph.eval_k(edgeCursor.imethod_4());
            edgeCursor.imethod_1();
         }
         return best[0];
      }
      /// <summary>
      /// Post-order walk over each node's out-edges, starting from eval_h and moving on through
      /// eval_b, into the child edge.eval_a(). It fills subtreeSizes and returns the largest score
      /// seen so far.
      /// </summary>
      private static int smethod_0(eval_c4 node, eval_a5 valueMap, eval_c4[] best, int[] subtreeSizes, int maxValue)
      {
         int descendants = 0;
         eval_dg edge, otherEdge;
         eval_c4 otherChild;
         int value;
         eval_c4 child;
         for (edge = node.eval_h(); edge != null; edge = edge.eval_b())
         {
            child = edge.eval_a();
            int childMax = eval_s.smethod_0(child, valueMap, best, subtreeSizes, maxValue);
            if (childMax > maxValue)
            {
               maxValue = childMax;
            }
            descendants += subtreeSizes[child.vmethod_5()];
         }
         // The score counts pairs with one end below node and the other among the n − 1 −
         // descendants nodes elsewhere, plus pairs in different child subtrees, with n from
         // node.eval_l().vmethod_2(). For a chain a→b→c with n 3: c scores 0, b scores 1·(3−1−1) =
         // 1, a scores 2·0 = 0, so b is best.
         value = descendants * (node.eval_l().vmethod_2() - 1 - descendants);
         for (edge = node.eval_h(); edge != null; edge = edge.eval_b())
         {
            child = edge.eval_a();
            for (otherEdge = edge.eval_b(); otherEdge != null; otherEdge = otherEdge.eval_b())
            {
               otherChild = otherEdge.eval_a();
               value += subtreeSizes[child.vmethod_5()] * subtreeSizes[otherChild.vmethod_5()];
            }
         }
         valueMap.imethod_0(node, value);
         subtreeSizes[node.vmethod_5()] = descendants + 1;
         // A strict comparison, so on a tie the node finished first stays best.
         if (value > maxValue)
         {
            maxValue = value;
            best[0] = node;
         }
         return maxValue;
      }
      public static eval_o eval_a(al graph, eval_c4 root)
      {
         eval_o result = new eval_o();
         eval_b1 search = new eval_s.TreeEdgeCollector(result);
         search.eval_b(false);
         search.vmethod_1(graph, root);
         eval_b9 edgeCursor = result.vmethod_9();
         while (edgeCursor.imethod_0())
         {
            graph.eval_k(edgeCursor.imethod_4());
            edgeCursor.imethod_1();
         }
         return result;
      }
      public eval_s()
      {
      }
      private class TreeEdgeCollector:eval_b1
      {
         private eval_o edges;
         public TreeEdgeCollector(eval_o collected)
         {
            this.SetEdges(collected);
         }
         private void SetEdges(eval_o collected)
         {
            this.edges = collected;
         }
         protected internal override void eval_ai(eval_dg edge, eval_c4 node, bool treeEdge)
         {
            // Only tree edges reported from their eval_d end are kept; these are the edges that
            // eval_a(graph, root) applies eval_k to.
            if (treeEdge && (object)edge.eval_d() == (object)node)
            {
               this.edges.Push(edge);
            }
         }
      }
      internal class at:eval_b1
      {
         internal bool bool_2;
         protected internal override void eval_ai(eval_dg edge, eval_c4 node, bool treeEdge)
         {
            if (!treeEdge)
            {
               this.bool_2 = false;
            }
         }
         protected internal override void eval_aj(eval_c4 node)
         {
            this.bool_2 = false;
         }
         internal at()
         {
            this.bool_2 = true;
            this.eval_b(false);
         }
      }
   }
}
