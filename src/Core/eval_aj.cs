/*
 * Builds a tree-shaped graph (this object) over the source graph held in eval_n_0. vmethod_18 asks
 * eval_bk to split the source edges into blocks and to flag nodes in a cutNodes map. vmethod_20
 * then creates a tree node for each block with more than one edge, for each flagged node that no
 * such block claims, and for each end with eval_j() of 1 of a single-edge block, and joins these
 * nodes with tree edges. eval_a5_1 holds the source nodes behind each tree node and eval_am_0 the
 * source edges behind each tree edge.
 */
using eval_a = ZalmeNia.Core.eval_cm;
using eval_a5 = ZalmeNia.Core.INodeMap;
using eval_am = ZalmeNia.Core.IEdgeMap;
using eval_b9 = ZalmeNia.Core.IEdgeCursor;
using eval_l = ZalmeNia.Core.YValuesLinkedList;
using eval_q = ZalmeNia.Core.INodeCursor;
namespace ZalmeNia.Core
{
	using System.Collections.Generic;

	internal class eval_aj : eval_a
	{
		internal eval_a5 eval_a5_1;
		/// <summary>
		/// Filled only by vmethod_14 and null until then, so calling vmethod_15 earlier
		/// dereferences null.
		/// </summary>
		internal eval_a5 eval_a5_2;
		internal eval_am eval_am_0;
		internal al eval_n_0;

		public eval_aj(al graph)
		{
			this.eval_n_0 = graph;
			this.eval_a5_1 = this.eval_n();
			this.eval_am_0 = this.eval_h();
		}

		internal virtual eval_l vmethod_12(eval_c4 node)
		{
			eval_l l = (eval_l) this.eval_a5_1.eval_s(node);
			return l;
		}

		internal virtual void vmethod_13(eval_c4 node, eval_l members)
		{
			this.eval_a5_1.eval_a2(node, members);
		}

		/// <summary>
		/// Maps each tree node to the source edges whose two ends are both among its members. Every
		/// tree node needs a member list, and vmethod_20 gives one to each node it creates.
		/// </summary>
		public virtual void vmethod_14()
		{
			if (this.eval_a5_2 == null)
			{
				this.eval_a5_2 = this.eval_n();
			}
			// Each tree node uses its own mark value, so the array never needs clearing: nodes
			// marked 1 for the first tree node read as unmarked while the second uses 2.
			int[] marks = new int[this.eval_n_0.eval_i() + 1];
			int mark = 1;
			eval_q blockCursor = this.vmethod_4();
			while (blockCursor.imethod_0())
			{
				eval_l members = this.vmethod_12(blockCursor.imethod_5());
				INodeCursor memberCursor = members.GetValuesIterator();
				while (memberCursor.imethod_0())
				{
					marks[memberCursor.imethod_5().vmethod_5()] = mark;
					memberCursor.imethod_1();
				}
				eval_o edges = new eval_o();
				memberCursor = members.GetValuesIterator();
				while (memberCursor.imethod_0())
				{
					eval_c4 source = memberCursor.imethod_5();
					int sourceMark = marks[source.vmethod_5()];
					eval_b9 edgeCursor = source.eval_n();
					while (edgeCursor.imethod_0())
					{
						eval_dg edge = edgeCursor.imethod_4();
						eval_c4 target = edge.eval_a();
						// An edge is kept only if its eval_a() end carries this pass's mark,
						// meaning both ends are members; a member of another tree node has a
						// different mark.
						if (marks[target.vmethod_5()] == sourceMark)
						{
							edges.Push(edge);
						}
						edgeCursor.imethod_1();
					}
					memberCursor.imethod_1();
				}
				this.eval_a5_2.eval_a2(blockCursor.imethod_5(), edges);
				blockCursor.imethod_1();
				mark++;
			}
		}

		internal virtual eval_o vmethod_15(eval_c4 node)
		{
			return (eval_o) this.eval_a5_2.eval_s(node);
		}

		internal virtual eval_o vmethod_16(eval_dg edge)
		{
			return (eval_o) this.eval_am_0.eval_s(edge);
		}

		internal virtual void vmethod_17(eval_dg edge, eval_o edges)
		{
			this.eval_am_0.eval_ak(edge, edges);
		}

		/// <summary>
		/// Builds the whole tree. The first eval_bk.eval_a call fills edgeBlocks, which has one int
		/// slot per source edge, and nodeBlocks, and returns the block count. The second call turns
		/// that count into one eval_o of edges per block. nodeBlocks serves as vmethod_20's
		/// cutNodes map and then goes back to the graph's eval_a.
		/// </summary>
		public virtual void vmethod_18()
		{
			eval_a5 nodeBlocks = this.eval_n_0.eval_n();
			eval_am edgeBlocks = eval_b7.eval_a(new int[this.eval_n_0.vmethod_3()]);
			int count = ZalmeNia.Core.eval_bk.eval_a(this.eval_n_0, edgeBlocks, nodeBlocks);
			eval_o[] blocks = ZalmeNia.Core.eval_bk.eval_a(this.eval_n_0, edgeBlocks, count);
			this.vmethod_20(nodeBlocks, blocks);
			this.eval_n_0.eval_a(nodeBlocks);
		}

		/// <summary>
		/// Because the test is a strict &gt;, the earliest block wins on ties. For example, counts
		/// 3, 5, 5 return the second block, and an empty array returns null.
		/// </summary>
		internal virtual eval_o vmethod_19(eval_o[] blocks)
		{
			eval_o o = null;
			int num = -1;
			for (int i = 0; i < blocks.Length; i++)
			{
				eval_o o2 = blocks[i];
				if (o2.Count > num)
				{
					o = o2;
					num = o2.Count;
				}
			}
			return o;
		}

		/// <summary>
		/// The order of steps matters. edgeBlock must map every source edge before vmethod_21 and
		/// the linking pass read it, nodeBlock must be final before unclaimed flagged nodes are
		/// chosen, and the dictionary, keyed by block or by source node, must hold every tree node
		/// before tree edges are made.
		/// </summary>
		internal virtual void vmethod_20(eval_a5 cutNodes, eval_o[] blocks)
		{
			eval_am edgeBlock = this.eval_n_0.eval_h();
			eval_a5 nodeBlock = this.eval_n_0.eval_n();
			for (int i = 0; i < blocks.Length; i++)
			{
				eval_o block = blocks[i];
				eval_b9 edgeCursor = block.vmethod_9();
				while (edgeCursor.imethod_0())
				{
					edgeBlock.eval_ak(edgeCursor.imethod_4(), block);
					edgeCursor.imethod_1();
				}
			}
			// The walk starts at the largest block, so each flagged node goes to the first
			// multi-edge block that reaches it.
			eval_o largest = this.vmethod_19(blocks);
			this.vmethod_21(largest, cutNodes, edgeBlock, new Dictionary<object, object>(), nodeBlock);
			Dictionary<object, eval_c4> dictionary = new Dictionary<object, eval_c4>();
			for (int i = 0; i < blocks.Length; i++)
			{
				eval_o block = blocks[i];
				if (block.Count > 1)
				{
					eval_c4 item = this.eval_bk();
					dictionary[block] = item;
				}
			}
			eval_q nodeCursor = this.eval_n_0.vmethod_4();
			while (nodeCursor.imethod_0())
			{
				eval_c4 node = nodeCursor.imethod_5();
				if (cutNodes.eval_v(node) && nodeBlock.eval_s(node) == null)
				{
					eval_c4 item = this.eval_bk();
					dictionary[node] = item;
					eval_l members = new eval_l();
					members.Add(node);
					this.vmethod_13(item, members);
				}
				nodeCursor.imethod_1();
			}
			eval_c4[] ends = new eval_c4[2];
			for (int i = 0; i < blocks.Length; i++)
			{
				eval_o block = blocks[i];
				// Each end with eval_j() of 1 of a single-edge block gets its own one-member tree
				// node, so the edge has something to attach to on that side.
				if (block.Count == 1)
				{
					eval_dg edge = block.eval_d();
					ends[0] = edge.eval_d();
					ends[1] = edge.eval_a();
					for (int k = 0; k < 2; k++)
					{
						eval_c4 end = ends[k];
						if (end.eval_j() == 1)
						{
							eval_c4 item = this.eval_bk();
							dictionary[end] = item;
							eval_l members = new eval_l();
							members.Add(end);
							this.vmethod_13(item, members);
						}
					}
				}
			}
			nodeCursor = this.eval_n_0.vmethod_4();
			while (nodeCursor.imethod_0())
			{
				eval_c4 node = nodeCursor.imethod_5();
				// A node owned by a block links that block's tree node across each edge of another
				// block. The far side is that block's tree node, or, when the block is a
				// single-edge one and has no dictionary entry, the tree node owning or standing
				// for the far end. A link that already exists is found with eval_b and gets the
				// extra source edge appended, so one tree edge can carry several source edges.
				if (nodeBlock.eval_s(node) != null)
				{
					eval_o block = (eval_o) nodeBlock.eval_s(node);
					eval_c4 blockNode = dictionary[block];
					eval_b9 edgeCursor = node.vmethod_6();
					while (edgeCursor.imethod_0())
					{
						eval_dg edge = edgeCursor.imethod_4();
						if (edgeBlock.eval_s(edge) != (object) block)
						{
							object key = edgeBlock.eval_s(edge);
							eval_c4 otherNode = null;
							dictionary.TryGetValue(key, out otherNode);
							if (otherNode == null)
							{
								eval_c4 opposite = edge.eval_a(node);
								eval_o oppositeBlock = (eval_o) nodeBlock.eval_s(opposite);
								if (oppositeBlock != null)
								{
									otherNode = dictionary[oppositeBlock];
								}
								else
								{
									otherNode = dictionary[opposite];
								}
							}
							eval_dg treeEdge = blockNode.eval_b(otherNode);
							eval_o edges = null;
							if (treeEdge == null)
							{
								treeEdge = this.eval_bi(blockNode, otherNode);
								edges = new eval_o();
							}
							else
							{
								edges = this.vmethod_16(treeEdge);
							}
							edges.Add(edge);
							this.vmethod_17(treeEdge, edges);
						}
						edgeCursor.imethod_1();
					}
				}
				else if (cutNodes.eval_v(node))
				{
					// An unclaimed flagged node links only to neighbours that have a tree node of
					// their own. It makes a tree edge only when none exists yet, and that edge
					// carries just the first source edge found.
					eval_c4 cutNode = dictionary[node];
					eval_b9 edgeCursor = node.vmethod_6();
					while (edgeCursor.imethod_0())
					{
						eval_dg edge = edgeCursor.imethod_4();
						eval_c4 opposite = edge.eval_a(node);
						eval_c4 otherNode; dictionary.TryGetValue(opposite, out otherNode);
						if (otherNode != null)
						{
							eval_dg existing = cutNode.eval_b(otherNode);
							if (existing == null)
							{
								eval_dg treeEdge = this.eval_bi(cutNode, otherNode);
								eval_o edges = new eval_o();
								edges.Add(edge);
								this.vmethod_17(treeEdge, edges);
							}
						}
						edgeCursor.imethod_1();
					}
				}
				nodeCursor.imethod_1();
			}
			// For a source graph of two nodes and one edge, the single edge is joined here between
			// the tree nodes of its two ends if nothing links them yet.
			if (this.eval_n_0.eval_i() == 2 && this.eval_n_0.eval_f() == 1)
			{
				eval_dg edge = this.eval_n_0.vmethod_5().imethod_4();
				eval_c4 source = dictionary[edge.eval_d()];
				eval_c4 target = dictionary[edge.eval_a()];
				if (target != null && source != null && target.eval_b(source) == null)
				{
					eval_dg treeEdge = this.eval_bi(source, target);
					eval_o edges = new eval_o();
					edges.Add(edge);
					this.vmethod_17(treeEdge, edges);
				}
			}
			// Fills each block tree node's member list with the ends of the block's edges, leaving
			// out flagged nodes that belong to another block or to none. mark stays 1 for all
			// blocks, so a node added once is not added to any later block.
			int[] marks = new int[this.eval_n_0.eval_i()];
			int mark = 1;
			for (int i = 0; i < blocks.Length; i++)
			{
				eval_o block = blocks[i];
				if (dictionary.ContainsKey(block))
				{
					eval_c4 blockNode = dictionary[block];
					if (blockNode != null)
					{
						eval_l members = this.vmethod_12(blockNode);
						if (members == null)
						{
							members = new eval_l();
							this.vmethod_13(blockNode, members);
						}
						eval_b9 edgeCursor = block.vmethod_9();
						while (edgeCursor.imethod_0())
						{
							eval_dg edge = edgeCursor.imethod_4();
							eval_c4 end = edge.eval_d();
							if (marks[end.vmethod_5()] != mark)
							{
								if (!cutNodes.eval_v(end) || nodeBlock.eval_s(end) == (object) block)
								{
									marks[end.vmethod_5()] = mark;
									members.Add(end);
								}
							}
							end = edge.eval_a();
							if (marks[end.vmethod_5()] != mark)
							{
								if (!cutNodes.eval_v(end) || nodeBlock.eval_s(end) == (object) block)
								{
									marks[end.vmethod_5()] = mark;
									members.Add(end);
								}
							}
							edgeCursor.imethod_1();
						}
					}
				}
			}
			this.eval_n_0.eval_a(edgeBlock);
			this.eval_n_0.eval_a(nodeBlock);
		}

		/// <summary>
		/// Recursive depth-first walk. At each edge end that is flagged and not yet owned, the end
		/// is claimed for this block if the block has more than one edge, and the walk then
		/// recurses into the block of every edge at that end. visited makes each block run once.
		/// </summary>
		internal virtual void vmethod_21(eval_o block, eval_a5 cutNodes, eval_am edgeBlock, Dictionary<object, object> visited, eval_a5 nodeBlock)
		{
			if (visited.ContainsKey(block))
			{
				return;
			}
			visited[block] = true;
			eval_c4[] ends = new eval_c4[2];
			eval_b9 edgeCursor = block.vmethod_9();
			while (edgeCursor.imethod_0())
			{
				eval_dg edge = edgeCursor.imethod_4();
				ends[0] = edge.eval_d();
				ends[1] = edge.eval_a();
				for (int i = 0; i < 2; i++)
				{
					eval_c4 end = ends[i];
					if (cutNodes.eval_v(end) && nodeBlock.eval_s(end) == null)
					{
						if (block.Count > 1)
						{
							nodeBlock.eval_a2(end, block);
						}
						eval_b9 adjacent = end.vmethod_6();
						while (adjacent.imethod_0())
						{
							eval_o next = (eval_o) edgeBlock.eval_s(adjacent.imethod_4());
							this.vmethod_21(next, cutNodes, edgeBlock, visited, nodeBlock);
							adjacent.imethod_1();
						}
					}
				}
				edgeCursor.imethod_1();
			}
		}
	}
}
