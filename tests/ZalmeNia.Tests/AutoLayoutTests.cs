using System;
using ZalmeNia.Core;
using Xunit;

namespace ZalmeNia.Tests
{
    // The round layout itself calls eval_a4 (PresentationCore), which Mono cannot load; this covers
    // the cluster tree it is built on.
    public class AutoLayoutTests
    {
        // Rule: a cut node that only bridges (node 3) gets its own cluster and is joined to the
        // cluster that claimed its neighbour (the triangle holding node 2), without failing.
        [Fact]
        public void RoundLayoutClusterTreeJoinsBridgingCutNode()
        {
            eval_cm graph = new eval_cm();
            LayoutEngineTests.Build(graph, 5, 0, 1, 1, 2, 2, 0, 2, 3, 3, 4);
            eval_aj tree = new eval_aj(graph);
            tree.vmethod_18();
            tree.vmethod_14();
            Assert.Equal(3, tree.eval_i());
            Assert.Equal(2, tree.eval_f());
            INodeCursor clusters = tree.vmethod_4();
            int members = 0;
            while (clusters.imethod_0())
            {
                eval_c4 cluster = clusters.imethod_5();
                members += tree.vmethod_12(cluster).Count;
                if (tree.vmethod_12(cluster).Count == 3)
                {
                    Assert.Equal(3, tree.vmethod_15(cluster).Count);
                }
                clusters.imethod_1();
            }
            Assert.Equal(5, members);
        }

        // Rule: the circle step of "round" orders a cluster that has parallel links, and hands
        // every link back.
        [Fact]
        public void RoundLayoutCircleStepTakesParallelLinks()
        {
            eval_cm graph = new eval_cm();
            eval_c4[] nodes = LayoutEngineTests.Build(graph, 7, 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 0, 1, 2, 0, 6, 4, 5);
            new eval_bp().eval_ap(graph);
            Assert.Equal(10, graph.eval_f());
            LayoutEngineTests.AssertApart(graph, nodes);
        }

        // Rule: "round" measures angles with X negated (Atan2(y, -x)); the radial step places a
        // child cluster in the direction that angle names.
        [Fact]
        public void RoundLayoutPlacesChildClusterTowardsItsAngle()
        {
            eval_cm graph = new eval_cm();
            eval_c4[] nodes = LayoutEngineTests.Build(graph, 2, 0, 1);
            IEdgeMap angles = graph.eval_h();
            // The child should lie towards (-3, 4) from the root.
            angles.eval_al(nodes[0].eval_h(), Math.Atan2(4, 3) * 180 / Math.PI);
            eval_cc layouter = new eval_cc();
            layouter.vmethod_8(angles, graph.eval_n());
            layouter.eval_ap(graph);
            Vector2d root = graph.eval_d(nodes[0]), child = graph.eval_d(nodes[1]);
            double dx = child.X - root.X, dy = child.Y - root.Y;
            Assert.True(dx < 0 && Math.Abs(dx * 4 + dy * 3) < 1e-6, "child at " + dx + ", " + dy);
        }
    }
}
