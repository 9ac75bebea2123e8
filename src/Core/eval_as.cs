/*
 * Stores the drawn shape of an edge: a source point, a target point and an ordered list of bend
 * points between them.
 */
using eval_ax = ZalmeNia.Core.Vector2d;
using eval_bu = ZalmeNia.Core.IEdgeLayout;
using System.Collections.Generic;

namespace ZalmeNia.Core
{
	public class eval_as : eval_bu
	{
		private List<object> points;

		private eval_ax sourcePoint;

		private eval_ax targetPoint;

		[System.Runtime.CompilerServices.SpecialName]
		public virtual eval_ax eval_i()
		{
			return this.sourcePoint;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public virtual void eval_j(eval_ax value)
		{
			this.sourcePoint = value;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public virtual eval_ax eval_k()
		{
			return this.targetPoint;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public virtual void eval_l(eval_ax value)
		{
			this.targetPoint = value;
		}

		public eval_as()
		{
			// Both end points start as eval_bg.eval_ax_0, and the bend list starts empty.
			this.sourcePoint = eval_bg.eval_ax_0;
			this.targetPoint = eval_bg.eval_ax_0;
			this.points = new List<object>(10);
		}

		public virtual int eval_n()
		{
			return this.points.Count;
		}

		public virtual eval_ax eval_m(int index)
		{
			// Points are stored as objects and cast back when read.
			return (eval_ax)this.points[index];
		}

		public virtual void eval_o(int index, double x, double y)
		{
			// Replaces an existing bend. An index at or past eval_n() makes List throw
			// ArgumentOutOfRangeException instead of appending, so use eval_p to add a bend.
			this.points[index] = new eval_ax(x, y);
		}

		public virtual void eval_p(double x, double y)
		{
			this.points.Add(new eval_ax(x, y));
		}

		public virtual void eval_q()
		{
			this.points.Clear();
		}

		/// <summary>
		/// A fresh shape for a new link: straight, with no bends.
		/// </summary>
		public virtual eval_as eval_g()
		{
			return new eval_as();
		}
	}
}
