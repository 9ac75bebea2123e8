using System;
using System.Windows;

namespace ZalmeNia.Core
{
	/// <summary>
	/// Wraps a core layouter. Before the core run it re-applies node positions and link routes and
	/// swaps in wrapped endpoint-constraint converters. Afterwards it re-applies them again and
	/// puts the original converters back.
	/// </summary>
	public class NormalizingLayoutStage : LayoutStage
	{
		internal ValueConverter m_sourceConverter;
		internal ValueConverter m_targetConverter;
		internal ValueConverter m_sourceWrapper;
		internal ValueConverter m_targetWrapper;

		public NormalizingLayoutStage()
		{
		}

		public override bool CanLayout(LayoutGraph graph)
		{
			return this.CanLayoutCore(graph);
		}

		public override void Layout(LayoutGraph graph)
		{
			// Finish runs even without a core layouter, so the converters swapped in by Prepare
			// are always put back in that path.
			this.Prepare(graph);
			if (this.GetCoreLayouter() != null)
			{
				this.DoLayoutCore(graph);
			}
			this.Finish(graph);
		}

		protected internal virtual void Prepare(LayoutGraph graph)
		{
			this.PrepareNodes(graph);
			this.PrepareLinks(graph);
			// Converters are wrapped after positions and routes have been re-applied.
			this.WrapConverters(graph);
		}

		private void PrepareNodes(LayoutGraph graph)
		{
			NodeIterator nodes = graph.GetNodeIterator();
			while (nodes.HasNext())
			{
				LayoutPoint location = graph.GetLocation(nodes.Next());
				graph.SetLocation(nodes.Next(), location);
				nodes.MoveNext();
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
			NodeIterator nodes = graph.GetNodeIterator();
			while (nodes.HasNext())
			{
				LayoutPoint location = graph.GetLocation(nodes.Next());
				graph.SetLocation(nodes.Next(), location);
				nodes.MoveNext();
			}
		}

		private void FinishLinks(LayoutGraph graph)
		{
			LinkIterator links = graph.GetLinkIterator();
			while (links.HasNext())
			{
				this.ReapplyLinkLayout(graph.GetLinkLayout(links.NextLink()));
				links.MoveNext();
			}
		}

		private void PrepareLinks(LayoutGraph graph)
		{
			LinkIterator links = graph.GetLinkIterator();
			while (links.HasNext())
			{
				this.ReapplyLinkLayout(graph.GetLinkLayout(links.NextLink()));
				links.MoveNext();
			}
		}

		/// <summary>
		/// Re-applies each point through its own setter: source first, then target, then bends in
		/// index order.
		/// </summary>
		private void ReapplyLinkLayout(LinkLayout linkLayout)
		{
			LayoutPoint point = linkLayout.GetSourcePoint();
			linkLayout.SetSourcePoint(point);
			point = linkLayout.GetTargetPoint();
			linkLayout.SetTargetPoint(point);
			for (int i = 0; i < linkLayout.GetBendCount(); i++)
			{
				LayoutPoint bend = linkLayout.GetBend(i);
				linkLayout.SetBend(i, bend.GetX(), bend.GetY());
			}
		}

		private void UnwrapConverters(LayoutGraph graph)
		{
			// Both converter methods require the graph to be a ConverterGraph; any other graph
			// makes this cast throw InvalidCastException.
			ConverterGraph converterGraph = (ConverterGraph)graph;
			// Only keys that were wrapped are restored. Clearing the fields makes a second call do
			// nothing for that key.
			if (this.m_sourceConverter != null)
			{
				converterGraph.SetConverter(LayoutKeys.SourcePortConstraint, this.m_sourceConverter);
				this.m_sourceConverter = null;
				this.m_sourceWrapper = null;
			}
			if (this.m_targetConverter != null)
			{
				converterGraph.SetConverter(LayoutKeys.TargetPortConstraint, this.m_targetConverter);
				this.m_targetConverter = null;
				this.m_targetWrapper = null;
			}
		}

		private void WrapConverters(LayoutGraph graph)
		{
			ConverterGraph converterGraph = (ConverterGraph)graph;
			// The original is kept before being replaced so that UnwrapConverters can put it back.
			// A null converter leaves the key unchanged.
			this.m_sourceConverter = converterGraph.GetConverter(LayoutKeys.SourcePortConstraint);
			if (this.m_sourceConverter != null)
			{
				this.m_sourceWrapper = new NormalizingLayoutStage.ConstraintConverter(this, this.m_sourceConverter);
				converterGraph.SetConverter(LayoutKeys.SourcePortConstraint, this.m_sourceWrapper);
			}
			this.m_targetConverter = converterGraph.GetConverter(LayoutKeys.TargetPortConstraint);
			if (this.m_targetConverter != null)
			{
				this.m_targetWrapper = new NormalizingLayoutStage.ConstraintConverter(this, this.m_targetConverter);
				converterGraph.SetConverter(LayoutKeys.TargetPortConstraint, this.m_targetWrapper);
			}
		}

		private class ConstraintConverter : ValueConverterAdapter
		{
			internal ValueConverter m_inner;

			public NormalizingLayoutStage Owner { get; private set; }

			public override object ConvertValue(object range)
			{
				// The cast throws if the inner converter returns something other than a
				// PortConstraint; null passes through.
				PortConstraint constraint = (PortConstraint)this.m_inner.ConvertValue(range);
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
	/// Every conversion throws NotSupportedException unless a subclass overrides it, so subclasses
	/// implement only the forms they support.
	/// </summary>
	public abstract class ValueConverterAdapter : ValueConverter
	{
		public virtual object ConvertValue(object range)
		{
			throw new System.NotSupportedException();
		}

		public virtual int ConvertInt(object range)
		{
			throw new System.NotSupportedException();
		}

		public virtual double ConvertDouble(object range)
		{
			throw new System.NotSupportedException();
		}

		public virtual bool ConvertBool(object range)
		{
			throw new System.NotSupportedException();
		}

		protected ValueConverterAdapter()
		{
		}
	}
}
