/*
 * Width-and-height pair with exact value equality, a hash, and an ordering by width and then by
 * height.
 */
using System;

namespace ZalmeNia.Core
{
	public class eval_p : IComparable
	{
		public double double_0;

		public double eval_b;

		[System.Runtime.CompilerServices.SpecialName]
		public virtual double eval_g()
		{
			return this.double_0;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public virtual double eval_f()
		{
			return this.eval_b;
		}

		public eval_p(double double_1, double double_2)
		{
			this.double_0 = double_1;
			this.eval_b = double_2;
		}

		public override bool Equals(object object_0)
		{
			if (this == object_0)
			{
				return true;
			}
			if (!(object_0 is eval_p))
			{
				return false;
			}
			eval_p other = (eval_p)object_0;
			return other.double_0 == this.double_0 && other.eval_b == this.eval_b;
		}

		public override int GetHashCode()
		{
			int sum = (int)(this.double_0 + this.eval_b);
			// Pairs the truncated sum with the truncated width in the manner of the Cantor pairing
			// function, so width 3 and height 4 give 7*8/2 + 3 = 31.
			return sum * (sum + 1) / 2 + (int)this.double_0;
		}

		public virtual int CompareTo(object target)
		{
			eval_p other = (eval_p)target;
			// Equals is virtual, so for an eval_bd it also compares position before width and
			// height are ordered.
			if (this.Equals(other))
			{
				return 0;
			}
			if (other.double_0 > this.double_0)
			{
				return -1;
			}
			if (other.double_0 < this.double_0)
			{
				return 1;
			}
			if (other.eval_b > this.eval_b)
			{
				return -1;
			}
			if (!(other.eval_b >= this.eval_b))
			{
				return 1;
			}
			return 0;
		}
	}
}
