using System;
using System.Windows;

namespace ZalmeNia.Core
{
	public class eval_bg
	{
		public static eval_ax eval_ax_0 = new eval_ax(0.0, 0.0);

		public static object object_0 = new object();

		public static object object_1 = new object();

		public static eval_cg eval_cg_0 = new eval_cg();

		public static eval_ax eval_ax_1 = new eval_ax(0.0, 0.0);

		public static object object_2 = "A";

		public static object object_3 = "B";

		public eval_bg()
		{
		}

		public static void smethod_0()
		{
		}

		public static int eval_d(eval_ax eval_ax_2, eval_ax eval_ax_3, eval_ax eval_ax_4)
		{
			return eval_bg.eval_a(eval_ax_2.double_0, eval_ax_2.double_1, eval_ax_3.double_0, eval_ax_3.double_1, eval_ax_4.double_0, eval_ax_4.double_1);
		}

		/// <summary>
		/// Orientation test of the third point against the line from the first point through the
		/// second, using the 2D cross product after moving the first point to the origin. Returns 1
		/// when the cross product is negative, -1 when positive and 0 when collinear; for example
		/// (0,0),(1,0),(0,1) gives cross -1 and result 1.
		/// </summary>
		public static int eval_a(double double_0, double double_1, double double_2, double double_3, double double_4, double double_5)
		{
			double_2 -= double_0;
			double_3 -= double_1;
			double_4 -= double_0;
			double_5 -= double_1;
			// An exact zero is needed for 0; there is no tolerance, so nearly collinear points
			// still count as turning one way or the other.
			double cross = double_4 * double_3 - double_5 * double_2;
			int result;
			if (cross >= 0.0)
			{
				if (cross <= 0.0)
				{
					result = 0;
					return result;
				}
				result = -1;
				return result;
			}
			result = 1;
			return result;
		}

		public static bool eval_c(eval_ax eval_ax_2, eval_ax eval_ax_3, eval_ax eval_ax_4)
		{
			return eval_bg.eval_d(eval_ax_2, eval_ax_3, eval_ax_4) > 0;
		}

		public static bool eval_b(eval_ax eval_ax_2, eval_ax eval_ax_3, eval_ax eval_ax_4)
		{
			return eval_bg.eval_d(eval_ax_2, eval_ax_3, eval_ax_4) < 0;
		}

		public static bool eval_a(eval_ax eval_ax_2, eval_ax eval_ax_3, eval_ax eval_ax_4)
		{
			return eval_bg.eval_d(eval_ax_2, eval_ax_3, eval_ax_4) == 0;
		}

		public static eval_al eval_b(eval_al eval_al_0)
		{
			return eval_bg.smethod_1(eval_al_0);
		}

		/// <summary>
		/// Builds the hull incrementally from a sorted copy of the input, so the caller's list is
		/// left unordered. Empty input gives an empty hull, and input of only identical points
		/// gives a one-point hull.
		/// </summary>
		public static eval_al smethod_1(eval_al eval_al_0)
		{
			eval_al points = new eval_al(eval_al_0.eval_p());
			eval_al hull = new eval_al();
			// The sweep below assumes sorted order; without this sort the upper and lower walks
			// can stop at the wrong vertices.
			points.vmethod_8();
			if (points.eval_u())
			{
				return hull;
			}
			eval_ax last = (eval_ax)points.vmethod_4();
			hull.eval_e(last);
			// Skips leading duplicates of the first point so the second hull vertex is a distinct
			// point.
			while (!points.eval_u())
			{
				if (!last.Equals(points.vmethod_3()))
				{
					break;
				}
				points.vmethod_4();
			}
			if (points.eval_u())
			{
				return hull;
			}
			last = (eval_ax)points.vmethod_4();
			eval_cx current = hull.eval_e(last);
			eval_c7 iterator = points.eval_p();
			while (iterator.imethod_0())
			{
				eval_ax point = (eval_ax)iterator.eval_as();
				// Consecutive duplicates are skipped; after sorting, that covers every duplicate.
				if (!point.Equals(last))
				{
					last = point;
					// While the hull is still only two points and the new point is collinear with
					// them, the second vertex is replaced instead of growing a degenerate
					// triangle.
					if (hull.vmethod_1() == 2 && eval_bg.eval_a((eval_ax)hull.vmethod_3(), (eval_ax)hull.vmethod_6(), point))
					{
						current.eval_a(point);
					}
					else
					{
						eval_cx upper;
						// Walks one way round the hull until the edge turns so the new point lies
						// outside it; the other loop walks the opposite way. The vertices strictly
						// between the two stops become interior and are removed below.
						for (upper = current; !eval_bg.eval_b((eval_ax)hull.eval_a(upper).eval_c(), (eval_ax)upper.eval_c(), point); upper = hull.eval_a(upper))
						{
						}
						eval_cx lower;
						for (lower = current; !eval_bg.eval_c((eval_ax)hull.eval_d(lower).eval_c(), (eval_ax)lower.eval_c(), point); lower = hull.eval_d(lower))
						{
						}
						while (lower != hull.eval_d(upper))
						{
							hull.eval_c(hull.eval_d(upper));
						}
						current = hull.eval_b(point, upper);
					}
				}
				iterator.imethod_1();
			}
			return hull;
		}
	}
}
