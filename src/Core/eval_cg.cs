/*
 * Holds a sequence of objects in an internal linked list and exposes it through a raw cursor or
 * through the nested ao cursor. That cursor forwards every call to the raw one and can cast the
 * current element to eval_ax.
 */
using eval_al = ZalmeNia.Core.LinkedList;
using eval_an = ZalmeNia.Core.IAnimation;
using eval_ax = ZalmeNia.Core.Vector2d;
using eval_c7 = ZalmeNia.Core.ICursor;
using System.Collections.Generic;

namespace ZalmeNia.Core
{
	public sealed class eval_cg
	{
		internal eval_al eval_al_0;

		public eval_cg()
		{
			this.eval_al_0 = new eval_al();
		}

		public eval_cg(List<object> list_0)
		{
			// A null list gives an empty sequence; otherwise the elements are copied in order.
			if (list_0 == null)
			{
				this.eval_al_0 = new eval_al();
				return;
			}
			this.eval_al_0 = new eval_al();
			for (int i = 0; i < list_0.Count; i++)
			{
				this.eval_al_0.Add(list_0[i]);
			}
		}

		public eval_c7 eval_a()
		{
			return this.eval_al_0.GetIterator();
		}

		public eval_an eval_b()
		{
			return new eval_cg.ao(this, this.eval_al_0.GetIterator());
		}

		public eval_cg eval_d()
		{
			// Inserting each element at the front reverses the order, so a, b, c become c, b, a;
			// the element objects themselves are shared, not copied.
			List<object> list = new List<object>(10);
			eval_c7 iterator = this.eval_a();
			while (iterator.imethod_0())
			{
				list.Insert(0, iterator.eval_as());
				iterator.imethod_1();
			}
			return new eval_cg(list);
		}

		public int eval_c()
		{
			return this.eval_al_0.Count;
		}

		internal class ao : eval_an
		{
			private eval_cg owner;

			internal eval_c7 eval_c7_0;

			private void SetOwner(eval_cg eval_cg_0)
			{
				this.owner = eval_cg_0;
			}

			[System.Runtime.CompilerServices.SpecialName]
			public eval_cg eval_a()
			{
				return this.owner;
			}

			public bool imethod_0()
			{
				return this.eval_c7_0.imethod_0();
			}

			public void imethod_1()
			{
				this.eval_c7_0.imethod_1();
			}

			public void imethod_2()
			{
				this.eval_c7_0.imethod_2();
			}

			public void eval_d()
			{
				this.eval_c7_0.eval_d();
			}

			public void eval_e()
			{
				this.eval_c7_0.eval_e();
			}

			public object eval_as()
			{
				return this.eval_c7_0.eval_as();
			}

			public int imethod_3()
			{
				return this.eval_c7_0.imethod_3();
			}

			public eval_ax imethod_4()
			{
				// Throws InvalidCastException when the current element is not an eval_ax.
				return (eval_ax)this.eval_c7_0.eval_as();
			}

			internal ao(eval_cg eval_cg_0, eval_c7 eval_c7_1)
			{
				this.SetOwner(eval_cg_0);
				this.eval_c7_0 = eval_c7_1;
			}
		}
	}
}
