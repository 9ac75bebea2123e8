/*
 * Checks the layouters on small graphs built by Build, each with its nodes sized 30 by 20. Each
 * test runs a layouter's eval_z or eval_ap on the graph and then reads node positions back with
 * eval_d. The checks are that nodes keep apart, that positions follow link direction, and that
 * siblings share a row. The last tests check parts the layouters rely on: the convex hull helper,
 * edge lists after a link is removed, and parallel edge bends.
 */
using System;
using ZalmeNia.Core;
using Xunit;

namespace ZalmeNia.Tests
{
    public class LayoutEngineTests
    {
        // Builds a graph the way the auto layouter's model does: sized nodes, then links.
        internal static eval_c4[] Build(eval_cm graph, int count, params int[] links)
        {
            // Links are read in pairs from the links array, so (0, 1, 0, 2) makes the links 0→1
            // and 0→2. An odd-length array would read past its end at links[i + 1].
            eval_c4[] nodes = new eval_c4[count];
            for (int i = 0; i < count; i++)
            {
                nodes[i] = graph.eval_bk();
                graph.eval_bs(nodes[i], 30, 20);
            }
            for (int i = 0; i < links.Length; i += 2)
            {
                graph.eval_bi(nodes[links[i]], nodes[links[i + 1]]);
            }
            return nodes;
        }

        /// <summary>
        /// Two nodes pass if they differ by at least 30 in X or at least 20 in Y. These are the
        /// numbers Build passes to eval_bs, so a pair close on both axes fails with its indices
        /// named in the message.
        /// </summary>
        internal static void AssertApart(eval_cm graph, eval_c4[] nodes)
        {
            for (int i = 0; i < nodes.Length; i++)
                for (int j = i + 1; j < nodes.Length; j++)
                {
                    Vector2d a = graph.eval_d(nodes[i]), b = graph.eval_d(nodes[j]);
                    Assert.True(Math.Abs(a.X - b.X) >= 30 || Math.Abs(a.Y - b.Y) >= 20, "nodes " + i + " and " + j + " overlap");
                }
        }

        [Fact]
        public void TreeLayoutPutsChildrenBelowParentWithoutOverlap()
        {
            eval_cm graph = new eval_cm();
            // The links 0→1, 0→2 and 1→3 give a tree rooted at node 0, with siblings 1 and 2 and a
            // grandchild 3.
            eval_c4[] nodes = Build(graph, 4, 0, 1, 0, 2, 1, 3);
            new eval_a9().eval_z(graph);
            Assert.True(graph.eval_d(nodes[1]).Y > graph.eval_d(nodes[0]).Y);
            Assert.True(graph.eval_d(nodes[3]).Y > graph.eval_d(nodes[1]).Y);
            Assert.Equal(graph.eval_d(nodes[1]).Y, graph.eval_d(nodes[2]).Y);
            AssertApart(graph, nodes);
        }

        [Fact]
        public void TreeLayoutLaysOutEachTreeOfAForestApart()
        {
            eval_cm graph = new eval_cm();
            // Node 3 has no link to nodes 0 to 2, so the links 0→1, 0→2 and 3→4 make two separate
            // trees.
            eval_c4[] nodes = Build(graph, 5, 0, 1, 0, 2, 3, 4);
            new eval_a9().eval_z(graph);
            Assert.True(graph.eval_d(nodes[4]).Y > graph.eval_d(nodes[3]).Y);
            AssertApart(graph, nodes);
        }

        [Fact]
        public void SymmetryLayoutKeepsNodesApart()
        {
            eval_cm graph = new eval_cm();
            // The links 0→1→2→3→0 form a single four-node cycle.
            eval_c4[] nodes = Build(graph, 4, 0, 1, 1, 2, 2, 3, 3, 0);
            new eval_bl().eval_z(graph);
            AssertApart(graph, nodes);
        }

        [Fact]
        public void LayeredLayoutBreaksCycleAndFollowsLinkDirection()
        {
            eval_cm graph = new eval_cm();
            // The link 2→0 closes the cycle 0→1→2. The asserts expect the rows 0, 1, 2, 3 from top
            // to bottom, so that one link is the one that runs upward.
            eval_c4[] nodes = Build(graph, 4, 0, 1, 1, 2, 2, 0, 2, 3);
            new eval_ai().eval_z(graph);
            Assert.True(graph.eval_d(nodes[1]).Y > graph.eval_d(nodes[0]).Y);
            Assert.True(graph.eval_d(nodes[2]).Y > graph.eval_d(nodes[1]).Y);
            Assert.True(graph.eval_d(nodes[3]).Y > graph.eval_d(nodes[2]).Y);
            AssertApart(graph, nodes);
        }

        // A link with no port constraint leaves its node at the bottom and enters at the top, so
        // a chain is laid out straight down.
        [Fact]
        public void LayeredLayoutKeepsAChainStraight()
        {
            eval_cm graph = new eval_cm();
            eval_c4[] nodes = Build(graph, 3, 0, 1, 1, 2);
            new eval_ai().eval_z(graph);
            Assert.Equal(graph.eval_d(nodes[0]).X, graph.eval_d(nodes[1]).X);
            Assert.Equal(graph.eval_d(nodes[1]).X, graph.eval_d(nodes[2]).X);
        }

        // Ports spread a node's links over its sides, so a column of nodes is offset by its ports;
        // nodes side by side in a layer still keep the node distance (20) between them.
        [Fact]
        public void LayeredLayoutKeepsNodeDistanceInALayer()
        {
            eval_cm graph = new eval_cm();
            // The bound of 50 is the node width of 30 plus the node distance of 20, and 1e-6
            // allows for rounding. Only pairs on the same Y are checked, so nodes in different
            // layers may overlap in X.
            eval_c4[] nodes = Build(graph, 7, 0, 3, 0, 5, 1, 5, 2, 3, 2, 4, 3, 4, 4, 5, 4, 6);
            new eval_ai().eval_z(graph);
            for (int i = 0; i < nodes.Length; i++)
                for (int j = i + 1; j < nodes.Length; j++)
                {
                    Vector2d a = graph.eval_d(nodes[i]), b = graph.eval_d(nodes[j]);
                    if (a.Y == b.Y)
                        Assert.True(Math.Abs(a.X - b.X) >= 50 - 1e-6, "nodes " + i + " and " + j + " are " + Math.Abs(a.X - b.X) + " apart");
                }
        }

        // A graph that gives only target port constraints gets no source provider left behind.
        [Fact]
        public void LayeredLayoutHandsBackTheGraphsPortProviders()
        {
            eval_cm graph = new eval_cm();
            eval_c4[] nodes = Build(graph, 3, 0, 1, 0, 2);
            // Only the key eval_bg.object_3 gets a map here. The asserts then show that the layout
            // leaves object_2 empty and puts the very same object_3 map back.
            IEdgeMap targets = graph.eval_h();
            targets.eval_ak(nodes[0].eval_h(), ap.eval_a((sbyte)1));
            graph.eval_a(eval_bg.object_3, targets);
            new eval_ai().eval_z(graph);
            Assert.Null(graph.eval_b(eval_bg.object_2));
            Assert.Same(targets, graph.eval_b(eval_bg.object_3));
        }

        [Fact]
        public void CircleLayoutKeepsNodesApart()
        {
            eval_cm graph = new eval_cm();
            // The links form the five-node cycle 0→1→2→3→4→0, with the chord 0→2 added.
            eval_c4[] nodes = Build(graph, 5, 0, 1, 1, 2, 2, 3, 3, 4, 4, 0, 0, 2);
            new eval_bp().eval_ap(graph);
            AssertApart(graph, nodes);
        }

        [Fact]
        public void RadialTreeLayoutSpreadsChildrenAroundTheRoot()
        {
            eval_cm graph = new eval_cm();
            eval_c4[] nodes = Build(graph, 5, 0, 1, 0, 2, 0, 3, 3, 4);
            new eval_cc().eval_ap(graph);
            AssertApart(graph, nodes);
            Vector2d root = graph.eval_d(nodes[0]);
            // Both bounds start at 0, so a child straight above or below the root (dx = 0) counts
            // for neither side. The check needs one child with negative dx and one with positive
            // dx.
            double left = 0, right = 0;
            for (int i = 1; i <= 3; i++)
            {
                double dx = graph.eval_d(nodes[i]).X - root.X;
                left = Math.Min(left, dx);
                right = Math.Max(right, dx);
            }
            Assert.True(left < 0 && right > 0, "children all on one side");
        }

        [Fact]
        public void ConvexHullDropsInnerAndDuplicatePoints()
        {
            // The points are a 4 by 4 square plus three extras. The extras are the inner point
            // (2,2), a second copy of the corner (4,0), and (2,0), which lies on the bottom edge
            // between (0,0) and (4,0).
            LinkedList points = new LinkedList(new object[] {
                new Vector2d(0, 0), new Vector2d(4, 0), new Vector2d(4, 4), new Vector2d(0, 4),
                new Vector2d(2, 2), new Vector2d(4, 0), new Vector2d(2, 0) });
            LinkedList hull = eval_bg.smethod_1(points);
            // Four points means only the square's corners remain: the duplicate corner is kept
            // once, and both the inner point and the edge point are gone.
            Assert.Equal(4, hull.Count);
            Assert.DoesNotContain(new Vector2d(2, 2), hull.ToArray());
            Assert.DoesNotContain(new Vector2d(2, 0), hull.ToArray());
        }

        private static int Walk(IEdgeCursor cursor)
        {
            int count = 0;
            // The walk stops after 10 steps, so a list that loops back on itself returns 10
            // instead of hanging the test.
            for (; cursor.imethod_0() && count < 10; cursor.imethod_1())
            {
                count++;
            }
            return count;
        }

        [Fact]
        public void RemovingALinkNextToASelfLoopKeepsBothListsWhole()
        {
            eval_cm graph = new eval_cm();
            // The links are the self loop 0→0, then 0→1 and 2→0. The link taken from node 2 is the
            // one removed next.
            eval_c4[] nodes = Build(graph, 3, 0, 0, 0, 1, 2, 0);
            eval_dg incoming = nodes[2].eval_h();
            graph.eval_l(incoming);
            // After the removal node 0 keeps the self loop and the link to node 1. The three
            // cursors are expected to give 2, 1 and 3 entries, and any walk of 10 would show a
            // broken list.
            Assert.Equal(2, Walk(nodes[0].eval_n()));
            Assert.Equal(1, Walk(nodes[0].eval_c()));
            Assert.Equal(3, Walk(nodes[0].vmethod_6()));
        }

        // An edge routed beside a bent one bends where the shifted segments cross: a horizontal
        // segment followed by a sloped one still meets, and a bend on a straight run adds none.
        [Fact]
        public void ParallelRoutingBendsWhereTheShiftedSegmentsCross()
        {
            eval_cm graph = new eval_cm();
            eval_c4[] nodes = Build(graph, 3);
            // The nodes go to (0,0), (20,10) and (20,20). With the bend (10,0), the reference edge
            // runs horizontally and then at slope 1 along y = x − 10.
            graph.eval_br(nodes[0], 0, 0);
            graph.eval_br(nodes[1], 20, 10);
            graph.eval_br(nodes[2], 20, 20);
            eval_dg reference = graph.eval_bi(nodes[0], nodes[1]);
            graph.eval_a(reference, new eval_cg(new System.Collections.Generic.List<object> { new Vector2d(10, 0) }));
            eval_dg edge = graph.eval_bi(nodes[0], nodes[1]);
            eval_ba.eval_a(graph, reference, edge, 2);
            Assert.Equal(1, graph.eval_h(edge).eval_n());
            Vector2d bend = graph.eval_h(edge).eval_m(0);
            // The bend must lie 2 from the line y = 0 and 2 from the line y = x − 10, which is
            // where both shifted segments cross. With Y = 2, for example, |X − 12| = 2√2, about
            // 2.83.
            Assert.True(Math.Abs(Math.Abs(bend.Y) - 2) < 1e-9, "bend " + bend.X + "," + bend.Y);
            Assert.True(Math.Abs(Math.Abs(bend.X - bend.Y - 10) / Math.Sqrt(2) - 2) < 1e-9, "bend " + bend.X + "," + bend.Y);

            reference = graph.eval_bi(nodes[0], nodes[2]);
            // The bend (10,10) lies on the straight run from (0,0) to (20,20). Both shifted
            // segments are then the same line and never cross, so the edge gets no bend.
            graph.eval_a(reference, new eval_cg(new System.Collections.Generic.List<object> { new Vector2d(10, 10) }));
            edge = graph.eval_bi(nodes[0], nodes[2]);
            eval_ba.eval_a(graph, reference, edge, 2);
            Assert.Equal(0, graph.eval_h(edge).eval_n());
        }
    }
}
