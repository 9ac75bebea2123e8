/*
 * Extends eval_by with a pass that places a node's children across an angular window and pulls
 * each child toward a preferred angle read from an edge map. vmethod_8 supplies the map and
 * switches the pass on, and vmethod_9 decides per node whether it applies; otherwise eval_bg and
 * eval_bh use the base class. If the children overrun the window or stray more than double_4 from
 * their preferred angles, eval_bg scales every child's double_0 by 1 + eval_b() and lays them out
 * again.
 */
using eval_a5 = ZalmeNia.Core.INodeMap;
using eval_am = ZalmeNia.Core.IEdgeMap;
using eval_b9 = ZalmeNia.Core.IEdgeCursor;
using eval_cx = ZalmeNia.Core.DLinkNode;
using eval_q = ZalmeNia.Core.INodeCursor;
namespace ZalmeNia.Core
{
	using System;

	internal class eval_cc : eval_by
	{
		internal eval_a5 eval_a5_0;
		internal eval_am eval_am_0;
		internal bool bool_1;
		/// <summary>
		/// The largest allowed difference, in degrees, between a child's placed angle and its
		/// preferred angle before eval_bg grows the children and retries.
		/// </summary>
		internal double double_4;

		internal eval_cc()
		{
			this.bool_1 = false;
			this.double_4 = 90.0;
		}

		internal virtual void vmethod_8(eval_am edgeAngles, eval_a5 nodeData)
		{
			this.eval_a5_0 = nodeData;
			this.eval_am_0 = edgeAngles;
			this.bool_1 = true;
		}

		protected internal override void eval_bg(eval_c4 node)
		{
			if (!this.vmethod_9(node))
			{
				base.eval_bg(node);
			}
			else
			{
				double growth = this.eval_b();
				double span = this.eval_bh(node);
				// The window runs from (360 - span) / 2 up to limit and is centred on 180. For
				// example, a span of 120 gives a window from 120 to 240.
				double limit = ((360.0 - span) / 2.0) + span;
				eval_o edges = new eval_o(node.eval_n());
				while (true)
				{
					this.vmethod_1(node);
					double angle = (360.0 - span) / 2.0;
					eval_cx lastCell = null;
					bg lastInfo = null;
					for (DLinkNode cell = edges.GetFirstNode(); cell != null; cell = cell.GetNext())
					{
						eval_dg edge = (eval_dg) cell.GetElement();
						eval_c4 child = edge.eval_a();
						bg info = this.eval_d(child);
						double preferred = this.eval_am_0.eval_u(edge);
						// gap is the shift that makes angle + eval_c meet the preferred angle. For
						// example, angle 120, eval_c 10 and preferred 200 give 70.
						double gap = preferred - (angle + info.eval_c);
						if ((gap >= 0.0) && ((preferred + info.eval_b) >= limit))
						{
							if ((angle + info.eval_a()) <= limit)
							{
								gap = (limit - angle) - info.eval_a();
							}
							else
							{
								gap = 2.0 * (limit - (preferred + info.eval_b));
							}
						}
						info.eval_d = 0.0;
						if (gap >= 0.0)
						{
							info.eval_d = gap;
							lastCell = cell;
							lastInfo = info;
						}
						else
						{
							// A child that must move back moves only half the needed distance,
							// capped at half of eval_b + eval_c. The move is taken from eval_d
							// slack left by earlier children, newest first, and any part that
							// slack cannot cover is added back to angle.
							if (-gap > (info.eval_b + info.eval_c))
							{
								gap = (info.eval_b + info.eval_c) / 2.0;
							}
							else
							{
								gap /= -2.0;
							}
							angle -= gap;
							if ((angle <= limit) && ((angle + info.eval_a()) > limit))
							{
								angle += gap;
								gap = (angle + info.eval_a()) - limit;
								angle -= gap;
							}
							while (lastCell != null)
							{
								if (gap > lastInfo.eval_d)
								{
									gap -= lastInfo.eval_d;
									lastInfo.eval_d = 0.0;
									lastCell = lastCell.GetPrevious();
									if (lastCell != null)
									{
										lastInfo = this.eval_d(((eval_dg) lastCell.GetElement()).eval_a());
									}
									else
									{
										lastInfo = null;
									}
								}
								else
								{
									break;
								}
							}
							if (lastCell != null)
							{
								lastInfo.eval_d -= gap;
							}
							else
							{
								angle += gap;
							}
						}
						angle += info.eval_a();
					}
					if (angle <= limit)
					{
						double maxDeviation = 0.0;
						double position = (360.0 - span) / 2.0;
						eval_b9 edgeCursor = node.eval_n();
						while (edgeCursor.imethod_0())
						{
							eval_dg edge = edgeCursor.imethod_4();
							eval_c4 child = edge.eval_a();
							double preferred = this.eval_am_0.eval_u(edge);
							bg info = this.eval_d(child);
							double actual = position + info.eval_d + info.eval_c;
							if (maxDeviation < Math.Abs(actual - preferred))
							{
								maxDeviation = Math.Abs(actual - preferred);
							}
							position += info.eval_a();
							edgeCursor.imethod_1();
						}
						if (!(maxDeviation > this.double_4))
						{
							return;
						}
					}
					eval_q childCursor = node.vmethod_7();
					while (childCursor.imethod_0())
					{
						eval_c4 child = childCursor.imethod_5();
						this.eval_d(child).double_0 *= 1.0 + growth;
						childCursor.imethod_1();
					}
				}
			}
		}

		protected internal override double eval_bh(eval_c4 node)
		{
			if (!this.vmethod_9(node))
			{
				return base.eval_bh(node);
			}
			if (node.eval_a() == 0)
			{
				return this.eval_d();
			}
			return this.eval_c();
		}

		/// <summary>
		/// Applies only after vmethod_8, for a node whose eval_k() is nonzero and whose eval_h()
		/// edge has an entry in the angle map.
		/// </summary>
		internal virtual bool vmethod_9(eval_c4 node)
		{
			return ((this.bool_1 && (node.eval_k() != 0)) && (this.eval_am_0.eval_s(node.eval_h()) != null));
		}
	}
}
