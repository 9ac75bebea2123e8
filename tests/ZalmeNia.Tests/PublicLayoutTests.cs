/*
 * Checks the public layout pieces on graphs made by LayoutEngineTests.Build, with AssertApart
 * reached through the static import. The pieces are DFS completion order, topological layering
 * that reverses a cycle link, the circle cluster and density layouts, and the normalizing stage.
 * The normalizing stage runs ConstraintProbe as its core layouter, and the probe records the port
 * constraint map it is handed. The last tests cover grid packing, longest path, LinkedList copying
 * and retaining, and dragging an orthogonal link.
 */
using System;
using System.Windows;
using ZalmeNia.Core;
using Xunit;
using static ZalmeNia.Tests.LayoutEngineTests;

namespace ZalmeNia.Tests
{
    public class PublicLayoutTests
    {
        [Fact]
        public void DfsOrderingListsNodesInCompletionOrder()
        {
            eval_cm graph = new eval_cm();
            eval_c4[] n = Build(graph, 4, 0, 1, 0, 2, 1, 3);
            // The search goes 0, 1, 3: node 3 finishes first, then node 1, then node 2 is visited
            // and finishes, and node 0 finishes last.
            Assert.Equal(new object[] { n[3], n[1], n[2], n[0] }, DfsOrdering.completionOrder(graph).ToArray());
        }

        // Rule: a cycle with no source node is still numbered whole, the link closing it skipped.
        [Fact]
        public void DfsOrderingCoversCycleWithoutSource()
        {
            eval_cm graph = new eval_cm();
            eval_c4[] n = Build(graph, 3, 0, 1, 1, 2, 2, 0);
            // The search enters the cycle at node 0 and goes 0, 1, 2. The link 2→0 meets a node
            // already on the path, so the nodes finish as 2, 1, 0.
            Assert.Equal(new object[] { n[2], n[1], n[0] }, DfsOrdering.completionOrder(graph).ToArray());
        }

        [Fact]
        public void TopologicalLayererFollowsLinksAndReversesTheCycle()
        {
            eval_cm graph = new eval_cm();
            eval_c4[] n = Build(graph, 4, 0, 1, 1, 2, 2, 0, 2, 3);
            INodeMap layers = graph.eval_n();
            eval_o reversed = new eval_o();
            // The expected count of 4 matches the four layers 0 to 3 that the loop below checks
            // node by node.
            Assert.Equal(4, new TopologicalLayerer().Analyze(graph, layers, reversed));
            for (int i = 0; i < 4; i++)
            {
                Assert.Equal(i, layers.eval_t(n[i]));
            }
            Assert.Equal(1, reversed.Size());
            // The single reversed entry gives n[0] through eval_d and n[2] through eval_a, the two
            // ends of the cycle-closing link 2→0.
            Assert.Same(n[0], reversed.eval_d().eval_d());
            Assert.Same(n[2], reversed.eval_d().eval_a());
        }

        [Fact]
        public void CircleClusterLayouterKeepsTreeNodesApart()
        {
            eval_cm graph = new eval_cm();
            // The links 1→0 and 2→0 lead into node 0, and node 0 then branches to nodes 3 and 4,
            // with node 3 branching to 5, 6 and 7.
            eval_c4[] n = Build(graph, 8, 1, 0, 2, 0, 0, 3, 0, 4, 3, 5, 3, 6, 3, 7);
            new EvenlyDistributedCircleClusterLayouter().eval_z(graph);
            AssertApart(graph, n);
            // The links into 0 point at the root only while it is laid out.
            Assert.Equal(2, n[0].eval_a());
        }

        // Rule: only a tree is laid out.
        [Fact]
        public void CircleClusterLayouterRejectsCycle()
        {
            eval_cm graph = new eval_cm();
            Build(graph, 3, 0, 1, 1, 2, 2, 0);
            EvenlyDistributedCircleClusterLayouter layouter = new EvenlyDistributedCircleClusterLayouter();
            // eval_ao reports false for the cycle, and eval_ap on the same graph throws
            // ArgumentException instead of laying it out.
            Assert.False(layouter.eval_ao(graph));
            Assert.Throws<ArgumentException>(() => layouter.eval_ap(graph));
        }

        [Fact]
        public void DensityLayoutPlacesAllNodes()
        {
            eval_cm graph = new eval_cm();
            eval_c4[] n = Build(graph, 4, 0, 1, 1, 2, 2, 0, 2, 3);
            new DensityLayoutImpl().eval_z(graph);
            AssertApart(graph, n);
        }

        // Job: the core layouter runs with the port constraints wrapped, and the graph gets its own
        // providers back afterwards.
        [Fact]
        public void NormalizingStageWrapsConstraintsForCoreAndRestoresThem()
        {
            eval_cm graph = new eval_cm();
            eval_c4[] n = Build(graph, 2, 0, 1);
            eval_dg link = graph.vmethod_5().imethod_4();
            IEdgeMap constraints = graph.eval_h();
            ap side = ap.eval_a((sbyte)1);
            // Only the single link 0→1 gets a value, the side from ap.eval_a(1). The probe later
            // reads that same value through whatever map the stage hands it.
            constraints.eval_ak(link, side);
            graph.eval_a(eval_bg.object_2, constraints);
            ConstraintProbe probe = new ConstraintProbe(link);
            NormalizingLayoutStage stage = new NormalizingLayoutStage();
            stage.eval_a8(probe);
            stage.eval_z(graph);
            Assert.NotNull(probe.Seen);
            // The probe saw a map that is not the original, yet it held the same side value for
            // the link. The graph then holds its own object_2 map again and no object_3 map.
            Assert.NotSame(constraints, probe.Seen);
            Assert.Same(side, probe.Value);
            Assert.Same(constraints, graph.eval_b(eval_bg.object_2));
            Assert.Null(graph.eval_b(eval_bg.object_3));
        }

        // Rule: the grid packing of boxes wider than the layout puts one box in each row.
        [Fact]
        public void GridPackingOfWideBoxesCountsOneRowEach()
        {
            // Each box is 100 wide and 10 high, and the call is given 1 as its last argument,
            // which leads to one row per box.
            eval_a8[] boxes = { new eval_a8(0, 0, 100, 10), new eval_a8(0, 0, 100, 10) };
            eval_a8 bounds = eval_a8.eval_a();
            Assert.Equal(2, eval_ba.eval_b(boxes, ref bounds, 1));
            // The expected 10 equals the height of the first box.
            Assert.Equal(10, boxes[1].method_2());
        }

        [Fact]
        public void LongestPathRunsThroughTheTreeAndIsEmptyWithoutNodes()
        {
            eval_cm graph = new eval_cm();
            // The longest runs here, 0→1→2 and 0→1→3, both take two links, which matches the
            // expected count of 2.
            Build(graph, 4, 0, 1, 1, 2, 1, 3);
            Assert.Equal(2, eval_cd.eval_a(graph).Count);
            Assert.Empty(eval_cd.eval_a(new eval_cm()));
        }

        [Fact]
        public void LinkedListCopiesFromTheGivenIndexAndRetainsAnotherListsElements()
        {
            LinkedList list = new LinkedList(new object[] { "a", "b", "c" });
            object[] array = { "x", null, null, null, "y" };
            // Copying starts at index 1, so slots 1 to 3 get a, b and c, while "x" at 0 and "y" at
            // 4 stay.
            list.CopyToArray(array, 1);
            Assert.Equal(new object[] { "x", "a", "b", "c", "y" }, array);
            list.RetainAll(new LinkedList(new object[] { "c", "a" }));
            // The result keeps the list's own order a, c, not the order c, a of the list passed
            // in.
            Assert.Equal(new object[] { "a", "c" }, list.ToArray());
        }

        // Rule: an orthogonal link dragged to a point above its nodes, within their width, runs
        // vertically.
        [Fact]
        public void OrthogonalLinkDraggedAboveItsNodesTurnsVertical()
        {
            Link link = new Link(new Node(), new Node());
            // The point (50, −100) lies above both rects, whose tops are 0 and 300. Its X of 50
            // lies inside the span from 0 to 220 that the two rects cover.
            LinkRouterHelper.SetControlPoint(new Point(50, -100), new Rect(0, 0, 20, 20), new Rect(200, 300, 20, 20), "orthogonal", link);
            Assert.Equal("orthogonal.vertical", link.GetStyle<string>("link.type"));
        }

        /// <summary>
        /// Stands in as the core layouter: eval_y always accepts the graph, and eval_z records the
        /// object_2 map and the value for one link. Seen stays null unless eval_z runs, so a
        /// non-null Seen shows the stage called it.
        /// </summary>
        private sealed class ConstraintProbe : ILayouter
        {
            private readonly eval_dg link;
            internal IValueReader Seen;
            internal object Value;

            internal ConstraintProbe(eval_dg link)
            {
                this.link = link;
            }

            public bool eval_y(eval_b0 graph)
            {
                return true;
            }

            public void eval_z(eval_b0 graph)
            {
                Seen = graph.eval_b(eval_bg.object_2);
                Value = Seen.eval_s(link);
            }
        }
    }
}
