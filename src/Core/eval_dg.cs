/*
 * Represents a graph edge from kb (source) to kc (target). It carries its own next and previous
 * pointers for both endpoint lists: slot 0 for the source's outgoing list and slot 1 for the
 * target's incoming list.
 */
namespace ZalmeNia.Core
{
	public class eval_dg : eval_b6
	{
		internal eval_dg[] eval_dg_0;

		internal eval_dg[] eval_dg_1;

		internal eval_c4 kb;

		internal eval_c4 kc;

		internal int int_0;

		internal al eval_n_0;

		[System.Runtime.CompilerServices.SpecialName]
		public virtual al eval_c()
		{
			return this.eval_n_0;
		}

		protected internal eval_dg(al graph, eval_c4 source, eval_dg sourceAnchor, eval_c4 target, eval_dg targetAnchor, int sourcePosition, int targetPosition)
		{
			graph.vmethod_9(this, source, sourceAnchor, target, targetAnchor, sourcePosition, targetPosition);
		}

		public virtual int vmethod_5()
		{
			// If indices are stale, all edges are renumbered before int_0 is returned, so the
			// value is the edge's position in the container.
			if (this.eval_n_0.bool_1)
			{
				this.eval_n_0.vmethod_7();
			}
			return int_0;
		}

		public virtual eval_c4 eval_d()
		{
			return kb;
		}

		public virtual eval_c4 eval_a()
		{
			return kc;
		}

		/// <summary>
		/// Returns the endpoint opposite node. Any node other than kb, even one not on this edge,
		/// returns kb.
		/// </summary>
		public virtual eval_c4 eval_a(eval_c4 node)
		{
			if (this.kb == node)
			{
				return this.kc;
			}
			return this.kb;
		}

		protected internal virtual void eval_bf()
		{
			for (int i = 0; i <= 1; i++)
			{
				this.eval_dg_0[i] = null;
				this.eval_dg_1[i] = null;
			}
		}

		public virtual eval_dg eval_b()
		{
			return eval_dg_0[0];
		}

		public virtual eval_dg vmethod_6()
		{
			return eval_dg_0[1];
		}

		internal virtual void vmethod_7(al graph, eval_c4 source, eval_c4 target, int dataSize)
		{
			this.vmethod_0(dataSize);
			this.eval_n_0 = graph;
			this.eval_dg_0 = new eval_dg[2];
			this.eval_dg_1 = new eval_dg[2];
			this.kb = source;
			this.kc = target;
		}

		internal virtual void vmethod_8(al graph)
		{
			eval_n_0 = graph;
		}

		internal virtual bool eval_b(eval_c4 node)
		{
			return kb == node;
		}
	}
}
