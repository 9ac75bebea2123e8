/*
 * Places the entries of a cursor made by the node graph factory around one circle, giving each
 * entry an arc in proportion to its size. The largest node size in the graph, raised to at least
 * m_optimalMinDist, sets the smallest circle radius allowed.
 */
using System;
using System.Linq;
using System.Windows;

namespace ZalmeNia.Core
{
	using AbstractLayouter = eval_cj;
	using GraphNode = eval_c4;
	using LayoutGraph = eval_b0;
	using NodeIterator = INodeCursor;

	public class DensityLayoutImpl : AbstractLayouter
	{
		private LayoutGraph m_network;
		private NodeGraphFactory m_nodeGraphFactory;
		private double m_baseRadius;
		private int m_nodeBoundsInterval;
		private double m_optimalMinDist;

		public DensityLayoutImpl()
		{
			this.m_baseRadius = 200.0;
			this.m_nodeBoundsInterval = 30;
			this.m_nodeGraphFactory = new DefaultNodeGraphFactory();
			this.m_optimalMinDist = 5.0;
		}

		public override bool eval_ao(LayoutGraph network)
		{
			return true;
		}

		public override void eval_ap(LayoutGraph network)
		{
			this.m_network = network;
			eval_ba.eval_a(network, false);
			NodeIterator nodeGraphs = this.m_nodeGraphFactory.CreateNodeGraphs(network);
			double num = 0.0;
			NodeIterator nodeIterator = network.vmethod_4();
			while (nodeIterator.imethod_0())
			{
				num = Math.Max(num, this.m_GetNodeRadius(nodeIterator.imethod_5()));
				nodeIterator.imethod_1();
			}
			// Floors the minimum radius so that a graph of tiny or zero-size nodes still gets a
			// circle of at least 5.
			if (num < this.m_optimalMinDist)
			{
				num = this.m_optimalMinDist;
			}
			this.m_LocateClusters(nodeGraphs, num);
		}

		internal virtual double m_LocateClusters(NodeIterator clusters, double minDist)
		{
			int count = clusters.imethod_3();
			double num = 360.0 / count * Math.PI / 180.0;
			double num2 = 0.0;
			double[] array = new double[count];
			clusters.eval_d();
			for (int i = 0; i < count; i++)
			{
				array[i] = this.m_GetNodeRadius(clusters.imethod_5()) + (double)this.m_nodeBoundsInterval;
				num2 += array[i];
				clusters.imethod_1();
			}
			double num3 = num2 / (double)count;
			double num4 = num2 / 6.2831853071795862;
			if (num4 < minDist)
			{
				num4 = minDist;
			}
			clusters.eval_d();
			double num5 = 0.0;
			for (int j = 0; j < count; j++)
			{
				// The base step is scaled by size over average size, so the arcs add up to a full
				// turn. Sizes 40, 50 and 60 give an average of 50 and a step of 2π/3, so the arcs
				// are 0.53π, 0.67π and 0.8π. The radius is 150/2π ≈ 23.9 unless minDist is larger.
				double num6 = num / num3 * array[j];
				// Adding half an arc before placing and half after puts each entry at the middle
				// of its own arc.
				num5 += num6 / 2.0;
				double x = Math.Cos(num5) * num4;
				double y = Math.Sin(num5) * num4;
				num5 += num6 / 2.0;
				this.m_network.eval_bt(clusters.imethod_5(), x, y);
				clusters.imethod_1();
			}
			// With an empty cursor both loops are skipped, and minDist is returned because the
			// zero total gives a radius below it.
			return num4;
		}

		internal virtual void m_LocateNodes(NodeIterator nodesItr)
		{
			double num = 360.0 / this.m_network.eval_i() * Math.PI / 180.0;
			double num2 = 0.0;
			nodesItr.eval_d();
			while (nodesItr.imethod_0())
			{
				num2 += num;
				double x = Math.Cos(num2) * this.m_baseRadius;
				double y = Math.Sin(num2) * this.m_baseRadius;
				this.m_network.eval_bt(nodesItr.imethod_5(), x, y);
				nodesItr.imethod_1();
			}
		}

		internal virtual double m_GetNodeRadius(GraphNode node)
		{
			double num = this.m_network.eval_bp(node);
			double num2 = this.m_network.eval_bq(node);
			if (num > num2)
			{
				return num;
			}
			return num2;
		}
	}
}
