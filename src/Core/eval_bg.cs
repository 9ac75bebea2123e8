/*
 * Planar geometry helpers: an orientation test on three points and an incremental convex hull
 * built on it. The hull sorts a copy of the input, drops repeated points and grows a linked list
 * of hull vertices, using the orientation predicates to decide which vertices a new point
 * replaces.
 */
using eval_al = ZalmeNia.Core.LinkedList;
using eval_ax = ZalmeNia.Core.Vector2d;
using eval_cx = ZalmeNia.Core.DLinkNode;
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
			return eval_bg.eval_a(eval_ax_2.X, eval_ax_2.Y, eval_ax_3.X, eval_ax_3.Y, eval_ax_4.X, eval_ax_4.Y);
		}

		public static int eval_a(double double_0, double double_1, double double_2, double double_3, double double_4, double double_5)
		{
			// Moves the first point to the origin and takes the cross product of the other two
			// offsets; a positive cross yields -1, a negative one 1 and zero, for collinear
			// points, 0. Example: (0,0), (1,0), (0,1) give cross 0*0 - 1*1 = -1, so the result is
			// 1.
			double_2 -= double_0;
			double_3 -= double_1;
			double_4 -= double_0;
			double_5 -= double_1;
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

		public static eval_al smethod_1(eval_al eval_al_0)
		{
			// Works on a sorted copy so the caller's list keeps its order; empty input gives an
			// empty hull, and input whose points all equal the first gives a one-point hull.
			LinkedList points = new LinkedList(eval_al_0.GetIterator());
			eval_al hull = new eval_al();
			points.Sort();
			if (points.IsEmpty())
			{
				return hull;
			}
			Vector2d last = (Vector2d)points.RemoveFirst();
			hull.AddLast(last);
			while (!points.IsEmpty())
			{
				if (!last.Equals(points.GetFirst()))
				{
					break;
				}
				points.RemoveFirst();
			}
			if (points.IsEmpty())
			{
				return hull;
			}
			last = (Vector2d)points.RemoveFirst();
			DLinkNode current = hull.AddLast(last);
			ICursor iterator = points.GetIterator();
			while (iterator.imethod_0())
			{
				eval_ax point = (eval_ax)iterator.eval_as();
				if (!point.Equals(last))
				{
					last = point;
					// While the hull has only two points, a collinear new point replaces the
					// second one instead of being added.
					if (hull.Size() == 2 && eval_bg.eval_a((Vector2d)hull.GetFirst(), (Vector2d)hull.GetLast(), point))
					{
						current.SetElement(point);
					}
					else
					{
						eval_cx upper;
						// Walks back from the last inserted vertex while the turn is not
						// clockwise, and forward while it is not counterclockwise; the vertices
						// strictly between the two stops are removed, and the point is then
						// inserted after upper.
						for (upper = current; !eval_bg.eval_b((Vector2d)hull.GetPreviousNode(upper).GetElement(), (Vector2d)upper.GetElement(), point); upper = hull.GetPreviousNode(upper))
						{
						}
						eval_cx lower;
						for (lower = current; !eval_bg.eval_c((Vector2d)hull.GetNextNode(lower).GetElement(), (Vector2d)lower.GetElement(), point); lower = hull.GetNextNode(lower))
						{
						}
						while (lower != hull.GetNextNode(upper))
						{
							hull.RemoveNode(hull.GetNextNode(upper));
						}
						current = hull.InsertAfter(point, upper);
					}
				}
				iterator.imethod_1();
			}
			return hull;
		}
	}
}
