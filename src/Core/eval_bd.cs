/*
 * Adds an x and y position to the width and height inherited from eval_p, giving a rectangle value
 * that compares by position first and by size second.
 */
using System;

namespace ZalmeNia.Core
{
	public class eval_bd : eval_p
	{
		public double double_1;

		public double double_2;

		[System.Runtime.CompilerServices.SpecialName]
		public virtual double vmethod_0()
		{
			return this.double_1;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public virtual double vmethod_1()
		{
			return this.double_2;
		}

		public eval_bd(Vector2d eval_ax_0, eval_p eval_p_0) : this(eval_ax_0.X, eval_ax_0.Y, eval_p_0.double_0, eval_p_0.eval_b)
		{
		}

		public eval_bd(double double_3, double double_4, double double_5, double double_6) : base(double_5, double_6)
		{
			this.double_1 = double_3;
			this.double_2 = double_4;
		}

		public override int GetHashCode()
		{
			// Truncated product of x and y, so x 2.5 and y 4 give 10; equal objects share x and y
			// and thus get equal codes.
			return (int)(this.double_1 * this.double_2);
		}

		public override bool Equals(object object_0)
		{
			if (this == object_0)
			{
				return true;
			}
			if (!(object_0 is eval_bd))
			{
				return false;
			}
			eval_bd other = (eval_bd)object_0;
			return other.double_1 == this.double_1 && other.double_2 == this.double_2 && other.double_0 == this.double_0 && other.eval_b == this.eval_b;
		}

		public override int CompareTo(object target)
		{
			// Orders by x, then y, then defers to eval_p for width and height; the cast throws
			// InvalidCastException for an argument that is not an eval_bd.
			eval_bd other = (eval_bd)target;
			if (this.double_1 < other.double_1)
			{
				return -1;
			}
			if (this.double_1 > other.double_1)
			{
				return 1;
			}
			if (this.double_2 < other.double_2)
			{
				return -1;
			}
			if (this.double_2 > other.double_2)
			{
				return 1;
			}
			return base.CompareTo(target);
		}
	}
}
