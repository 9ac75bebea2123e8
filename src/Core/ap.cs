namespace ZalmeNia.Core
{
	/// <summary>
	/// Side of a node where a link end should attach: 0 any side, 1 top, 2 bottom, 4 right, 8 left.
	/// A strong constraint also keeps the end's stored offset. The graph's providers under
	/// eval_bg.object_2 and eval_bg.object_3 hold the source and target constraints of its links.
	/// </summary>
	public class ap
	{
		private sbyte side;

		private bool strong;

		private ap(sbyte side, bool strong)
		{
			this.side = side;
			this.strong = strong;
		}

		public static ap eval_a(sbyte side)
		{
			return new ap(side, false);
		}

		public static ap eval_a(sbyte side, bool strong)
		{
			return new ap(side, strong);
		}

		/// <summary>
		/// Constraint of the link's target end, or null when the graph has none.
		/// </summary>
		public static ap eval_a(al graph, eval_dg edge)
		{
			IValueReader constraints = graph.eval_b(eval_bg.object_3);
			return constraints == null ? null : (ap)constraints.eval_s(edge);
		}

		/// <summary>
		/// Constraint of the link's source end, or null when the graph has none.
		/// </summary>
		public static ap eval_b(al graph, eval_dg edge)
		{
			IValueReader constraints = graph.eval_b(eval_bg.object_2);
			return constraints == null ? null : (ap)constraints.eval_s(edge);
		}

		public virtual sbyte eval_f()
		{
			return this.side;
		}

		public virtual bool eval_c()
		{
			return this.strong;
		}

		public virtual bool eval_e()
		{
			return this.side == 0;
		}

		public virtual bool eval_b()
		{
			return this.side == 8;
		}

		public virtual bool eval_a()
		{
			return this.side == 4;
		}

		public virtual bool eval_d()
		{
			return this.side == 2;
		}

		public virtual bool eval_g()
		{
			return this.side == 1;
		}
	}
}
