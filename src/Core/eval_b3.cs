/*
 * Orders eval_dg items by eval_bl of their eval_a() nodes, scaled by 100 and truncated, so
 * differences under 0.01 count as equal.
 */
using System.Collections;
using System.Collections.Generic;
namespace ZalmeNia.Core
{		
	public class eval_b3  : IComparer <object> {
		
		public virtual int Compare(object x, object y) 
		{
			eval_c4 first = ((eval_dg) x).eval_a();
			eval_c4 second = ((eval_dg) y).eval_a();
			eval_b0 model = (eval_b0) first.eval_l();
			return (int) (100 * (model.eval_bl(first) - model.eval_bl(second)));
		}
	}
}
