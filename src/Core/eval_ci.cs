/*
 * Holds ten doubles. vmethod_0 subtracts three of them from double_0, and vmethod_1 adds three of
 * them to double_1.
 */
namespace ZalmeNia.Core
{
	internal class eval_ci
	{
		internal double double_0;

		internal double double_1;

		internal double double_2;

		internal double double_3;

		internal double double_4;

		internal double double_5;

		internal double double_6;

		internal double double_7;

		internal double eval_i;

		internal double eval_j;

		internal virtual double vmethod_0()
		{
			// For example, with double_0 10, double_2 1, double_4 2 and eval_i 0.5, the result is
			// 6.5.
			return this.double_0 - this.double_2 - this.double_4 - this.eval_i;
		}

		internal virtual double vmethod_1()
		{
			return this.double_1 + this.double_3 + this.double_5 + this.eval_j;
		}
	}
}
