using System;
using System.Collections.Generic;
using ZalmeNia.Core;
using Xunit;

namespace ZalmeNia.Tests
{
    public class LayoutEngineTests
    {
        // Builds a graph the way the auto layouter's model does: sized nodes, then links.
        private static eval_c4[] Build(eval_cm graph, int count, params int[] links)
        {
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

        private static void AssertApart(eval_cm graph, eval_c4[] nodes)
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
            eval_c4[] nodes = Build(graph, 4, 0, 1, 0, 2, 1, 3);
            new eval_a9().eval_z(graph);
            Assert.True(graph.eval_d(nodes[1]).Y > graph.eval_d(nodes[0]).Y);
            Assert.True(graph.eval_d(nodes[3]).Y > graph.eval_d(nodes[1]).Y);
            Assert.Equal(graph.eval_d(nodes[1]).Y, graph.eval_d(nodes[2]).Y);
            AssertApart(graph, nodes);
        }

        [Fact]
        public void SymmetryLayoutKeepsNodesApart()
        {
            eval_cm graph = new eval_cm();
            eval_c4[] nodes = Build(graph, 4, 0, 1, 1, 2, 2, 3, 3, 0);
            new eval_bl().eval_z(graph);
            AssertApart(graph, nodes);
        }

        [Fact]
        public void LayeredLayoutBreaksCycleAndFollowsLinkDirection()
        {
            eval_cm graph = new eval_cm();
            eval_c4[] nodes = Build(graph, 4, 0, 1, 1, 2, 2, 0, 2, 3);
            new eval_ai().eval_z(graph);
            Assert.True(graph.eval_d(nodes[1]).Y > graph.eval_d(nodes[0]).Y);
            Assert.True(graph.eval_d(nodes[2]).Y > graph.eval_d(nodes[1]).Y);
            Assert.True(graph.eval_d(nodes[3]).Y > graph.eval_d(nodes[2]).Y);
            AssertApart(graph, nodes);
        }
    }
}
