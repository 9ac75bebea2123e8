/*
 * Holds a directed graph. Nodes and edges sit in two containers, and each node keeps an outgoing
 * list (list 0) and an incoming list (list 1) of its edges, threaded through the edges themselves.
 * Creating a node or an edge runs its constructor, which calls back into vmethod_8 or vmethod_9 to
 * register it and link it. Removal unlinks an element from its endpoints and from its container
 * but keeps its endpoints, so eval_i and eval_n can put it back later. bool_0 and bool_1 mark node
 * and edge indices as stale, and they are renumbered the next time an index is read.
 */
using eval_a5 = ZalmeNia.Core.INodeMap;
using eval_am = ZalmeNia.Core.IEdgeMap;
using eval_b9 = ZalmeNia.Core.IEdgeCursor;
using eval_cf = ZalmeNia.Core.IValueReader;
using eval_q = ZalmeNia.Core.INodeCursor;
using System;
using System.Collections.Generic;

namespace ZalmeNia.Core
{
	public class al
	{
		/// <summary>
		/// Node container. Its vmethod_0 value is what eval_i and vmethod_2 report, and it is also
		/// the index a new or re-added node takes.
		/// </summary>
		internal eval_co eval_co_0;

		internal eval_co eval_co_1;

		/// <summary>
		/// Set whenever a node is re-added or removed, because int_1 indices may then have gaps or
		/// be out of order. vmethod_6 clears it after renumbering. bool_1 plays the same role for
		/// edges and vmethod_7.
		/// </summary>
		internal bool bool_0;

		internal bool bool_1;

		/// <summary>
		/// Its eval_a is the length each node's eval_c data array is given, or grown to when the
		/// node is re-added.
		/// </summary>
		private eval_b4 nodeData;

		private eval_b4 edgeData;

		private Dictionary<object, eval_cf> dataProviders;

		[System.Runtime.CompilerServices.SpecialName]
		public virtual bool eval_k()
		{
			return eval_co_0.vmethod_1();
		}

		public al()
		{
			this.eval_co_0 = new eval_co();
			this.eval_co_1 = new eval_co();
			this.nodeData = new eval_b4(3, 5);
			this.edgeData = new eval_b4(3, 5);
			this.bool_0 = false;
			this.bool_1 = false;
			this.dataProviders = new Dictionary<object, eval_cf>(11);
		}

		public virtual eval_c4 eval_bk()
		{
			eval_c4 node = new eval_c4(this);
			return node;
		}

		public virtual eval_dg eval_bi(eval_c4 source, eval_c4 target)
		{
			return this.eval_bj(source, null, target, null, 0, 0);
		}

		public virtual eval_dg eval_bj(eval_c4 source, eval_dg sourceAnchor, eval_c4 target, eval_dg targetAnchor, int sourcePosition, int targetPosition)
		{
			eval_dg edge = new eval_dg(this, source, sourceAnchor, target, targetAnchor, sourcePosition, targetPosition);
			return edge;
		}

		public virtual void eval_h(eval_c4 node)
		{
			this.RemoveNodeCore(node);
		}

		private void RemoveNodeCore(eval_c4 node)
		{
			// Repeatedly removes the current head of the outgoing list and then of the incoming
			// list, since each removal rewrites the head. A self-loop leaves both lists in one
			// removal. The node's graph reference is cleared last, so eval_l(node) then reports
			// false.
			eval_dg edge;
			while ((edge = node.eval_dg_0[0]) != null)
			{
				this.eval_l(edge);
			}
			while ((edge = node.eval_dg_0[1]) != null)
			{
				this.eval_l(edge);
			}
			this.eval_co_0.vmethod_6(node);
			node.eval_n_0 = null;
			this.bool_0 = true;
		}

		public virtual void eval_l(eval_dg edge)
		{
			this.RemoveEdgeCore(edge);
		}

		private void RemoveEdgeCore(eval_dg edge)
		{
			// Only an edge owned by this graph can be removed. A second removal throws, because
			// the owner is cleared below.
			if (edge.eval_c() != this)
			{
				throw new ArgumentException();
			}
			eval_c4 source = edge.eval_d();
			eval_c4 target = edge.eval_a();
			// The edge keeps kb and kc, and its own next and previous pointers are left as they
			// were. eval_n clears them with eval_bf before relinking.
			this.UnlinkEdge(edge, source, target);
			this.eval_co_1.vmethod_6(edge);
			edge.vmethod_8(null);
			this.bool_1 = true;
		}

		public virtual void eval_i(eval_c4 node)
		{
			// Re-adds a removed node. It takes the current container value as its index and starts
			// with empty lists, since its edges were removed along with it.
			node.int_1 = this.eval_co_0.vmethod_0();
			node.vmethod_9(this);
			node.vmethod_13();
			// A node removed before more data slots existed has a shorter array. vmethod_3 is
			// asked to grow that array from its old length to the current size.
			if (((eval_b6)node).eval_c.Length < this.nodeData.eval_a)
			{
				this.nodeData.vmethod_3(node, ((eval_b6)node).eval_c.Length, this.nodeData.eval_a);
			}
			this.eval_co_0.vmethod_4(node);
			this.bool_0 = true;
		}

		public virtual void eval_n(eval_dg edge)
		{
			// Only a detached edge can be added back. An edge still owned by any graph throws.
			if (edge.eval_c() != null)
			{
				throw new ArgumentException();
			}
			if (((eval_b6)edge).eval_c.Length < this.edgeData.eval_a)
			{
				this.edgeData.vmethod_3(edge, ((eval_b6)edge).eval_c.Length, this.edgeData.eval_a);
			}
			// If the element returned by vmethod_1 is an edge of this graph, the container places
			// the edge relative to it through vmethod_5. Otherwise the edge is appended.
			if (edge.vmethod_1() != null && ((eval_dg)edge.vmethod_1()).eval_c() == this)
			{
				this.eval_co_1.vmethod_5(edge, edge.vmethod_1());
			}
			else
			{
				this.eval_co_1.vmethod_4(edge);
			}
			// The edge is appended to the tail of its stored source's outgoing list and its stored
			// target's incoming list, not returned to its old positions.
			edge.vmethod_8(this);
			edge.eval_bf();
			this.LinkEdge(edge, edge.eval_d(), null, edge.eval_a(), null, 0, 0);
			this.bool_1 = true;
		}

		public virtual void eval_b(eval_dg edge, eval_c4 newSource, eval_c4 newTarget)
		{
			eval_c4 source = edge.eval_d();
			eval_c4 target = edge.eval_a();
			// A detached edge only records its new endpoints. They are linked when eval_n adds the
			// edge back.
			if (edge.eval_c() == null)
			{
				edge.kb = newSource;
				edge.kc = newTarget;
				return;
			}
			// Each end that changes is unlinked from the old node's list and appended to the new
			// node's list. An unchanged end keeps its position.
			if (source != newSource)
			{
				source.vmethod_12(edge, 0, 0);
				edge.kb = newSource;
				newSource.vmethod_10(edge, null, 0, 0, 0);
			}
			if (target != newTarget)
			{
				target.vmethod_12(edge, 1, 1);
				edge.kc = newTarget;
				newTarget.vmethod_10(edge, null, 1, 1, 0);
			}
		}

		/// <summary>
		/// Reverses the edge by swapping its ends, and a self-loop stays as it is. For an edge from
		/// a to b, the edge leaves a's outgoing list and b's incoming list, then is appended to b's
		/// outgoing list and a's incoming list.
		/// </summary>
		public virtual void eval_k(eval_dg edge)
		{
			this.eval_b(edge, edge.eval_a(), edge.eval_d());
		}

		/// <summary>
		/// vmethod_0, eval_p, vmethod_1 and eval_m repeat eval_l, eval_n, eval_h and eval_i.
		/// </summary>
		public virtual void vmethod_0(eval_dg edge)
		{
			this.RemoveEdgeCore(edge);
		}

		public virtual void eval_p(eval_dg edge)
		{
			this.eval_n(edge);
		}

		public virtual void vmethod_1(eval_c4 node)
		{
			this.eval_h(node);
		}

		public virtual void eval_m(eval_c4 node)
		{
			this.eval_i(node);
		}

		public virtual int vmethod_2()
		{
			return this.eval_co_0.vmethod_0();
		}

		public virtual int eval_i()
		{
			return this.eval_co_0.vmethod_0();
		}

		public virtual int vmethod_3()
		{
			return this.eval_co_1.vmethod_0();
		}

		public virtual int eval_f()
		{
			return this.eval_co_1.vmethod_0();
		}

		/// <summary>
		/// Membership is decided by the element's back-reference, so a removed element, whose
		/// reference is null, reports false.
		/// </summary>
		public virtual bool eval_l(eval_c4 node)
		{
			return node.eval_l() == this;
		}

		public virtual bool eval_o(eval_dg edge)
		{
			return edge.eval_c() == this;
		}

		public virtual eval_c4 eval_j()
		{
			return (eval_c4)this.eval_co_0.vmethod_2();
		}

		public virtual eval_q vmethod_4()
		{
			return this.eval_co_0.vmethod_7();
		}

		public virtual eval_b9 vmethod_5()
		{
			return this.eval_co_1.vmethod_7();
		}

		public virtual void eval_a(IComparer<object> incomingComparer, IComparer<object> outgoingComparer)
		{
			// One buffer, sized by vmethod_3, is shared by the sort of every node. List 1 is
			// sorted with incomingComparer and list 0 with outgoingComparer. When both comparers
			// are null, nothing is sorted.
			eval_dg[] buffer = new eval_dg[this.vmethod_3()];
			if (incomingComparer != null && outgoingComparer != null)
			{
				eval_q nodes = this.vmethod_4();
				while (nodes.imethod_0())
				{
					nodes.imethod_5().vmethod_14(incomingComparer, 1, buffer);
					nodes.imethod_5().vmethod_14(outgoingComparer, 0, buffer);
					nodes.imethod_1();
				}
				return;
			}
			if (outgoingComparer == null && incomingComparer != null)
			{
				eval_q nodes = this.vmethod_4();
				while (nodes.imethod_0())
				{
					nodes.imethod_5().vmethod_14(incomingComparer, 1, buffer);
					nodes.imethod_1();
				}
				return;
			}
			if (outgoingComparer != null && incomingComparer == null)
			{
				eval_q nodes = this.vmethod_4();
				while (nodes.imethod_0())
				{
					nodes.imethod_5().vmethod_14(outgoingComparer, 0, buffer);
					nodes.imethod_1();
				}
			}
		}

		public virtual eval_a5 eval_n()
		{
			return this.nodeData.vmethod_0(this.eval_co_0);
		}

		public virtual eval_am eval_h()
		{
			return this.edgeData.vmethod_1(this.eval_co_1);
		}

		public virtual void eval_a(eval_a5 nodeMap)
		{
			this.nodeData.vmethod_5(nodeMap, this.eval_co_0);
		}

		public virtual void eval_a(eval_am edgeMap)
		{
			this.edgeData.vmethod_6(edgeMap, this.eval_co_1);
		}

		public virtual eval_cf eval_b(object key)
		{
			// A missing key returns null instead of throwing. A null key is rejected by the
			// Dictionary.
			if (this.dataProviders.ContainsKey(key))
			{
				return this.dataProviders[key];
			}
			return null;
		}

		public virtual void eval_a(object key, eval_cf provider)
		{
			// Setting an existing key replaces its provider.
			this.dataProviders[key] = provider;
		}

		public virtual void eval_a(object key)
		{
			// Removing a key that is not present does nothing.
			this.dataProviders.Remove(key);
		}

		private void LinkEdge(eval_dg edge, eval_c4 source, eval_dg sourceAnchor, eval_c4 target, eval_dg targetAnchor, int sourcePosition, int targetPosition)
		{
			// The source threads the edge through slot 0 of its outgoing list, and the target
			// threads it through slot 1 of its incoming list. For a self-loop, both lists belong
			// to the same node.
			source.vmethod_10(edge, sourceAnchor, 0, 0, sourcePosition);
			target.vmethod_10(edge, targetAnchor, 1, 1, targetPosition);
		}

		private void UnlinkEdge(eval_dg edge, eval_c4 source, eval_c4 target)
		{
			source.vmethod_12(edge, 0, 0);
			target.vmethod_12(edge, 1, 1);
		}

		internal virtual void vmethod_6()
		{
			// Numbers the nodes 0, 1, 2 and so on in container order. For example, after the
			// second of three nodes is removed, the remaining two become 0 and 1.
			int index = 0;
			eval_q nodes = this.vmethod_4();
			while (nodes.imethod_0())
			{
				nodes.imethod_5().int_1 = index++;
				nodes.imethod_1();
			}
			this.bool_0 = false;
		}

		internal virtual void vmethod_7()
		{
			int index = 0;
			eval_b9 edges = this.vmethod_5();
			while (edges.imethod_0())
			{
				edges.imethod_4().int_0 = index++;
				edges.imethod_1();
			}
			this.bool_1 = false;
		}

		internal virtual void vmethod_8(eval_c4 node)
		{
			// Called from the node constructor. It sets up the data array and the lists, gives the
			// node the current container value as its index, and then appends it.
			node.vmethod_8(this, this.nodeData.eval_a);
			node.int_1 = this.eval_co_0.vmethod_0();
			this.eval_co_0.vmethod_4(node);
		}

		internal virtual void vmethod_9(eval_dg edge, eval_c4 source, eval_dg sourceAnchor, eval_c4 target, eval_dg targetAnchor, int sourcePosition, int targetPosition)
		{
			// Called from the edge constructor. The anchors and positions are passed on to
			// vmethod_10, where a null anchor means append.
			edge.vmethod_7(this, source, target, this.edgeData.eval_a);
			edge.int_0 = this.eval_co_1.vmethod_0();
			this.eval_co_1.vmethod_4(edge);
			this.LinkEdge(edge, edge.eval_d(), sourceAnchor, edge.eval_a(), targetAnchor, sourcePosition, targetPosition);
		}
	}
}
