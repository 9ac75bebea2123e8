/*
 * Layout stage that can hold one chained layouter; the protected helpers let a derived stage pass
 * the same graph on to it.
 */
using eval_ay = ZalmeNia.Core.ILayoutStage;
using eval_c = ZalmeNia.Core.ILayouter;
namespace ZalmeNia.Core
{
	public abstract class eval_bq : eval_ay
	{
		private eval_c chained;

		protected eval_bq()
		{
		}

		public abstract bool eval_y(eval_b0 eval_b0_0);

		public abstract void eval_z(eval_b0 eval_b0_0);

		[System.Runtime.CompilerServices.SpecialName]
		public virtual eval_c eval_a7()
		{
			return this.chained;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public virtual void eval_a8(eval_c eval_c_1)
		{
			this.chained = eval_c_1;
		}

		protected internal virtual void eval_j(eval_b0 eval_b0_0)
		{
			if (this.chained != null)
			{
				this.chained.eval_z(eval_b0_0);
			}
		}

		protected internal virtual bool eval_i(eval_b0 eval_b0_0)
		{
			// With nothing chained this reports true; otherwise it returns the chained layouter's
			// answer.
			return this.chained == null || this.chained.eval_y(eval_b0_0);
		}
	}
}
