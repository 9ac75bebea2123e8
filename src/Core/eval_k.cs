/*
 * Finds the root of a model's tree, measures its depth and tests for leaves, for use by the tree
 * layouter.
 */
using eval_q = ZalmeNia.Core.INodeCursor;
using System;

namespace ZalmeNia.Core
{		
	internal class eval_k 
	{
		internal eval_b0 eval_a;
		
		internal eval_c4 eval_b;
		
		
		public eval_k(eval_b0 model) 
		{
			this.eval_a = model;
			this.FindRoot();
		}
		
		/// <summary>
		/// The root is looked up again lazily whenever none was found before.
		/// </summary>
		public virtual eval_c4 vmethod_0() 
		{
			if (this.eval_b == null) 
			{
				this.FindRoot();
			}
			return this.eval_b;
		}
		
		/// <summary>
		/// Counts levels: a lone root gives 1, and -1 means no root.
		/// </summary>
		public virtual int vmethod_1() 
		{
			if (this.eval_b == null) 
			{
				return -1;
			}
			return this.GetDepth(this.eval_b);
		}
		
		private int GetDepth(eval_c4 node) 
		{
			int depth = 0;
			eval_q children = node.vmethod_7();
			while (children.imethod_0()) 
			{
				depth = System.Math.Max(depth, this.GetDepth(children.imethod_5()));
				children.imethod_1();
			}
			return depth + 1;
		}
		
		public virtual bool vmethod_2(eval_c4 node) 
		{
			return node.eval_k() == 0;
		}
		
		/// <summary>
		/// Takes the first node, in the model's order, whose eval_a() is 0; if none qualifies,
		/// eval_b stays null.
		/// </summary>
		private void FindRoot() 
		{
			eval_q nodes = this.eval_a.vmethod_4();
			while (nodes.imethod_0()) 
			{
				if (nodes.imethod_5().eval_a() == 0) 
				{
					this.eval_b = nodes.imethod_5();
					break;
				}
				nodes.imethod_1();
			}
		}
	}
}
