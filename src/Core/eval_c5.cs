using System.Collections.Generic;

namespace ZalmeNia.Core
{
	/// <summary>
	/// Orders links by the position of one end within its layer: modes 0 and 3 by the target,
	/// modes 1 and 4 by the source. Equal positions compare as equal, so a sort of short lists
	/// keeps their order.
	/// </summary>
	internal class eval_c5 : IComparer<object>
	{
		private int[] positions;

		private int mode;

		internal eval_c5(int[] positions, int mode)
		{
			this.positions = positions;
			this.mode = mode;
		}

		public int Compare(object first, object second)
		{
			eval_dg firstEdge = (eval_dg)first;
			eval_dg secondEdge = (eval_dg)second;
			bool byTarget = this.mode == 0 || this.mode == 3;
			int firstPosition = this.positions[(byTarget ? firstEdge.eval_a() : firstEdge.eval_d()).vmethod_5()];
			int secondPosition = this.positions[(byTarget ? secondEdge.eval_a() : secondEdge.eval_d()).vmethod_5()];
			return firstPosition - secondPosition;
		}
	}
}
