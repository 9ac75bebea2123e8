namespace ZalmeNia.Core
{
	/// <summary>
	/// End point of a polyline.
	/// </summary>
	public class eval_ab
	{
		private double x;

		private double y;

		public eval_ab()
		{
		}

		public virtual void vmethod_0(PolylineCollection polyline)
		{
		}

		public virtual double eval_a()
		{
			return this.x;
		}

		public virtual double eval_b()
		{
			return this.y;
		}

		public virtual void eval_a(double x, double y)
		{
			this.x = x;
			this.y = y;
		}

		/// <summary>
		/// Copies the location only; the copy belongs to no polyline until it is set on one.
		/// </summary>
		public virtual eval_ab eval_c()
		{
			eval_ab copy = new eval_ab();
			copy.eval_a(this.x, this.y);
			return copy;
		}
	}
}
