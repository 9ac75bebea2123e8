/*
 * Abstract graph layout that looks up a node layout per node through eval_g and an edge layout per
 * edge through eval_h, and builds geometry on top of them. Node positions are stored as top-left
 * corners, and centers are derived by adding half the width or height. Edge paths hold only the
 * intermediate bend points. The two end points are stored as offsets from the centers of the
 * edge's nodes and turned into absolute points on demand, so a moved node carries its edge ends
 * along. Other methods collect edges, compute a bounding box and convert paths to and from point
 * lists.
 */
using eval_al = ZalmeNia.Core.LinkedList;
using eval_an = ZalmeNia.Core.IAnimation;
using eval_ax = ZalmeNia.Core.Vector2d;
using eval_az = ZalmeNia.Core.INodeLayout;
using eval_b9 = ZalmeNia.Core.IEdgeCursor;
using eval_bu = ZalmeNia.Core.IEdgeLayout;
using eval_c7 = ZalmeNia.Core.ICursor;
using eval_ck = ZalmeNia.Core.INetElement;
using eval_q = ZalmeNia.Core.INodeCursor;
using System;
using System.Collections.Generic;

namespace ZalmeNia.Core
{
	public abstract class eval_b0 : al, eval_ck
	{
		protected eval_b0()
		{
		}

		public abstract eval_az eval_g(eval_c4 eval_c4_0);

		public abstract eval_bu eval_h(eval_dg eval_dg_0);

		[System.Runtime.CompilerServices.SpecialName]
		public virtual eval_o eval_e()
		{
			// Copies each edge from the vmethod_5 cursor into a new eval_o.
			eval_o edges = new eval_o();
			eval_b9 iterator = this.vmethod_5();
			while (iterator.imethod_0())
			{
				edges.Add(iterator.imethod_4());
				iterator.imethod_1();
			}
			return edges;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public virtual eval_a8 eval_bb()
		{
			// The extremes start at plus and minus double.MaxValue so the first node or point
			// replaces them. The box covers each node rectangle and each bend point stored in edge
			// paths; the end points computed by eval_j and eval_i are not visited. Example: a node
			// at (10,20) sized 30 by 40 plus a bend at (-5,100) gives a box at (-5,20) sized 45 by
			// 80.
			double minY;
			double minX = minY = 1.7976931348623157E+308;
			double maxY;
			double maxX = maxY = -1.7976931348623157E+308;
			eval_q nodes = this.vmethod_4();
			while (nodes.imethod_0())
			{
				eval_ax location = this.eval_c(nodes.imethod_5());
				eval_p size = this.eval_f(nodes.imethod_5());
				minX = System.Math.Min(location.GetX(), minX);
				minY = System.Math.Min(location.GetY(), minY);
				maxX = System.Math.Max(location.GetX() + size.eval_g(), maxX);
				maxY = System.Math.Max(location.GetY() + size.eval_f(), maxY);
				nodes.imethod_1();
			}
			eval_b9 edges = this.vmethod_5();
			while (edges.imethod_0())
			{
				eval_c7 points = this.eval_g(edges.imethod_4()).eval_a();
				while (points.imethod_0())
				{
					eval_ax point = (eval_ax)points.eval_as();
					minX = System.Math.Min(point.GetX(), minX);
					minY = System.Math.Min(point.GetY(), minY);
					maxX = System.Math.Max(point.GetX(), maxX);
					maxY = System.Math.Max(point.GetY(), maxY);
					points.imethod_1();
				}
				edges.imethod_1();
			}
			return new eval_a8(minX, minY, maxX - minX, maxY - minY);
		}

		public virtual eval_az eval_bc(object object_0)
		{
			// Direct cast: an argument of another type throws InvalidCastException.
			return this.eval_g((eval_c4)object_0);
		}

		public virtual eval_bu eval_bd(object object_0)
		{
			return this.eval_h((eval_dg)object_0);
		}

		public virtual double eval_bl(eval_c4 eval_c4_0)
		{
			eval_az node = this.eval_g(eval_c4_0);
			// The center x is the left edge plus half the width, so x 40 and width 20 give 50.
			return node.imethod_0() + node.eval_ab() / 2.0;
		}

		public virtual double eval_bm(eval_c4 eval_c4_0)
		{
			eval_az node = this.eval_g(eval_c4_0);
			return node.imethod_1() + node.eval_aa() / 2.0;
		}

		public virtual eval_ax eval_d(eval_c4 eval_c4_0)
		{
			return new eval_ax(this.eval_bl(eval_c4_0), this.eval_bm(eval_c4_0));
		}

		public virtual double vmethod_10(eval_c4 eval_c4_0)
		{
			return this.eval_g(eval_c4_0).imethod_0();
		}

		public virtual double vmethod_11(eval_c4 eval_c4_0)
		{
			return this.eval_g(eval_c4_0).imethod_1();
		}

		public virtual eval_ax eval_c(eval_c4 eval_c4_0)
		{
			eval_az node = this.eval_g(eval_c4_0);
			return new eval_ax(node.imethod_0(), node.imethod_1());
		}

		public virtual double eval_bp(eval_c4 eval_c4_0)
		{
			return this.eval_g(eval_c4_0).eval_ab();
		}

		public virtual double eval_bq(eval_c4 eval_c4_0)
		{
			return this.eval_g(eval_c4_0).eval_aa();
		}

		public virtual eval_p eval_f(eval_c4 eval_c4_0)
		{
			return new eval_p(this.eval_bp(eval_c4_0), this.eval_bq(eval_c4_0));
		}

		public virtual eval_bd eval_e(eval_c4 eval_c4_0)
		{
			return new eval_bd(this.eval_c(eval_c4_0), this.eval_f(eval_c4_0));
		}

		public virtual void eval_a(eval_c4 eval_c4_0, eval_ax eval_ax_0)
		{
			this.eval_br(eval_c4_0, eval_ax_0.GetX(), eval_ax_0.GetY());
		}

		public virtual void eval_br(eval_c4 eval_c4_0, double double_0, double double_1)
		{
			eval_az node = this.eval_g(eval_c4_0);
			// Inverse of eval_bl and eval_bm: the requested center is shifted back by half the
			// size to get the top-left corner, so center 50 with width 20 stores x 40.
			node.eval_ae(double_0 - node.eval_ab() / 2.0, double_1 - node.eval_aa() / 2.0);
		}

		public virtual void eval_bs(eval_c4 eval_c4_0, double double_0, double double_1)
		{
			this.eval_g(eval_c4_0).eval_af(double_0, double_1);
		}

		public virtual void eval_a(eval_c4 eval_c4_0, eval_p eval_p_0)
		{
			this.eval_bs(eval_c4_0, eval_p_0.eval_g(), eval_p_0.eval_f());
		}

		public virtual void eval_bt(eval_c4 eval_c4_0, double double_0, double double_1)
		{
			this.eval_g(eval_c4_0).eval_ae(double_0, double_1);
		}

		public virtual void eval_b(eval_c4 eval_c4_0, eval_ax eval_ax_0)
		{
			this.eval_bt(eval_c4_0, eval_ax_0.GetX(), eval_ax_0.GetY());
		}

		public virtual eval_cg eval_g(eval_dg eval_dg_0)
		{
			eval_bu path = this.eval_h(eval_dg_0);
			// Copies only the stored bend points, in path order, without the end points.
			List<object> list = new List<object>(path.eval_n());
			for (int i = 0; i < path.eval_n(); i++)
			{
				list.Add(path.eval_m(i));
			}
			return new eval_cg(list);
		}

		public virtual eval_al eval_b(eval_dg eval_dg_0)
		{
			eval_bu path = this.eval_h(eval_dg_0);
			eval_al points = new eval_al();
			for (int i = 0; i < path.eval_n(); i++)
			{
				points.Add(path.eval_m(i));
			}
			return points;
		}

		public virtual eval_cg eval_e(eval_dg eval_dg_0)
		{
			// Builds the full polyline: absolute start point, each bend point, then absolute end
			// point, so the result always has at least two entries.
			List<object> list = new List<object>(10);
			list.Add(this.eval_j(eval_dg_0));
			eval_an iterator = this.eval_g(eval_dg_0).eval_b();
			while (iterator.imethod_0())
			{
				list.Add(iterator.eval_as());
				iterator.imethod_1();
			}
			list.Add(this.eval_i(eval_dg_0));
			return new eval_cg(list);
		}

		public virtual eval_al eval_d(eval_dg eval_dg_0)
		{
			eval_al points = new eval_al();
			points.Add(this.eval_j(eval_dg_0));
			eval_an iterator = this.eval_g(eval_dg_0).eval_b();
			while (iterator.imethod_0())
			{
				points.Add(iterator.eval_as());
				iterator.imethod_1();
			}
			points.Add(this.eval_i(eval_dg_0));
			return points;
		}

		public virtual void eval_b(eval_dg eval_dg_0, eval_al eval_al_0)
		{
			// Clears the path and treats the first list entry as the start point and the last as
			// the end point, both stored as offsets; every entry in between becomes a bend point.
			eval_bu path = this.eval_h(eval_dg_0);
			path.eval_q();
			ICursor iterator = eval_al_0.GetIterator();
			eval_ax first = (eval_ax)iterator.eval_as();
			this.eval_d(eval_dg_0, first);
			Vector2d last = (Vector2d)eval_al_0.GetLast();
			iterator.imethod_1();
			// Stops at the first entry that is the same object as the list's last element,
			// compared by reference rather than by value.
			while (iterator.eval_as() != last)
			{
				eval_ax point = (eval_ax)iterator.eval_as();
				path.eval_p(point.GetX(), point.GetY());
				iterator.imethod_1();
			}
			this.eval_a(eval_dg_0, last);
		}

		public virtual void eval_a(eval_dg eval_dg_0, eval_cg eval_cg_0)
		{
			eval_bu path = this.eval_h(eval_dg_0);
			// Replaces only the bend points; the end-point offsets stay as they are.
			path.eval_q();
			eval_an iterator = eval_cg_0.eval_b();
			while (iterator.imethod_0())
			{
				eval_ax point = iterator.imethod_4();
				path.eval_p(point.GetX(), point.GetY());
				iterator.imethod_1();
			}
		}

		public virtual void eval_a(eval_dg eval_dg_0, eval_al eval_al_0)
		{
			eval_bu path = this.eval_h(eval_dg_0);
			path.eval_q();
			ICursor iterator = eval_al_0.GetIterator();
			while (iterator.imethod_0())
			{
				eval_ax point = (eval_ax)iterator.eval_as();
				path.eval_p(point.GetX(), point.GetY());
				iterator.imethod_1();
			}
		}

		public virtual void eval_a(eval_dg eval_dg_0, eval_ax eval_ax_0, eval_ax eval_ax_1)
		{
			this.eval_d(eval_dg_0, eval_ax_0);
			this.eval_a(eval_dg_0, eval_ax_1);
		}

		public virtual eval_ax eval_f(eval_dg eval_dg_0)
		{
			return this.eval_h(eval_dg_0).eval_i();
		}

		public virtual eval_ax eval_c(eval_dg eval_dg_0)
		{
			return this.eval_h(eval_dg_0).eval_k();
		}

		public virtual void eval_b(eval_dg eval_dg_0, eval_ax eval_ax_0)
		{
			this.eval_h(eval_dg_0).eval_j(eval_ax_0);
		}

		public virtual void eval_c(eval_dg eval_dg_0, eval_ax eval_ax_0)
		{
			this.eval_h(eval_dg_0).eval_l(eval_ax_0);
		}

		public virtual eval_ax eval_j(eval_dg eval_dg_0)
		{
			// A null offset means the end sits at the node's center; otherwise the offset is added
			// to the center of the eval_d node, so center (50,60) with offset (5,-10) gives
			// (55,50).
			eval_ax offset = this.eval_h(eval_dg_0).eval_i();
			if (offset == null)
			{
				return this.eval_d(eval_dg_0.eval_d());
			}
			Vector2d result = new Vector2d(this.eval_bl(eval_dg_0.eval_d()) + offset.GetX(), this.eval_bm(eval_dg_0.eval_d()) + offset.GetY());
			return result;
		}

		public virtual eval_ax eval_i(eval_dg eval_dg_0)
		{
			// Same as eval_j but for the other end, anchored at the eval_a node, which eval_e
			// places last in the polyline.
			eval_ax offset = this.eval_h(eval_dg_0).eval_k();
			if (offset == null)
			{
				return this.eval_d(eval_dg_0.eval_a());
			}
			Vector2d result = new Vector2d(this.eval_bl(eval_dg_0.eval_a()) + offset.GetX(), this.eval_bm(eval_dg_0.eval_a()) + offset.GetY());
			return result;
		}

		public virtual void eval_d(eval_dg eval_dg_0, eval_ax eval_ax_0)
		{
			// Stores the point relative to the current center of the eval_d node, so later reads
			// through eval_j follow that node when it moves; point (55,50) with center (50,60)
			// stores (5,-10).
			Vector2d offset = new Vector2d(eval_ax_0.GetX() - this.eval_bl(eval_dg_0.eval_d()), eval_ax_0.GetY() - this.eval_bm(eval_dg_0.eval_d()));
			this.eval_h(eval_dg_0).eval_j(offset);
		}

		public virtual void eval_a(eval_dg eval_dg_0, eval_ax eval_ax_0)
		{
			Vector2d offset = new Vector2d(eval_ax_0.GetX() - this.eval_bl(eval_dg_0.eval_a()), eval_ax_0.GetY() - this.eval_bm(eval_dg_0.eval_a()));
			this.eval_h(eval_dg_0).eval_l(offset);
		}
	}
}
