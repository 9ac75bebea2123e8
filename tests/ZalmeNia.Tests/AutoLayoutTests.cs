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
            eval_c4[] n = new eval_c4[5];
            for (int i = 0; i < n.Length; i++)
            {
                n[i] = graph.eval_bk();
                graph.eval_bs(n[i], 30, 20);
            }
            int[] links = { 0, 1, 1, 2, 2, 0, 2, 3, 3, 4 };
            for (int i = 0; i < links.Length; i += 2)
            {
                graph.eval_bi(n[links[i]], n[links[i + 1]]);
            }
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
    }
}
