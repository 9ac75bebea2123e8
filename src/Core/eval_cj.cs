namespace ZalmeNia.Core
{
	/// <summary>
	/// Base of the layouters. eval_ao tells whether a graph can be laid out and eval_ap lays it out.
	/// Unless switched off with eval_a(false), each connected component is laid out on its own by
	/// eval_m, which then packs the components side by side.
	/// </summary>
	public abstract class eval_cj : ILayouter
	{
		private eval_m componentLayouter;

		private bool componentLayouterEnabled;

		protected eval_cj()
		{
			this.componentLayouter = new eval_m();
			this.componentLayouterEnabled = true;
		}

		public abstract bool eval_ao(eval_b0 graph);

		public abstract void eval_ap(eval_b0 graph);

		public virtual void eval_a(bool enabled)
		{
			this.componentLayouterEnabled = enabled;
		}

		public virtual bool eval_y(eval_b0 graph)
		{
			if (this.componentLayouterEnabled)
			{
				this.componentLayouter.eval_a8(new CoreLayouter(this));
				return this.componentLayouter.eval_y(graph);
			}
			return this.eval_ao(graph);
		}

		public virtual void eval_z(eval_b0 graph)
		{
			if (this.componentLayouterEnabled)
			{
				this.componentLayouter.eval_a8(new CoreLayouter(this));
				this.componentLayouter.eval_z(graph);
				return;
			}
			this.eval_ap(graph);
		}

		/// <summary>
		/// Hands each component to the owner's own checks and layout.
		/// </summary>
		private sealed class CoreLayouter : ILayouter
		{
			private eval_cj owner;

			internal CoreLayouter(eval_cj owner)
			{
				this.owner = owner;
			}

			public bool eval_y(eval_b0 graph)
			{
				return this.owner.eval_ao(graph);
			}

			public void eval_z(eval_b0 graph)
			{
				this.owner.eval_ap(graph);
			}
		}
	}
}
