/*
 * Runs a layout step between two passes over the graph, provided eval_a7() is non-null. Prepare
 * writes each node location, link end point and bend point back through its setter. It also swaps
 * the converters stored under eval_bg.object_2 and eval_bg.object_3 for wrappers that cast their
 * eval_s results to PortConstraint. Finish repeats the write-back, puts the saved converters back
 * and clears the fields that hold them. Finish relies on the fields that Prepare filled, so the
 * two must be called in that order on the same graph.
 */
using System;
using System.Windows;

namespace ZalmeNia.Core
{
	using ConverterGraph = al;
	using LayoutGraph = eval_b0;
	using LayoutPoint = Vector2d;
	using LayoutStage = eval_bq;
	using LinkIterator = IEdgeCursor;
	using LinkLayout = IEdgeLayout;
	using NodeIterator = INodeCursor;
	using PortConstraint = ap;
	using ValueConverter = IValueReader;

	public class NormalizingLayoutStage : LayoutStage
	{
		internal ValueConverter m_sourceConverter;
		internal ValueConverter m_targetConverter;
		internal ValueConverter m_sourceWrapper;
		internal ValueConverter m_targetWrapper;

		public NormalizingLayoutStage()
		{
		}

		public override bool eval_y(LayoutGraph graph)
		{
			return this.eval_i(graph);
		}

		/// <summary>
		/// Finish runs even when eval_j is skipped, so converters swapped in during Prepare are put
		/// back either way.
		/// </summary>
		public override void eval_z(LayoutGraph graph)
		{
			this.Prepare(graph);
			if (this.eval_a7() != null)
			{
				this.eval_j(graph);
			}
			this.Finish(graph);
		}

		protected internal virtual void Prepare(LayoutGraph graph)
		{
			this.PrepareNodes(graph);
			this.PrepareLinks(graph);
			this.WrapConverters(graph);
		}

		private void PrepareNodes(LayoutGraph graph)
		{
			NodeIterator nodes = graph.vmethod_4();
			while (nodes.imethod_0())
			{
				LayoutPoint location = graph.eval_c(nodes.imethod_5());
				graph.eval_b(nodes.imethod_5(), location);
				nodes.imethod_1();
			}
		}

		protected internal virtual void Finish(LayoutGraph graph)
		{
			this.FinishNodes(graph);
			this.FinishLinks(graph);
			this.UnwrapConverters(graph);
		}

		private void FinishNodes(LayoutGraph graph)
		{
			NodeIterator nodes = graph.vmethod_4();
			while (nodes.imethod_0())
			{
				LayoutPoint location = graph.eval_c(nodes.imethod_5());
				graph.eval_b(nodes.imethod_5(), location);
				nodes.imethod_1();
			}
		}

		private void FinishLinks(LayoutGraph graph)
		{
			LinkIterator links = graph.vmethod_5();
			while (links.imethod_0())
			{
				this.ReapplyLinkLayout(graph.eval_h(links.imethod_4()));
				links.imethod_1();
			}
		}

		private void PrepareLinks(LayoutGraph graph)
		{
			LinkIterator links = graph.vmethod_5();
			while (links.imethod_0())
			{
				this.ReapplyLinkLayout(graph.eval_h(links.imethod_4()));
				links.imethod_1();
			}
		}

		/// <summary>
		/// Each point is read and written back as it is. The bend count eval_n() is re-read on
		/// every pass of the loop, and each bend is written as separate x and y values.
		/// </summary>
		private void ReapplyLinkLayout(LinkLayout linkLayout)
		{
			LayoutPoint point = linkLayout.eval_i();
			linkLayout.eval_j(point);
			point = linkLayout.eval_k();
			linkLayout.eval_l(point);
			for (int i = 0; i < linkLayout.eval_n(); i++)
			{
				LayoutPoint bend = linkLayout.eval_m(i);
				linkLayout.eval_o(i, bend.GetX(), bend.GetY());
			}
		}

		private void UnwrapConverters(LayoutGraph graph)
		{
			// The cast throws InvalidCastException if the graph is not a ConverterGraph, and the
			// same holds in WrapConverters.
			ConverterGraph converterGraph = (ConverterGraph)graph;
			if (this.m_sourceConverter != null)
			{
				converterGraph.eval_a(eval_bg.object_2, this.m_sourceConverter);
				// Clearing the saved converter means a second Finish without a new Prepare leaves
				// that key untouched.
				this.m_sourceConverter = null;
				this.m_sourceWrapper = null;
			}
			if (this.m_targetConverter != null)
			{
				converterGraph.eval_a(eval_bg.object_3, this.m_targetConverter);
				this.m_targetConverter = null;
				this.m_targetWrapper = null;
			}
		}

		private void WrapConverters(LayoutGraph graph)
		{
			ConverterGraph converterGraph = (ConverterGraph)graph;
			this.m_sourceConverter = converterGraph.eval_b(eval_bg.object_2);
			// A missing converter gets no wrapper, and UnwrapConverters then skips that key.
			if (this.m_sourceConverter != null)
			{
				this.m_sourceWrapper = new NormalizingLayoutStage.ConstraintConverter(this, this.m_sourceConverter);
				converterGraph.eval_a(eval_bg.object_2, this.m_sourceWrapper);
			}
			this.m_targetConverter = converterGraph.eval_b(eval_bg.object_3);
			if (this.m_targetConverter != null)
			{
				this.m_targetWrapper = new NormalizingLayoutStage.ConstraintConverter(this, this.m_targetConverter);
				converterGraph.eval_a(eval_bg.object_3, this.m_targetWrapper);
			}
		}

		/// <summary>
		/// Passes eval_s through to the wrapped converter and casts the result to PortConstraint. A
		/// result of another non-null type throws InvalidCastException. The other reads throw
		/// NotSupportedException from the base class.
		/// </summary>
		private class ConstraintConverter : ValueConverterAdapter
		{
			internal ValueConverter m_inner;

			public NormalizingLayoutStage Owner { get; private set; }

			public override object eval_s(object range)
			{
				PortConstraint constraint = (PortConstraint)this.m_inner.eval_s(range);
				return constraint;
			}

			internal ConstraintConverter(NormalizingLayoutStage owner, ValueConverter inner)
			{
				this.Owner = owner;
				this.m_inner = inner;
			}
		}
	}

	/// <summary>
	/// Base class for value converters in which each of the four reads throws NotSupportedException
	/// until a subclass overrides it.
	/// </summary>
	public abstract class ValueConverterAdapter : ValueConverter
	{
		public virtual object eval_s(object range)
		{
			throw new System.NotSupportedException();
		}

		public virtual int eval_t(object range)
		{
			throw new System.NotSupportedException();
		}

		public virtual double eval_u(object range)
		{
			throw new System.NotSupportedException();
		}

		public virtual bool eval_v(object range)
		{
			throw new System.NotSupportedException();
		}

		protected ValueConverterAdapter()
		{
		}
	}
}
