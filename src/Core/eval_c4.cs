/*
 * Represents a graph node that keeps its edges in two doubly linked lists: outgoing at index 0 and
 * incoming at index 1. The head of each list is in eval_dg_0, the tail in eval_dg_1 and the length
 * in int_0. The links themselves live in the edges: an edge's slot 0 threads it through its
 * source's outgoing list, and its slot 1 threads it through its target's incoming list, so a
 * self-loop appears in both lists of one node. The owning al calls vmethod_10, vmethod_11 and
 * vmethod_12 to link and unlink edges, and the nested cursors walk these lists forwards or
 * backwards.
 */
using eval_b9 = ZalmeNia.Core.IEdgeCursor;
using eval_q = ZalmeNia.Core.INodeCursor;
using System;

namespace ZalmeNia.Core
{
	public class eval_c4 : eval_b6
	{
		internal al eval_n_0;

		internal eval_dg[] eval_dg_0;

		internal eval_dg[] eval_dg_1;

		internal int[] int_0;

		/// <summary>
		/// Position index. Read it through vmethod_5, which renumbers the graph first when indices
		/// are stale.
		/// </summary>
		internal int int_1;

		[System.Runtime.CompilerServices.SpecialName]
		public virtual al eval_l()
		{
			return this.eval_n_0;
		}

		protected internal eval_c4(al graph)
		{
			graph.vmethod_8(this);
		}

		/// <summary>
		/// Total degree. A self-loop counts twice, once in each list.
		/// </summary>
		public virtual int eval_j()
		{
			return int_0[0] + int_0[1];
		}

		public virtual int eval_a()
		{
			return int_0[1];
		}

		public virtual int eval_k()
		{
			return int_0[0];
		}

		public virtual int vmethod_5()
		{
			if (this.eval_n_0.bool_0)
			{
				this.eval_n_0.vmethod_6();
			}
			return int_1;
		}

		public virtual eval_dg eval_h()
		{
			return eval_dg_0[0];
		}

		public virtual eval_dg eval_b()
		{
			return eval_dg_0[1];
		}

		public virtual eval_b9 vmethod_6()
		{
			return new eval_c4.aj(this);
		}

		public virtual eval_b9 eval_c()
		{
			return new eval_c4.ah(this, 1);
		}

		public virtual eval_b9 eval_n()
		{
			return new eval_c4.ah(this, 0);
		}

		public virtual eval_q eval_d()
		{
			return new eval_c4.ak(this);
		}

		/// <summary>
		/// Cursor over predecessors: it walks the incoming list and yields each edge's source.
		/// </summary>
		public virtual eval_q eval_m()
		{
			return new eval_c4.ai(this, 1);
		}

		/// <summary>
		/// Cursor over successors: it walks the outgoing list and yields each edge's target.
		/// </summary>
		public virtual eval_q vmethod_7()
		{
			return new eval_c4.ai(this, 0);
		}

		/// <summary>
		/// Walks the outgoing list and returns the first edge to target, or null if there is none.
		/// eval_a does the same over the incoming list, matching by source.
		/// </summary>
		public virtual eval_dg eval_c(eval_c4 target)
		{
			eval_dg edge = this.eval_dg_0[0];
			while (edge != null)
			{
				if (edge.eval_a() == target)
				{
					return edge;
				}
				edge = edge.eval_dg_0[0];
			}
			return null;
		}

		public virtual eval_dg eval_a(eval_c4 source)
		{
			eval_dg edge = this.eval_dg_0[1];
			while (edge != null)
			{
				if (edge.eval_d() == source)
				{
					return edge;
				}
				edge = edge.eval_dg_0[1];
			}
			return null;
		}

		/// <summary>
		/// Outgoing edges are tried first, so when edges run both ways, the one leaving this node
		/// is returned.
		/// </summary>
		public virtual eval_dg eval_b(eval_c4 other)
		{
			eval_dg edge = this.eval_c(other);
			if (edge == null)
			{
				edge = this.eval_a(other);
			}
			return edge;
		}

		public virtual void eval_a(System.Collections.Generic.IComparer<object> comparer)
		{
			// Each call allocates a buffer exactly as long as the list.
			this.vmethod_14(comparer, 1, new eval_dg[this.eval_a()]);
		}

		public virtual void eval_b(System.Collections.Generic.IComparer<object> comparer)
		{
			this.vmethod_14(comparer, 0, new eval_dg[this.eval_k()]);
		}

		/// <summary>
		/// Runs before the node joins a graph. The lists start with null heads and tails and zero
		/// lengths.
		/// </summary>
		internal virtual void vmethod_8(al graph, int dataSize)
		{
			this.vmethod_0(dataSize);
			this.eval_n_0 = graph;
			this.eval_dg_0 = new eval_dg[2];
			this.eval_dg_1 = new eval_dg[2];
			this.int_0 = new int[2];
		}

		internal virtual void vmethod_9(al graph)
		{
			this.eval_n_0 = graph;
		}

		internal virtual eval_c4 eval_b(eval_dg edge)
		{
			return edge.kb;
		}

		internal virtual eval_c4 eval_a(eval_dg edge)
		{
			return edge.kc;
		}

		/// <summary>
		/// Inserts edge into list listIndex next to anchor. Position 0 places it after anchor, any
		/// other value places it before, and a null anchor appends it at the tail. The edge's own
		/// pointers use slot linkIndex. Each neighbour's slot is worked out from the neighbour
		/// itself: linkIndex for a self-loop, otherwise 0 when this node is its source and 1 when
		/// it is not.
		/// </summary>
		internal virtual void vmethod_10(eval_dg edge, eval_dg anchor, int listIndex, int linkIndex, int position)
		{
			if (anchor == null)
			{
				this.vmethod_11(edge, listIndex, linkIndex);
				return;
			}
			int anchorLink;
			if (this.eval_b(anchor) == this.eval_a(anchor))
			{
				anchorLink = linkIndex;
			}
			else
			{
				anchorLink = ((this != this.eval_b(anchor)) ? 1 : 0);
			}
			// Example: for list A, B with anchor A, the result is A, edge, B, and B's previous
			// pointer moves to edge. With anchor B, edge becomes the new tail.
			if (position == 0)
			{
				eval_dg next = anchor.eval_dg_0[anchorLink];
				edge.eval_dg_1[linkIndex] = anchor;
				edge.eval_dg_0[linkIndex] = next;
				anchor.eval_dg_0[anchorLink] = edge;
				if (next == null)
				{
					this.eval_dg_1[listIndex] = edge;
				}
				else if (this.eval_b(next) == this.eval_a(next))
				{
					next.eval_dg_1[linkIndex] = edge;
				}
				else
				{
					eval_dg[] nextPrevious = next.eval_dg_1;
					int nextLink = (this != this.eval_b(next)) ? 1 : 0;
					nextPrevious[nextLink] = edge;
				}
			}
			else
			{
				// Example: for list A, B with anchor A, the result is edge, A, B, and edge becomes
				// the new head.
				eval_dg previous = anchor.eval_dg_1[anchorLink];
				edge.eval_dg_0[linkIndex] = anchor;
				edge.eval_dg_1[linkIndex] = previous;
				anchor.eval_dg_1[anchorLink] = edge;
				if (previous == null)
				{
					this.eval_dg_0[listIndex] = edge;
				}
				else if (this.eval_b(previous) == this.eval_a(previous))
				{
					previous.eval_dg_0[linkIndex] = edge;
				}
				else
				{
					eval_dg[] previousNext = previous.eval_dg_0;
					int previousLink = (this != this.eval_b(previous)) ? 1 : 0;
					previousNext[previousLink] = edge;
				}
			}
			this.int_0[listIndex]++;
		}

		/// <summary>
		/// Appends at the tail. In an empty list the edge becomes both head and tail. Otherwise,
		/// the old tail's next pointer, in the old tail's own slot, is set to the edge.
		/// </summary>
		internal virtual void vmethod_11(eval_dg edge, int listIndex, int linkIndex)
		{
			eval_dg last = this.eval_dg_1[listIndex];
			edge.eval_dg_0[linkIndex] = null;
			if (last == null)
			{
				this.eval_dg_0[listIndex] = edge;
				edge.eval_dg_1[linkIndex] = null;
			}
			else
			{
				edge.eval_dg_1[linkIndex] = last;
				if (this.eval_b(last) == this.eval_a(last))
				{
					last.eval_dg_0[linkIndex] = edge;
				}
				else
				{
					eval_dg[] lastNext = last.eval_dg_0;
					int lastLink = (this != this.eval_b(last)) ? 1 : 0;
					lastNext[lastLink] = edge;
				}
			}
			this.eval_dg_1[listIndex] = edge;
			this.int_0[listIndex]++;
		}

		/// <summary>
		/// Unlinks edge by joining its two neighbours to each other, or by moving the node's head
		/// or tail when the edge was at an end. The edge's own pointers are left untouched.
		/// </summary>
		internal virtual void vmethod_12(eval_dg edge, int listIndex, int linkIndex)
		{
			eval_dg next = edge.eval_dg_0[linkIndex];
			eval_dg previous = edge.eval_dg_1[linkIndex];
			if (next == null)
			{
				this.eval_dg_1[listIndex] = previous;
			}
			else
			{
				eval_dg[] nextPrevious = next.eval_dg_1;
				// Slot 0 when this node is the neighbour's source, else slot 1; a self-loop sits in
				// both lists, so its slot follows linkIndex.
				int nextLink = (this.eval_b(next) == this.eval_a(next)) ? linkIndex : (next.eval_b(this) ? 0 : 1);
				nextPrevious[nextLink] = previous;
			}
			if (previous == null)
			{
				this.eval_dg_0[listIndex] = next;
			}
			else
			{
				eval_dg[] previousNext = previous.eval_dg_0;
				int previousLink = (this.eval_b(previous) == this.eval_a(previous)) ? linkIndex : (previous.eval_b(this) ? 0 : 1);
				previousNext[previousLink] = next;
			}
			this.int_0[listIndex]--;
		}

		/// <summary>
		/// Used when a removed node is added back. Any old lists are discarded rather than
		/// unlinked.
		/// </summary>
		internal virtual void vmethod_13()
		{
			for (int i = 0; i <= 1; i++)
			{
				this.eval_dg_0[i] = null;
				this.eval_dg_1[i] = null;
				this.int_0[i] = 0;
			}
		}

		/// <summary>
		/// Sorts one list with comparer, using buffer, which must hold at least the list length.
		/// Every edge in list listIndex is threaded through slot listIndex, so the list is copied
		/// by following that slot, sorted over its first count entries, and relinked. Lists with
		/// fewer than two edges are left alone, which also guarantees that edge holds
		/// buffer[count-1] when the new tail is set.
		/// </summary>
		internal virtual void vmethod_14(System.Collections.Generic.IComparer<object> comparer, int listIndex, eval_dg[] buffer)
		{
			if (this.int_0[listIndex] < 2)
			{
				return;
			}
			int count = this.int_0[listIndex];
			int position = 0;
			eval_dg edge = this.eval_dg_0[listIndex];
			while (edge != null)
			{
				buffer[position] = edge;
				position++;
				edge = edge.eval_dg_0[listIndex];
			}
			System.Array.Sort<eval_dg>(buffer, 0, count, comparer);
			eval_dg first;
			this.eval_dg_0[listIndex] = (first = buffer[0]);
			eval_dg previous = first;
			previous.eval_dg_1[listIndex] = null;
			// Example: for a sorted buffer e2, e0, e1, the head becomes e2 and the tail becomes
			// e1, and e1's next pointer is cleared.
			for (int i = 1; i < count; i++)
			{
				edge = buffer[i];
				edge.eval_dg_1[listIndex] = previous;
				previous.eval_dg_0[listIndex] = edge;
				previous = edge;
			}
			this.eval_dg_1[listIndex] = edge;
			edge.eval_dg_0[listIndex] = null;
		}

		/// <summary>
		/// Cursor over one list of a node. int_0 selects both the list and the edge slot that is
		/// followed, and eval_dg_0 is the current edge, which becomes null once the cursor passes
		/// either end.
		/// </summary>
		internal class ah : eval_b9
		{
			private eval_c4 node;

			internal int int_0;

			internal eval_dg eval_dg_0;

			private void SetNode(eval_c4 value)
			{
				this.node = value;
			}

			[System.Runtime.CompilerServices.SpecialName]
			public eval_c4 eval_a()
			{
				return node;
			}

			public virtual bool imethod_0()
			{
				return this.eval_dg_0 != null;
			}

			public virtual void imethod_1()
			{
				this.eval_dg_0 = this.eval_dg_0.eval_dg_0[this.int_0];
			}

			public virtual void imethod_2()
			{
				this.eval_dg_0 = this.eval_dg_0.eval_dg_1[this.int_0];
			}

			public virtual void eval_d()
			{
				this.eval_dg_0 = this.eval_a().eval_dg_0[this.int_0];
			}

			public virtual void eval_e()
			{
				this.eval_dg_0 = this.eval_a().eval_dg_1[this.int_0];
			}

			/// <summary>
			/// Reports the full list length, not the number of edges remaining.
			/// </summary>
			public virtual int imethod_3()
			{
				return this.eval_a().int_0[this.int_0];
			}

			public virtual object eval_as()
			{
				return this.eval_dg_0;
			}

			public virtual eval_dg imethod_4()
			{
				return this.eval_dg_0;
			}

			internal ah(eval_c4 owner, int listIndex)
			{
				this.SetNode(owner);
				this.int_0 = listIndex;
				this.eval_dg_0 = this.eval_a().eval_dg_0[listIndex];
			}
		}

		/// <summary>
		/// Walks like ah but yields the node at the far end. int_1 is 0 on the incoming list,
		/// giving sources, and 1 on the outgoing list, giving targets. It keeps its own node field
		/// and eval_a, which hide those of ah.
		/// </summary>
		internal class ai : eval_c4.ah, eval_q
		{
			private eval_c4 node;

			internal int int_1;

			private void SetNode(eval_c4 value)
			{
				this.node = value;
			}

			[System.Runtime.CompilerServices.SpecialName]
			public eval_c4 eval_a()
			{
				return node;
			}

			public override object eval_as()
			{
				return this.imethod_5();
			}

			public virtual eval_c4 imethod_5()
			{
				if (this.int_1 == 0)
				{
					return this.eval_dg_0.kb;
				}
				return this.eval_dg_0.kc;
			}

			internal ai(eval_c4 owner, int listIndex) : base(owner, listIndex)
			{
				this.SetNode(owner);
				this.int_1 = ((listIndex == 1) ? 0 : 1);
			}
		}

		/// <summary>
		/// Cursor over all incident edges: the outgoing list first, then the incoming list, with
		/// int_0 marking the current list. A self-loop is visited twice.
		/// </summary>
		internal class aj : eval_b9
		{
			private eval_c4 node;

			internal int int_0;

			internal eval_dg eval_dg_0;

			private void SetNode(eval_c4 value)
			{
				this.node = value;
			}

			[System.Runtime.CompilerServices.SpecialName]
			public eval_c4 eval_a()
			{
				return node;
			}

			/// <summary>
			/// Moving past the outgoing tail jumps to the incoming head. Moving past the incoming
			/// tail leaves the current edge null.
			/// </summary>
			public virtual void imethod_1()
			{
				this.eval_dg_0 = this.eval_dg_0.eval_dg_0[this.int_0];
				if (this.eval_dg_0 == null && this.int_0 == 0)
				{
					this.eval_dg_0 = this.eval_a().eval_dg_0[1];
					this.int_0 = 1;
				}
			}

			/// <summary>
			/// Moving backwards mirrors this: stepping before the incoming head moves to the
			/// outgoing tail.
			/// </summary>
			public virtual void imethod_2()
			{
				this.eval_dg_0 = this.eval_dg_0.eval_dg_1[this.int_0];
				if (this.eval_dg_0 == null && this.int_0 == 1)
				{
					this.eval_dg_0 = this.eval_a().eval_dg_1[0];
					this.int_0 = 0;
				}
			}

			public virtual void eval_d()
			{
				this.eval_dg_0 = this.eval_a().eval_dg_0[0];
				if (this.eval_dg_0 == null)
				{
					this.eval_dg_0 = this.eval_a().eval_dg_0[1];
					this.int_0 = 1;
					return;
				}
				this.int_0 = 0;
			}

			/// <summary>
			/// Starts at the incoming tail, or at the outgoing tail when there are no incoming
			/// edges.
			/// </summary>
			public virtual void eval_e()
			{
				this.eval_dg_0 = this.eval_a().eval_dg_1[1];
				if (this.eval_dg_0 == null)
				{
					this.eval_dg_0 = this.eval_a().eval_dg_1[0];
					this.int_0 = 0;
					return;
				}
				this.int_0 = 1;
			}

			public virtual bool imethod_0()
			{
				return this.eval_dg_0 != null;
			}

			public virtual object eval_as()
			{
				return this.eval_dg_0;
			}

			public virtual eval_dg imethod_4()
			{
				return this.eval_dg_0;
			}

			public virtual int imethod_3()
			{
				return this.eval_a().eval_j();
			}

			internal aj(eval_c4 owner)
			{
				this.SetNode(owner);
				this.eval_d();
			}
		}

		/// <summary>
		/// Walks like aj but yields the node at the other end of each edge. For a self-loop, that
		/// node is this one.
		/// </summary>
		internal class ak : eval_c4.aj, eval_q
		{
			private eval_c4 node;

			/// <summary>
			/// The base constructor positions the cursor through aj's own node field. This
			/// constructor sets ak's hiding field, which imethod_5 reads.
			/// </summary>
			public ak(eval_c4 owner) : base(owner)
			{
				this.SetNode(owner);
			}

			private void SetNode(eval_c4 value)
			{
				this.node = value;
			}

			[System.Runtime.CompilerServices.SpecialName]
			public eval_c4 eval_a()
			{
				return node;
			}

			public override object eval_as()
			{
				return this.eval_dg_0.eval_a(this.eval_a());
			}

			public virtual eval_c4 imethod_5()
			{
				return this.eval_dg_0.eval_a(this.eval_a());
			}
		}
	}
}
