/*
 * Base for nodes and edges. eval_c is the per-element data array sized by vmethod_0, and two
 * element links are read and written through vmethod_1 to vmethod_4.
 */
namespace ZalmeNia.Core
{
	public class eval_b6
	{
		internal eval_b6 eval_b6_0;

		internal eval_b6 eval_b;

		internal object[] eval_c;

		protected internal eval_b6()
		{
		}

		internal virtual void vmethod_0(int size)
		{
			this.eval_c = new object[size];
		}

		internal virtual eval_b6 vmethod_1()
		{
			return this.eval_b6_0;
		}

		internal virtual eval_b6 vmethod_2()
		{
			return this.eval_b;
		}

		internal virtual void vmethod_3(eval_b6 element)
		{
			this.eval_b6_0 = element;
		}

		internal virtual void vmethod_4(eval_b6 element)
		{
			this.eval_b = element;
		}
	}
}
