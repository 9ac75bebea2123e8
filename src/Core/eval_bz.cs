/*
 * Hides nodes and edges of a graph for a while and puts them back. vmethod_0 hides one node after
 * all of its edges, pushing both onto stacks, and eval_b applies it to every node. eval_c restores
 * nodes first and edges second, so each restored edge finds its endpoints already present. Two
 * static helpers add or remove the edges of a cursor, together with their endpoints, on any graph.
 */
using eval_b9 = ZalmeNia.Core.IEdgeCursor;
using eval_l = ZalmeNia.Core.YValuesLinkedList;
using eval_q = ZalmeNia.Core.INodeCursor;
using System.Runtime.CompilerServices;
namespace ZalmeNia.Core
{
   public class eval_bz
   {
      private al graph;
      /// <summary>
      /// Hidden edges; eval_d pops and restores them.
      /// </summary>
      protected internal eval_o kw;
      /// <summary>
      /// Hidden nodes; eval_a pops and restores them.
      /// </summary>
      protected internal eval_l kx;
      public eval_bz(al graphToEdit)
      {
         graph = graphToEdit;
         kw = new eval_o();
         kx = new eval_l();
      }
      public virtual void eval_b()
      {
         eval_q cursor = graph.vmethod_4();
         while (cursor.imethod_0())
         {
            vmethod_0(cursor.imethod_5());
            cursor.imethod_1();
         }
      }
      public virtual void eval_c()
      {
         this.eval_a();
         this.eval_d();
      }
      public virtual void eval_a()
      {
         while (!kx.IsEmpty())
         {
            eval_c4 node = kx.RemoveFirstValue();
            // Only nodes the graph no longer contains are re-inserted, so a node already put back
            // by other means is not added twice.
            if (!graph.eval_l(node))
            {
               this.eval_b(node);
            }
         }
      }
      public virtual void eval_d()
      {
         while (!kw.IsEmpty())
         {
            eval_dg edge = (eval_dg)kw.eval_b();
            // Edges the graph already holds are skipped for the same reason.
            if (!graph.eval_o(edge))
            {
               this.eval_a(edge);
            }
         }
      }
      public virtual void vmethod_0(eval_c4 node)
      {
         // Each edge is pushed before it is hidden, and the node itself is hidden last, so eval_d
         // can bring every edge back.
         eval_b9 edgeCursor = node.vmethod_6();
         while (edgeCursor.imethod_0())
         {
            kw.Push(edgeCursor.imethod_4());
            graph.vmethod_0(edgeCursor.imethod_4());
            edgeCursor.imethod_1();
         }
         kx.Push(node);
         graph.vmethod_1(node);
      }
      /// <summary>
      /// Adds every edge of the cursor to targetGraph, first inserting any endpoint it lacks. Edges
      /// it already holds are left as they are.
      /// </summary>
      public static void eval_b(al targetGraph, eval_b9 edgeCursor)
      {
         edgeCursor.eval_d();
         while (edgeCursor.imethod_0())
         {
            eval_dg edge = (eval_dg)edgeCursor.imethod_4();
            if (!targetGraph.eval_l(edge.eval_d()))
            {
               targetGraph.eval_m(edge.eval_d());
            }
            if (!targetGraph.eval_l(edge.eval_a()))
            {
               targetGraph.eval_m(edge.eval_a());
            }
            if (!targetGraph.eval_o(edge))
            {
               targetGraph.eval_p(edge);
            }
            edgeCursor.imethod_1();
         }
      }
      /// <summary>
      /// Removes each cursor edge that targetGraph holds. Any endpoint whose degree has dropped to
      /// 0 is removed as well.
      /// </summary>
      public static void eval_a(al targetGraph, eval_b9 edgeCursor)
      {
         edgeCursor.eval_d();
         while (edgeCursor.imethod_0())
         {
            eval_dg edge = (eval_dg)edgeCursor.imethod_4();
            if (targetGraph.eval_o(edge))
            {
               targetGraph.vmethod_0(edge);
            }
            if (edge.eval_d().eval_j() == 0)
            {
               targetGraph.vmethod_1(edge.eval_d());
            }
            if (edge.eval_a().eval_j() == 0)
            {
               targetGraph.vmethod_1(edge.eval_a());
            }
            edgeCursor.imethod_1();
         }
      }
      /// <summary>
      /// eval_d and eval_a restore items through these two methods, so a subclass can change how
      /// they go back in.
      /// </summary>
      protected internal virtual void eval_a(eval_dg edge)
      {
         graph.eval_p(edge);
      }
      protected internal virtual void eval_b(eval_c4 node)
      {
         graph.eval_m(node);
      }
   }
}
