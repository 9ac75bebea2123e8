using eval_a5 = ZalmeNia.Core.INodeMap;
using eval_cf = ZalmeNia.Core.IValueReader;
using eval_cr = ZalmeNia.Core.IElementUI;
using eval_l = ZalmeNia.Core.YValuesLinkedList;
using eval_q = ZalmeNia.Core.INodeCursor;
using System;
using System.Windows;

namespace ZalmeNia.Core
{
    /// <summary>
	/// 经典分层树图布局器基类，包含构建图层的算法和布局对象。
	/// </summary>
	/// <remarks>
	/// 用于支持向上，向下，向左和向右布局不同方向。
	/// </remarks>
    public abstract class eval_cw : eval_cr
    {
        /// <summary>
		/// 水平之间的间距
		/// </summary>
		protected internal double lg = 20;
		
		/// <summary>
		/// 相邻图层之间的间距
		/// </summary>
		protected internal double lh = 60;
		
		/// <summary>
		/// 垂直之间的间距
		/// </summary>
		protected internal double eval_c = 5;

		/// <summary>
		/// 父子节点之间垂直方向的偏移量
		/// </summary>
		protected internal double eval_d = 0;
		
		/// <summary>
		/// Shape store that subclasses set through eval_bx.
		/// </summary>
		protected internal eval_a5 eval_e;
		/// <summary>
		/// 布局的数据模型
		/// </summary>
		protected internal eval_b0 eval_b0_0;
		
		/// <summary>
		/// 设置两个相邻节点之间的垂直间距
		/// </summary>
		/// <param name="value">全局垂直方向间距</param>
		[System.Runtime.CompilerServices.SpecialName]
		public virtual void eval_bu(double value)
		{
			this.eval_c = value;
		}
		
		/// <summary>
		/// 设置父子节点之间垂直方向的偏移量，默认情况下为0。
		/// </summary>
		/// <param name="value">父子节点之间垂直方向的偏移量</param>
		[System.Runtime.CompilerServices.SpecialName]
		public virtual void eval_bv(double value)
		{
			this.eval_d = value;
		}
		
		/// <summary>
		/// 设置同一个子层内节点之间的水平间距。
		/// </summary>
		/// <param name="value">全局水平方向间距</param>
		[System.Runtime.CompilerServices.SpecialName]
		public virtual void eval_bw(double value)
		{
			this.lg = value;
		}
		
		[System.Runtime.CompilerServices.SpecialName]
		public virtual void eval_bx(eval_a5 value)
		{
			this.eval_e = value;
		}
		
		/// <summary>
		/// 子类必须实现这个方法，此方法完成水平树类型布局的真正意义上的排列工作。
		/// </summary>
		/// <param name="layers">指定的带有图层信息的节点队列。</param>
		/// <param name="context">指定的带有图层信息的节点队列之间的关系。</param>
		protected internal abstract void eval_b0(eval_l[] layers, eval_cf context); 
		
		/// <summary>
		/// 使用默认间距构造布局器。
		/// </summary>
		public eval_cw() : base()
		{
			this.lg = 20;
			this.lh = 60;
			this.eval_c = 5;
			this.eval_d = 0;
		}
		
		/// <summary>
		/// 设置相邻图层之间的间距
		/// </summary>
		/// <param name="value">间距值</param>
		public virtual void eval_by(double value)
		{
			this.lh = value;
		}
		
		/// <summary>
		/// 得到相邻图层之间的间距大小。
		/// </summary>
		/// <returns>相邻图层之间的间距大小。</returns>
		public virtual double eval_b()
		{
			return this.lh;
		}
		
		/// <summary>
		/// 按图层排列节点队列。
		/// </summary>
		/// <param name="model">数据模型。</param>
		/// <param name="layers">节点队列。</param>
		public virtual void eval_a(eval_b0 model, eval_l[] layers)
		{
			// Each layer is turned into an iterator and laid out by the overload below.
			eval_q[] iterators = new eval_q[layers.Length];
			for (int i = 0; i < layers.Length; i++)
			{
				iterators[i] = layers[i].GetValuesIterator();
			}
			this.eval_a(model, iterators);
		}
		
		/// <summary>
		/// 计算每个节点队列的最大尺寸，并依次确定各图层中节点的位置。
		/// </summary>
		/// <param name="model">数据模型。</param>
		/// <param name="layers">节点队列。</param>
		public virtual void eval_a(eval_b0 model, eval_q[] layers)
		{
			// Layers advance along x: each layer's width is the largest eval_bq in it. For
			// example, widths 30 and 50 with a gap of 60 start layer 2 at x 90.
			double[] doubles = new double[layers.Length];
			double x = 0;
			for (int i = 0; i < layers.Length; i++)
			{
				eval_q Nodes = layers[i];
				double w = 0;
				// Resets the iterator, since it is walked twice and then reset again for later
				// use.
				Nodes.eval_d();
				while (Nodes.imethod_0())
				{
					w = Math.Max(w, model.eval_bq(Nodes.imethod_5()));
					Nodes.imethod_1();
				}
				doubles[i] = w;
				Nodes.eval_d();
				while (Nodes.imethod_0())
				{
					// Centres narrower nodes within the layer's width, so a 20-wide node in a
					// 50-wide layer gets dx 15.
					double dx = ((doubles[i] - model.eval_bq(Nodes.imethod_5())) / 2);
					model.eval_b(Nodes.imethod_5(), new Vector2d(model.vmethod_10(Nodes.imethod_5()), x + dx));
					Nodes.imethod_1();
				}
				double hx = this.eval_b();
				x += doubles[i] + hx;
				Nodes.eval_d();
			}
		}


	    /// <summary>
		/// 根据上下文对象和队列执行布局。
		/// </summary>
		/// <param name="model">数据模型。</param>
		/// <param name="layers">节点队列。</param>
		/// <param name="context">上下文对象。</param>
		public virtual void eval_bz(
			eval_b0 model,
			eval_l[] layers,
			eval_cf context)
		{
			// The model is stored before eval_b0 runs so that subclasses can read it there.
			this.eval_b0_0 = model;
			this.eval_b0(layers, context);
		}
    }
}
