namespace ZalmeNia.Core
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Puts all nodes on one circle centred on (0,0), in the order eval_ao finds, each taking an
	/// arc as long as its diagonal plus a gap. The circle is at least as wide as the largest node,
	/// so few nodes do not crowd each other.
	/// </summary>
	public class eval_bp : eval_cj
	{
		private double gap = 20.0;

		public override bool eval_ao(eval_b0 graph)
		{
			return true;
		}

		public override void eval_ap(eval_b0 graph)
		{
			if (graph.eval_k())
			{
				return;
			}
			List<eval_c4> nodes = new List<eval_c4>();
			List<double> arcs = new List<double>();
			double circumference = 0.0;
			double largest = 0.0;
			// eval_ao takes one link per pair of nodes: the other links of a pair are hidden
			// while it orders the nodes and put back afterwards.
			List<eval_dg> parallel = new List<eval_dg>();
			IEdgeCursor edges = new eval_o(graph.vmethod_5()).vmethod_9();
			while (edges.imethod_0())
			{
				eval_dg edge = edges.imethod_4();
				if (edge.eval_d().eval_b(edge.eval_a()) != edge || edge.eval_a().eval_b(edge.eval_d()) != edge)
				{
					graph.vmethod_0(edge);
					parallel.Add(edge);
				}
				edges.imethod_1();
			}
			INodeCursor order = new eval_ao().imethod_0(graph);
			foreach (eval_dg edge in parallel)
			{
				graph.eval_p(edge);
			}
			while (order.imethod_0())
			{
				eval_c4 node = order.imethod_5();
				double width = graph.eval_bp(node);
				double height = graph.eval_bq(node);
				double diagonal = Math.Sqrt(width * width + height * height);
				nodes.Add(node);
				arcs.Add(diagonal + this.gap);
				circumference += diagonal + this.gap;
				largest = Math.Max(largest, diagonal);
				order.imethod_1();
			}
			if (nodes.Count == 1)
			{
				graph.eval_br(nodes[0], 0.0, 0.0);
				return;
			}
			double radius = Math.Max(circumference / (2.0 * Math.PI), largest);
			double angle = 0.0;
			for (int i = 0; i < nodes.Count; i++)
			{
				// Each node sits in the middle of its own arc.
				double middle = angle + arcs[i] / circumference * Math.PI;
				graph.eval_br(nodes[i], radius * Math.Cos(middle), radius * Math.Sin(middle));
				angle += arcs[i] / circumference * 2.0 * Math.PI;
			}
		}
	}
}
