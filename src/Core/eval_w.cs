/*
 * Routes the edges stored with a registered node around that node's own rectangle. Each route gets
 * a port slot on a side and a nesting level, so later routes on the same side sit farther out in
 * steps of loopDistance. Per-node state lives in an eval_b in nodeInfos; its eight eval_a counters
 * split each side into two halves. vmethod_1 and vmethod_2 register nodes and extra port counts,
 * and vmethod_6 resets the counters and writes bend lists through graph.eval_b. vmethod_4 and
 * vmethod_7 then turn the nesting levels into per-node and per-group extents, while vmethod_8 and
 * vmethod_9 pick the side code for each edge end.
 */
using eval_a5 = ZalmeNia.Core.INodeMap;
using eval_b9 = ZalmeNia.Core.IEdgeCursor;
using eval_cf = ZalmeNia.Core.IValueReader;
using eval_l = ZalmeNia.Core.YValuesLinkedList;
using eval_q = ZalmeNia.Core.INodeCursor;
using System;
using System.Collections.Generic;
namespace ZalmeNia.Core
{
	internal class eval_w
	{
		/// <summary>
		/// Counter for one half of one node side; the Count inherited from eval_o is the number of
		/// edges on that half when vmethod_6 computes side counts.
		/// </summary>
		internal class eval_a : eval_o
		{
			/// <summary>
			/// Nesting level: multiplied by loopDistance to place the next route that leaves this
			/// half, so at its start value 1 the first route lies one loopDistance out.
			/// </summary>
			internal int int_1;
			/// <summary>
			/// Next port slot along the side; vmethod_6 multiplies it by the side spacing and adds
			/// the side offset.
			/// </summary>
			internal double double_0;
			internal double double_1;
			/// <summary>
			/// Restores level 1 and slot 0; double_1 is not touched here.
			/// </summary>
			internal virtual void vmethod_10()
			{
				this.int_1 = 1;
				this.double_0 = 0.0;
			}
			internal eval_a()
			{
				this.vmethod_10();
			}
		}
		/// <summary>
		/// Routing record for one node: the edges to route, the eight half-side counters, extra
		/// port counts and the side offsets.
		/// </summary>
		internal class eval_b
		{
			/// <summary>
			/// Edges that vmethod_6 routes around this node.
			/// </summary>
			internal eval_o eval_o_0;
			/// <summary>
			/// As vmethod_6 measures them: top uses eval_a_0 from the left corner and eval_c from
			/// the right; bottom uses eval_d from the left and eval_a_1 from the right; right uses
			/// eval_a_2 from the top and eval_a_3 from the bottom; left uses eval_a_4 from the top
			/// and eval_a_5 from the bottom.
			/// </summary>
			internal eval_w.eval_a eval_a_0;
			internal eval_w.eval_a eval_c;
			internal eval_w.eval_a eval_d;
			internal eval_w.eval_a eval_a_1;
			internal eval_w.eval_a eval_a_2;
			internal eval_w.eval_a eval_a_3;
			internal eval_w.eval_a eval_a_4;
			internal eval_w.eval_a eval_a_5;
			/// <summary>
			/// int_0 to int_3 are extra ports added to the top, bottom, left and right counts; the
			/// outer vmethod_1 sets them.
			/// </summary>
			internal int int_0;
			internal int int_1;
			internal int int_2;
			internal int int_3;
			/// <summary>
			/// eval_n, double_0, double_1 and eval_q are the top, bottom, right and left offsets
			/// stored by vmethod_4.
			/// </summary>
			internal double eval_n;
			internal double double_0;
			internal double double_1;
			internal double eval_q;
			/// <summary>
			/// Deepest nesting level over both bottom halves.
			/// </summary>
			internal virtual int vmethod_0()
			{
				return Math.Max(this.eval_a_1.int_1, this.eval_d.int_1);
			}
			/// <summary>
			/// Deepest nesting level over both top halves.
			/// </summary>
			internal virtual int vmethod_1()
			{
				return Math.Max(this.eval_c.int_1, this.eval_a_0.int_1);
			}
			/// <summary>
			/// Deepest nesting level over both right halves.
			/// </summary>
			internal virtual int vmethod_2()
			{
				return Math.Max(this.eval_a_3.int_1, this.eval_a_2.int_1);
			}
			/// <summary>
			/// Deepest nesting level over both left halves.
			/// </summary>
			internal virtual int vmethod_3()
			{
				return Math.Max(this.eval_a_5.int_1, this.eval_a_4.int_1);
			}
			/// <summary>
			/// Must run before a node's edges are routed, because each route reads and bumps the
			/// counters; note the bottom, top, right, left parameter order used by the call in
			/// vmethod_6.
			/// </summary>
			internal virtual void vmethod_4(double bottomOffset, double topOffset, double rightOffset, double leftOffset)
			{
				this.eval_n = topOffset;
				this.eval_q = leftOffset;
				this.double_0 = bottomOffset;
				this.double_1 = rightOffset;
				this.eval_a_0.vmethod_10();
				this.eval_c.vmethod_10();
				this.eval_d.vmethod_10();
				this.eval_a_1.vmethod_10();
				this.eval_a_3.vmethod_10();
				this.eval_a_2.vmethod_10();
				this.eval_a_5.vmethod_10();
				this.eval_a_4.vmethod_10();
			}
			/// <summary>
			/// Allocates every counter up front, so the routing code never has to check them for
			/// null.
			/// </summary>
			internal eval_b()
			{
				this.eval_o_0 = new eval_o();
				this.eval_a_0 = new eval_w.eval_a();
				this.eval_c = new eval_w.eval_a();
				this.eval_d = new eval_w.eval_a();
				this.eval_a_1 = new eval_w.eval_a();
				this.eval_a_2 = new eval_w.eval_a();
				this.eval_a_3 = new eval_w.eval_a();
				this.eval_a_4 = new eval_w.eval_a();
				this.eval_a_5 = new eval_w.eval_a();
			}
		}
		public static eval_w.eval_b lk = new eval_w.eval_b();
		private eval_b0 graph;
		private IDictionary<eval_c4, eval_w.eval_b> nodeInfos;
		private eval_a2 spacingPolicy;
		/// <summary>
		/// Distance between nesting levels and the depth of same-side loops; the constructor sets
		/// 20 and vmethod_0 overrides it.
		/// </summary>
		private double loopDistance;
		public eval_w(eval_b0 graph, eval_a2 spacingPolicy)
		{
			this.loopDistance = 20.0;
			this.spacingPolicy = spacingPolicy;
			this.graph = graph;
			this.nodeInfos = new Dictionary<eval_c4, eval_w.eval_b>();
		}
		public virtual void vmethod_0(double distance)
		{
			this.loopDistance = distance;
		}
		/// <summary>
		/// Only updates nodes that are already registered; for other nodes the call does nothing
		/// and creates no record.
		/// </summary>
		public virtual void vmethod_1(eval_c4 node, int top, int bottom, int left, int right)
		{
			if (this.vmethod_3(node))
			{
				eval_w.eval_b info = this.vmethod_2(node);
				info.int_0 = top;
				info.int_3 = right;
				info.int_2 = left;
				info.int_1 = bottom;
			}
		}
		/// <summary>
		/// Get-or-create: TryGetValue leaves info null when the key is missing, and a fresh record
		/// is stored, which registers the node for vmethod_3.
		/// </summary>
		public virtual eval_w.eval_b vmethod_2(eval_c4 node)
		{
			eval_w.eval_b info;
			this.nodeInfos.TryGetValue(node, out info);
			if (info == null)
			{
				info = new eval_w.eval_b();
				this.nodeInfos[node] = info;
			}
			return info;
		}
		public virtual bool vmethod_3(eval_c4 node)
		{
			return this.nodeInfos.ContainsKey(node);
		}
		/// <summary>
		/// Publishes, per node, how far routes reach beyond the left and right sides, under the
		/// keys eval_dk.eval_a and eval_dk.eval_b. The values come from the levels left by the last
		/// vmethod_6 run, or from the start values if it has not run.
		/// </summary>
		public virtual void vmethod_4()
		{
			// The maps are backed by double arrays of length graph.vmethod_2(); nodes without a
			// record keep the array's zero.
			eval_a5 leftDepths = eval_b7.eval_a(new double[this.graph.vmethod_2()]);
			eval_a5 rightDepths = eval_b7.eval_a(new double[this.graph.vmethod_2()]);
			eval_q nodes = this.graph.vmethod_4();
			while (nodes.imethod_0())
			{
				eval_c4 node = nodes.imethod_5();
				if (this.vmethod_3(node))
				{
					eval_w.eval_b info = this.vmethod_2(node);
					// Level minus one gives the reach, since level 1 means nothing was routed: a
					// left level of 3 with loopDistance 20 gives 20 * (3 - 1) = 40, and an
					// untouched node gives 0.
					leftDepths.eval_a5(node, this.loopDistance * (info.vmethod_3() - 1));
					rightDepths.eval_a5(node, this.loopDistance * (info.vmethod_2() - 1));
				}
				nodes.imethod_1();
			}
			((al)this.graph).eval_a(eval_dk.eval_a, (eval_cf)leftDepths);
			((al)this.graph).eval_a(eval_dk.eval_b, (eval_cf)rightDepths);
		}
		/// <summary>
		/// Passes graph.eval_a the same two keys that vmethod_4 publishes under.
		/// </summary>
		public virtual void vmethod_5()
		{
			this.graph.eval_a(eval_dk.eval_a);
			this.graph.eval_a(eval_dk.eval_b);
		}
		/// <summary>
		/// For each registered node, sizes port spacing per side, resets the counters, then routes
		/// every stored edge. The branch depends on the side pair from vmethod_8 and vmethod_9, and
		/// the point list goes to graph.eval_b.
		/// </summary>
		public virtual void vmethod_6()
		{
			eval_q nodes = this.graph.vmethod_4();
			while (nodes.imethod_0())
			{
				eval_c4 node = nodes.imethod_5();
				if (this.vmethod_3(node))
				{
					double x = this.graph.vmethod_10(node);
					double y = this.graph.vmethod_11(node);
					double width = this.graph.eval_bp(node);
					double height = this.graph.eval_bq(node);
					eval_w.eval_b info = this.vmethod_2(node);
					// A side's port count is the edges on both of its halves plus the extra ports
					// set through vmethod_1.
					int bottomCount = (info.eval_a_1.Count + info.eval_d.Count + info.int_1);
					int topCount = (info.eval_c.Count + info.eval_a_0.Count + info.int_0);
					int leftCount = (info.eval_a_4.Count + info.eval_a_5.Count + info.int_2);
					int rightCount = (info.eval_a_2.Count + info.eval_a_3.Count + info.int_3);
					// Top and bottom spacing and offset use the width and right and left use the
					// height, so the ports spread along that side's length.
					double bottomSpacing = this.spacingPolicy.vmethod_8(width, bottomCount);
					double topSpacing = this.spacingPolicy.vmethod_8(width, topCount);
					double rightSpacing = this.spacingPolicy.vmethod_8(height, rightCount);
					double leftSpacing = this.spacingPolicy.vmethod_8(height, leftCount);
					// Resetting here means every run starts slots at 0 and levels at 1, so
					// repeated runs give the same routes.
					info.vmethod_4(this.spacingPolicy.vmethod_9(width, bottomCount, bottomSpacing), this.spacingPolicy.vmethod_9(width, topCount, topSpacing), this.spacingPolicy.vmethod_9(height, rightCount, rightSpacing), this.spacingPolicy.vmethod_9(height, leftCount, leftSpacing));
					eval_b9 edges = info.eval_o_0.vmethod_9();
					while (edges.imethod_0())
					{
						eval_dg edge = edges.imethod_4();
						ap sourceSide = this.vmethod_8(edge);
						ap targetSide = this.vmethod_9(edge);
						LinkedList points = new LinkedList();
						// Both ends on one side: a short loop out by loopDistance and back, taking
						// two adjacent slots. Example on the top with offset 5, spacing 10 and
						// slot 0: (x+5,y), (x+5,y-20), (x+15,y-20), (x+15,y), after which the slot
						// is 2.
						if (sourceSide.eval_f() == targetSide.eval_f())
						{
							if (sourceSide.eval_g())
							{
								points.Add(new Vector2d(x + info.eval_a_0.double_0 * topSpacing + info.eval_n, y));
								points.Add(new Vector2d(x + info.eval_a_0.double_0 * topSpacing + info.eval_n, y - this.loopDistance));
								info.eval_a_0.double_0 += 1.0;
								points.Add(new Vector2d(x + info.eval_a_0.double_0 * topSpacing + info.eval_n, y - this.loopDistance));
								points.Add(new Vector2d(x + info.eval_a_0.double_0 * topSpacing + info.eval_n, y));
								info.eval_a_0.double_0 += 1.0;
								// A loop on this half already occupies one loopDistance, so
								// crossing routes from it must start at level 2 or more.
								info.eval_a_0.int_1 = Math.Max(info.eval_a_0.int_1, 2);
							}
							else if (sourceSide.eval_d())
							{
								points.Add(new Vector2d(x + info.eval_d.double_0 * bottomSpacing + info.double_0, y + height));
								points.Add(new Vector2d(x + info.eval_d.double_0 * bottomSpacing + info.double_0, y + height + this.loopDistance));
								info.eval_d.double_0 += 1.0;
								points.Add(new Vector2d(x + info.eval_d.double_0 * bottomSpacing + info.double_0, y + height + this.loopDistance));
								points.Add(new Vector2d(x + info.eval_d.double_0 * bottomSpacing + info.double_0, y + height));
								info.eval_d.double_0 += 1.0;
								info.eval_d.int_1 = Math.Max(info.eval_d.int_1, 2);
							}
							else if (sourceSide.eval_b())
							{
								points.Add(new Vector2d(x, y + info.eval_a_4.double_0 * leftSpacing + info.eval_q));
								points.Add(new Vector2d(x - this.loopDistance, y + info.eval_a_4.double_0 * leftSpacing + info.eval_q));
								info.eval_a_4.double_0 += 1.0;
								points.Add(new Vector2d(x - this.loopDistance, y + info.eval_a_4.double_0 * leftSpacing + info.eval_q));
								points.Add(new Vector2d(x, y + info.eval_a_4.double_0 * leftSpacing + info.eval_q));
								info.eval_a_4.double_0 += 1.0;
								info.eval_a_4.int_1 = Math.Max(info.eval_a_4.int_1, 2);
							}
							else if (sourceSide.eval_a())
							{
								points.Add(new Vector2d(x + width, y + info.eval_a_2.double_0 * rightSpacing + info.double_1));
								points.Add(new Vector2d(x + width + this.loopDistance, y + info.eval_a_2.double_0 * rightSpacing + info.double_1));
								info.eval_a_2.double_0 += 1.0;
								points.Add(new Vector2d(x + width + this.loopDistance, y + info.eval_a_2.double_0 * rightSpacing + info.double_1));
								points.Add(new Vector2d(x + width, y + info.eval_a_2.double_0 * rightSpacing + info.double_1));
								info.eval_a_2.double_0 += 1.0;
								info.eval_a_2.int_1 = Math.Max(info.eval_a_2.int_1, 2);
							}
							// If the shared side matches none of the four checks, the list passed
							// here is empty.
							this.graph.eval_b(edge, points);
						}
						else if (!sourceSide.eval_g() && !targetSide.eval_g())
						{
							// Ends on different sides, neither on top or bottom, hence left and
							// right: the route passes under the node.
							if (!sourceSide.eval_d() && !targetSide.eval_d())
							{
								points.Add(new Vector2d(x, y + height - info.eval_a_5.double_0 * leftSpacing - info.eval_q));
								points.Add(new Vector2d(x - this.loopDistance * info.eval_a_5.int_1, y + height - info.eval_a_5.double_0 * leftSpacing - info.eval_q));
								// Uses the deepest level of both bottom halves, so the route
								// clears every route already below the node.
								points.Add(new Vector2d(x - this.loopDistance * info.eval_a_5.int_1, y + height + this.loopDistance * info.vmethod_0()));
								points.Add(new Vector2d(x + width + this.loopDistance * info.eval_a_3.int_1, y + height + this.loopDistance * info.vmethod_0()));
								points.Add(new Vector2d(x + width + this.loopDistance * info.eval_a_3.int_1, y + height - info.eval_a_3.double_0 * rightSpacing - info.double_1));
								points.Add(new Vector2d(x + width, y + height - info.eval_a_3.double_0 * rightSpacing - info.double_1));
								info.eval_a_5.double_0 += 1.0;
								info.eval_a_5.int_1++;
								// Both bottom levels rise because the route crosses the whole
								// bottom, and later routes there must nest outside it.
								info.eval_d.int_1++;
								info.eval_a_1.int_1++;
								info.eval_a_3.int_1++;
								info.eval_a_3.double_0 += 1.0;
								if (targetSide.eval_b())
								{
									// Points are built from the left end, so reversing makes the
									// list run from source to target.
									points.Reverse();
								}
								this.graph.eval_b(edge, points);
							}
							else if (!sourceSide.eval_a() && !targetSide.eval_a())
							{
								// One end on the bottom and one on the left: the route goes around
								// the bottom-left corner.
								if (sourceSide.eval_b() || targetSide.eval_b())
								{
									points.Add(new Vector2d(x + info.eval_d.double_0 * bottomSpacing + info.double_0, y + height));
									points.Add(new Vector2d(x + info.eval_d.double_0 * bottomSpacing + info.double_0, y + height + this.loopDistance * info.eval_d.int_1));
									points.Add(new Vector2d(x - this.loopDistance * info.eval_a_5.int_1, y + height + this.loopDistance * info.eval_d.int_1));
									points.Add(new Vector2d(x - this.loopDistance * info.eval_a_5.int_1, y + height - info.eval_a_5.double_0 * leftSpacing - info.eval_q));
									points.Add(new Vector2d(x, y + height - info.eval_a_5.double_0 * leftSpacing - info.eval_q));
									info.eval_d.double_0 += 1.0;
									info.eval_d.int_1++;
									info.eval_a_5.double_0 += 1.0;
									info.eval_a_5.int_1++;
									if (targetSide.eval_d())
									{
										points.Reverse();
									}
									this.graph.eval_b(edge, points);
								}
							}
							else
							{
								// Remaining pair, bottom and right: the route goes around the
								// bottom-right corner and uses the right-hand halves of both
								// sides.
								points.Add(new Vector2d(x + width - info.eval_a_1.double_0 * bottomSpacing - info.double_0, y + height));
								points.Add(new Vector2d(x + width - info.eval_a_1.double_0 * bottomSpacing - info.double_0, y + height + this.loopDistance * info.eval_a_1.int_1));
								points.Add(new Vector2d(x + width + this.loopDistance * info.eval_a_3.int_1, y + height + this.loopDistance * info.eval_a_1.int_1));
								points.Add(new Vector2d(x + width + this.loopDistance * info.eval_a_3.int_1, y + height - info.eval_a_3.double_0 * rightSpacing - info.double_1));
								points.Add(new Vector2d(x + width, y + height - info.eval_a_3.double_0 * rightSpacing - info.double_1));
								info.eval_a_1.double_0 += 1.0;
								info.eval_a_1.int_1++;
								info.eval_a_3.double_0 += 1.0;
								info.eval_a_3.int_1++;
								if (targetSide.eval_d())
								{
									points.Reverse();
								}
								this.graph.eval_b(edge, points);
							}
						}
						else if (!sourceSide.eval_a() && !targetSide.eval_a())
						{
							// One end on top and none on the right.
							if (!sourceSide.eval_b() && !targetSide.eval_b())
							{
								// Top and bottom: the route goes up, out past the right side and
								// under the node, so it raises the levels of both right halves.
								if (sourceSide.eval_d() || targetSide.eval_d())
								{
									points.Add(new Vector2d(x + width - info.eval_c.double_0 * topSpacing - info.eval_n, y));
									points.Add(new Vector2d(x + width - info.eval_c.double_0 * topSpacing - info.eval_n, y - this.loopDistance * info.eval_c.int_1));
									// Uses the deepest right level so the vertical run clears
									// everything already on the right.
									points.Add(new Vector2d(x + width + this.loopDistance * info.vmethod_2(), y - this.loopDistance * info.eval_c.int_1));
									points.Add(new Vector2d(x + width + this.loopDistance * info.vmethod_2(), y + height + this.loopDistance * info.eval_a_1.int_1));
									points.Add(new Vector2d(x + width - info.eval_a_1.double_0 * bottomSpacing - info.double_0, y + height + this.loopDistance * info.eval_a_1.int_1));
									points.Add(new Vector2d(x + width - info.eval_a_1.double_0 * bottomSpacing - info.double_0, y + height));
									info.eval_c.double_0 += 1.0;
									info.eval_c.int_1++;
									info.eval_a_3.int_1++;
									info.eval_a_2.int_1++;
									info.eval_a_1.int_1++;
									info.eval_a_1.double_0 += 1.0;
									if (targetSide.eval_g())
									{
										points.Reverse();
									}
									this.graph.eval_b(edge, points);
								}
							}
							else
							{
								// Top and left: the route goes around the top-left corner.
								points.Add(new Vector2d(x + info.eval_a_0.double_0 * topSpacing + info.eval_n, y));
								points.Add(new Vector2d(x + info.eval_a_0.double_0 * topSpacing + info.eval_n, y - this.loopDistance * info.eval_a_0.int_1));
								points.Add(new Vector2d(x - this.loopDistance * info.eval_a_4.int_1, y - this.loopDistance * info.eval_a_0.int_1));
								points.Add(new Vector2d(x - this.loopDistance * info.eval_a_4.int_1, y + info.eval_a_4.double_0 * leftSpacing + info.eval_q));
								points.Add(new Vector2d(x, y + info.eval_a_4.double_0 * leftSpacing + info.eval_q));
								info.eval_a_0.double_0 += 1.0;
								info.eval_a_0.int_1++;
								info.eval_a_4.double_0 += 1.0;
								info.eval_a_4.int_1++;
								if (targetSide.eval_g())
								{
									points.Reverse();
								}
								this.graph.eval_b(edge, points);
							}
						}
						else
						{
							// Top and right: the route goes around the top-right corner.
							points.Add(new Vector2d(x + width - info.eval_c.double_0 * topSpacing - info.eval_n, y));
							points.Add(new Vector2d(x + width - info.eval_c.double_0 * topSpacing - info.eval_n, y - this.loopDistance * info.eval_c.int_1));
							points.Add(new Vector2d(x + width + this.loopDistance * info.eval_a_2.int_1, y - this.loopDistance * info.eval_c.int_1));
							points.Add(new Vector2d(x + width + this.loopDistance * info.eval_a_2.int_1, y + info.eval_a_2.double_0 * rightSpacing + info.double_1));
							points.Add(new Vector2d(x + width, y + info.eval_a_2.double_0 * rightSpacing + info.double_1));
							info.eval_c.double_0 += 1.0;
							info.eval_c.int_1++;
							info.eval_a_2.double_0 += 1.0;
							info.eval_a_2.int_1++;
							if (targetSide.eval_g())
							{
								points.Reverse();
							}
							this.graph.eval_b(edge, points);
						}
						edges.imethod_1();
					}
				}
				nodes.imethod_1();
			}
		}
		/// <summary>
		/// groups and groupInfos are parallel arrays matched by index. Each group's double_2 and
		/// double_3 become the largest top and bottom reach of its registered nodes; the values
		/// only grow.
		/// </summary>
		internal virtual void vmethod_7(eval_l[] groups, eval_ci[] groupInfos)
		{
			for (int i = 0; i < groups.Length; i++)
			{
				eval_l group = groups[i];
				eval_ci groupInfo = groupInfos[i];
				INodeCursor nodes = group.GetValuesIterator();
				while (nodes.imethod_0())
				{
					eval_c4 node = nodes.imethod_5();
					if (this.vmethod_3(node))
					{
						eval_w.eval_b info = this.vmethod_2(node);
						// Example: a node with top level 2 and loopDistance 20 gives a reach of
						// 20; a group value of 30 stays 30.
						groupInfo.double_2 = Math.Max(groupInfo.double_2, this.loopDistance * (info.vmethod_1() - 1));
						groupInfo.double_3 = Math.Max(groupInfo.double_3, this.loopDistance * (info.vmethod_0() - 1));
					}
					nodes.imethod_1();
				}
			}
		}
		/// <summary>
		/// Side code at the source end: the stored source value when present and not eval_e.
		/// Otherwise a fixed code is chosen from the target end's side, and ap.eval_a(1) is used if
		/// that is unknown too.
		/// </summary>
		internal virtual ap vmethod_8(eval_dg edge)
		{
			eval_cf sourceSides = ((al)this.graph).eval_b(eval_bg.object_2);
			ap result = null;
			if (sourceSides != null)
			{
				result = (ap)sourceSides.eval_s(edge);
			}
			if (result == null || result.eval_e())
			{
				// The fallback uses the same data as vmethod_9 reads first, so the two methods
				// mirror each other.
				eval_cf targetSides = ((al)this.graph).eval_b(eval_bg.object_3);
				if (targetSides == null)
				{
					return ap.eval_a(1);
				}
				ap opposite = (ap)targetSides.eval_s(edge);
				if (opposite == null || opposite.eval_e())
				{
					return ap.eval_a(1);
				}
				if (opposite.eval_g())
				{
					return ap.eval_a(8);
				}
				if (opposite.eval_b())
				{
					return ap.eval_a(1);
				}
				if (opposite.eval_d())
				{
					return ap.eval_a(4);
				}
				if (opposite.eval_a())
				{
					return ap.eval_a(2);
				}
			}
			// Also returned when the other end matches none of the four side checks, which leaves
			// the original null or eval_e value.
			return result;
		}
		/// <summary>
		/// Mirror of vmethod_8 for the target end, with ap.eval_a(8) as the default when neither
		/// end is known; the mapping from the other end's side is the same.
		/// </summary>
		internal virtual ap vmethod_9(eval_dg edge)
		{
			eval_cf targetSides = ((al)this.graph).eval_b(eval_bg.object_3);
			ap result = null;
			if (targetSides != null)
			{
				result = (ap)targetSides.eval_s(edge);
			}
			if (result == null || result.eval_e())
			{
				eval_cf sourceSides = ((al)this.graph).eval_b(eval_bg.object_2);
				if (sourceSides == null)
				{
					return ap.eval_a(8);
				}
				ap opposite = (ap)sourceSides.eval_s(edge);
				if (opposite == null || opposite.eval_e())
				{
					return ap.eval_a(8);
				}
				if (opposite.eval_g())
				{
					return ap.eval_a(8);
				}
				if (opposite.eval_b())
				{
					return ap.eval_a(1);
				}
				if (opposite.eval_d())
				{
					return ap.eval_a(4);
				}
				if (opposite.eval_a())
				{
					return ap.eval_a(2);
				}
			}
			return result;
		}
	}
}
