/*
 * Linked list of edges whose accessors cast elements to eval_dg, and so does the nested cursor
 * returned by vmethod_9.
 */
using eval_al = ZalmeNia.Core.LinkedList;
using eval_b9 = ZalmeNia.Core.IEdgeCursor;
namespace ZalmeNia.Core
{
	public class eval_o : eval_al
	{
		public eval_o()
		{
		}

		public eval_o(eval_b9 eval_b9_0) : base(eval_b9_0)
		{
		}

		public virtual eval_b9 vmethod_9()
		{
			return new eval_o.eval_a(this);
		}

		public virtual eval_dg eval_d()
		{
			// The cast throws InvalidCastException if the first element is not an eval_dg; eval_b
			// below also removes the element it returns.
			return (eval_dg)base.GetFirst();
		}

		public virtual eval_dg eval_b()
		{
			return (eval_dg)base.RemoveFirst();
		}

		internal class eval_a : LinkedList.ListIterator, IEdgeCursor
		{
			private eval_o owner;

			public eval_a(eval_o eval_o_0) : base(eval_o_0)
			{
				this.SetOwner(eval_o_0);
			}

			private void SetOwner(eval_o eval_o_0)
			{
				this.owner = eval_o_0;
			}

			[System.Runtime.CompilerServices.SpecialName]
			public eval_o ki()
			{
				return this.owner;
			}

			public virtual eval_dg imethod_4()
			{
				return (eval_dg)this.eval_as();
			}
		}
	}
}
