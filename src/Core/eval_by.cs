namespace ZalmeNia.Core
{
	using System;

	/// <summary>
	/// Radial tree layout. A node's children sit on circles around it, inside a wedge that faces
	/// away from the node's parent; the root's wedge is the whole circle. Subtrees are measured
	/// from the leaves up, then placed from the root down, and a child is moved further out by the
	/// growth factor until all children fit into the wedge. Angles run as the round layout
	/// measures them, with X negated: the direction d points to (-cos d, sin d).
	/// </summary>
	public class eval_by : eval_cj
	{
		private INodeMap infos;

		private eval_b0 graph;

		/// <summary>
		/// Free room between a node and the subtrees of its children.
		/// </summary>
		private double minimalDistance = 30.0;

		private double growth = 0.2;

		private double childWedge = 340.0;

		private double rootWedge = 360.0;

		public override bool eval_ao(eval_b0 layoutGraph)
		{
			return eval_s.eval_d(layoutGraph);
		}

		/// <summary>
		/// The root keeps its centre. Links pointing towards the root are turned round while the
		/// layout runs and turned back afterwards.
		/// </summary>
		public override void eval_ap(eval_b0 layoutGraph)
		{
			if (layoutGraph.eval_k())
			{
				return;
			}
			this.graph = layoutGraph;
			this.infos = layoutGraph.eval_n();
			eval_c4 root = eval_s.eval_c(layoutGraph);
			eval_o reversed = eval_s.eval_a(layoutGraph, root);
			this.Measure(root);
			this.Place(root, 0.0);
			while (!reversed.IsEmpty())
			{
				layoutGraph.eval_k(reversed.eval_b());
			}
			layoutGraph.eval_a(this.infos);
			this.infos = null;
			this.graph = null;
		}

		/// <summary>
		/// Growth factor applied to the children's distances while they do not fit.
		/// </summary>
		public virtual double eval_b()
		{
			return this.growth;
		}

		/// <summary>
		/// Wedge, in degrees, for the children of a node that has a parent.
		/// </summary>
		public virtual double eval_c()
		{
			return this.childWedge;
		}

		/// <summary>
		/// Wedge, in degrees, for the children of the root.
		/// </summary>
		public virtual double eval_d()
		{
			return this.rootWedge;
		}

		protected internal virtual bg eval_d(eval_c4 node)
		{
			bg info = (bg)this.infos.eval_s(node);
			if (info == null)
			{
				info = new bg();
				this.infos.eval_a2(node, info);
			}
			return info;
		}

		protected internal virtual double eval_bh(eval_c4 node)
		{
			if (node.eval_a() == 0)
			{
				return this.eval_d();
			}
			return this.eval_c();
		}

		/// <summary>
		/// Sets each child's half angles, the angles its subtree's circle takes on either side of
		/// the ray from the node to the child at the child's current distance.
		/// </summary>
		protected internal virtual void vmethod_1(eval_c4 node)
		{
			IEdgeCursor edges = node.eval_n();
			while (edges.imethod_0())
			{
				bg info = this.eval_d(edges.imethod_4().eval_a());
				double half = 90.0;
				if (info.radius < info.double_0)
				{
					half = Math.Asin(info.radius / info.double_0) * 180.0 / Math.PI;
				}
				info.eval_b = half;
				info.eval_c = half;
				edges.imethod_1();
			}
		}

		/// <summary>
		/// Moves the children out until their angles fit into the node's wedge, then shares the
		/// spare angle out as equal gaps, half a gap before the first child, so the children stay
		/// centred in the wedge.
		/// </summary>
		protected internal virtual void eval_bg(eval_c4 node)
		{
			int count = node.eval_k();
			if (count == 0)
			{
				return;
			}
			double wedge = this.eval_bh(node);
			while (true)
			{
				this.vmethod_1(node);
				double sum = 0.0;
				INodeCursor children = node.vmethod_7();
				while (children.imethod_0())
				{
					bg info = this.eval_d(children.imethod_5());
					sum += info.eval_b + info.eval_c;
					children.imethod_1();
				}
				if (sum <= wedge)
				{
					double gap = (wedge - sum) / count;
					bool first = true;
					children = node.vmethod_7();
					while (children.imethod_0())
					{
						this.eval_d(children.imethod_5()).eval_d = first ? gap / 2.0 : gap;
						first = false;
						children.imethod_1();
					}
					return;
				}
				children = node.vmethod_7();
				while (children.imethod_0())
				{
					this.eval_d(children.imethod_5()).double_0 *= 1.0 + this.eval_b();
					children.imethod_1();
				}
			}
		}

		private double NodeRadius(eval_c4 node)
		{
			double width = this.graph.eval_bp(node);
			double height = this.graph.eval_bq(node);
			return Math.Sqrt(width * width + height * height) / 2.0;
		}

		private void Measure(eval_c4 node)
		{
			double own = this.NodeRadius(node);
			INodeCursor children = node.vmethod_7();
			while (children.imethod_0())
			{
				eval_c4 child = children.imethod_5();
				this.Measure(child);
				bg childInfo = this.eval_d(child);
				childInfo.double_0 = own + this.minimalDistance + childInfo.radius;
				children.imethod_1();
			}
			this.eval_bg(node);
			double radius = own;
			children = node.vmethod_7();
			while (children.imethod_0())
			{
				bg childInfo = this.eval_d(children.imethod_5());
				radius = Math.Max(radius, childInfo.double_0 + childInfo.radius);
				children.imethod_1();
			}
			this.eval_d(node).radius = radius;
		}

		/// <summary>
		/// Places the children of a node; backAngle is the direction from the node to its parent,
		/// from which the wedge is measured.
		/// </summary>
		private void Place(eval_c4 node, double backAngle)
		{
			Vector2d center = this.graph.eval_d(node);
			double angle = backAngle + (360.0 - this.eval_bh(node)) / 2.0;
			IEdgeCursor edges = node.eval_n();
			while (edges.imethod_0())
			{
				eval_c4 child = edges.imethod_4().eval_a();
				bg info = this.eval_d(child);
				angle += info.eval_d;
				double direction = angle + info.eval_c;
				double radians = direction * Math.PI / 180.0;
				this.graph.eval_br(child, center.GetX() - info.double_0 * Math.Cos(radians), center.GetY() + info.double_0 * Math.Sin(radians));
				this.Place(child, direction + 180.0);
				angle += info.eval_c + info.eval_b;
				edges.imethod_1();
			}
		}
	}

	/// <summary>
	/// Placement of one node of the radial tree: distance from its parent (double_0), the gap
	/// before it (eval_d), its half angles (eval_c before the ray to it, eval_b after) and the
	/// radius of its subtree.
	/// </summary>
	public class bg
	{
		internal double double_0;

		internal double eval_b;

		internal double eval_c;

		internal double eval_d;

		internal double radius;

		/// <summary>
		/// The whole angle the node takes in its parent's wedge, gap included.
		/// </summary>
		public virtual double eval_a()
		{
			return this.eval_d + this.eval_c + this.eval_b;
		}
	}
}
