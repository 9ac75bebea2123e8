/*
 * Computes a layered drawing of a graph. eval_ap runs a fixed pipeline: the layerer gives each
 * node a layer and reports the edges it turned around, whose stored end points are then swapped;
 * long edges are split into chains of dummy nodes, the sequencer orders each layer, and the drawer
 * assigns coordinates. Afterwards each dummy chain is folded back into the point list of its
 * original edge, near-collinear bends are dropped, and reversed edges are turned back. Three maps
 * obtained from the graph carry state between these steps and are passed back to graph.eval_a at
 * the end, and the stage object is called between most steps.
 */
using eval_a5 = ZalmeNia.Core.INodeMap;
using eval_ak = ZalmeNia.Core.IGraphAnalyzer;
using eval_am = ZalmeNia.Core.IEdgeMap;
using eval_ax = ZalmeNia.Core.Vector2d;
using eval_b9 = ZalmeNia.Core.IEdgeCursor;
using eval_bu = ZalmeNia.Core.IEdgeLayout;
using eval_c6 = ZalmeNia.Core.IGraphPartitioner;
using eval_c7 = ZalmeNia.Core.ICursor;
using eval_cr = ZalmeNia.Core.IElementUI;
using eval_l = ZalmeNia.Core.YValuesLinkedList;
using eval_q = ZalmeNia.Core.INodeCursor;
using System;

namespace ZalmeNia.Core
{
	public class eval_ai : eval_cj
	{
		private long startTime;

		private long maxDuration;

		private double layerDistance;

		private double nodeDistance;

		private double edgeDistance;

		private double nodeToEdgeDistance;

		private eval_ak layerer;

		private eval_c6 sequencer;

		private eval_cr drawer;

		virtual public double vmethod_0()
		{
			return this.edgeDistance;
		}

		
		public eval_ai()
		{
			// int.MaxValue milliseconds, so the time budget eval_a gives the sequencer is in
			// practice unbounded unless this is changed.
			this.maxDuration = 2147483647L;
			// These spacings reach the drawer in eval_ap; edgeDistance also reaches the stage
			// through vmethod_0.
			this.layerDistance = 60.0;
			this.nodeDistance = 20.0;
			this.edgeDistance = 20.0;
			this.nodeToEdgeDistance = 20.0;
			this.eval_a(false);
			this.layerer = new TopologicalLayerer();
			this.sequencer = new eval_ad();
			this.drawer = new eval_dh();
		}

		public override bool eval_ao(eval_b0 eval_b0_0)
		{
			return true;
		}

		public override void eval_ap(eval_b0 graph)
		{
			DateTime now = DateTime.Now;
			// Ticks are 100-nanosecond units, so dividing by 10000 gives milliseconds; eval_a
			// applies the same conversion and subtracts, so the constant offset cancels.
			this.startTime = (now.Ticks - 621355968000000000L) / 10000L;
			eval_ba.eval_a(graph, false);
			// layers holds each node's layer index, dummyEdges maps every dummy node to the edge
			// it stands in for, and edgeFlags marks the edges the layerer reversed.
			eval_a5 layers = graph.eval_n();
			eval_a5 dummyEdges = graph.eval_n();
			eval_am edgeFlags = graph.eval_h();
			eval_o reversedEdges = new eval_o();
			eval_a2 stage = new eval_a2(graph, layers, dummyEdges, edgeFlags);
			stage.vmethod_0(this.vmethod_0());
			this.drawer.eval_bw(this.nodeDistance);
			this.drawer.eval_by(this.layerDistance);
			this.drawer.eval_bu(this.edgeDistance);
			this.drawer.eval_bv(this.nodeToEdgeDistance);
			this.drawer.eval_bx(dummyEdges);
			// Returns the number of layers and fills reversedEdges with the edges the layerer
			// turned around.
			int layerCount = this.layerer.Analyze(graph, layers, reversedEdges);
			eval_b9 edgeIterator = reversedEdges.vmethod_9();
			// For each reversed edge, flag it and swap its two stored end points so they follow
			// the new direction.
			while (edgeIterator.imethod_0())
			{
				eval_dg edge = edgeIterator.imethod_4();
				edgeFlags.eval_an(edge, true);
				eval_ax sourcePoint = graph.eval_f(edge);
				graph.eval_b(edge, graph.eval_c(edge));
				graph.eval_c(edge, sourcePoint);
				edgeIterator.imethod_1();
			}
			// After this step no edge spans more than one layer; the stage may then change the
			// layer count.
			this.InsertDummyNodes(graph, layers, dummyEdges);
			layerCount = stage.vmethod_2(layerCount);
			eval_l[] layerOrder = this.eval_a(graph, layers, layerCount);
			layerOrder = stage.vmethod_3(layerOrder);
			layerOrder = stage.vmethod_4(layerOrder);
			// Coordinates are assigned between the stage's vmethod_4 and vmethod_5 calls, so the
			// stage sees the layer order both before and after drawing.
			this.drawer.eval_bz(graph, layerOrder, layers);
			layerOrder = stage.vmethod_5(layerOrder);
			stage.vmethod_6(layerOrder);
			// Dummy chains are merged into their original edges before bends are simplified, so
			// the merged point lists are simplified too; reversed edges are turned back only after
			// that.
			this.RemoveDummyNodes(graph, dummyEdges);
			this.SimplifyBends(graph);
			this.RestoreReversedEdges(graph, reversedEdges);
			stage.vmethod_7();
			// The three maps are passed back to the graph once no step needs them.
			graph.eval_a(edgeFlags);
			graph.eval_a(dummyEdges);
			graph.eval_a(layers);
		}

		virtual protected internal eval_l[] eval_a(eval_b0 graph, eval_a5 layers, int layerCount)
		{
			// Only an eval_ad sequencer gets a time budget: what remains of maxDuration after the
			// time spent since eval_ap started, e.g. a 5000 ms limit with 1200 ms elapsed leaves
			// 3800.
			if (this.sequencer is eval_ad)
			{
				eval_ad timedSequencer = (eval_ad)this.sequencer;
				DateTime now = DateTime.Now;
				long elapsed = (now.Ticks - 621355968000000000L) / 10000L - this.startTime;
				timedSequencer.eval_a = this.maxDuration - elapsed;
			}
			eval_l[] result = this.sequencer.eval_ar(graph, layers, layerCount);
			return result;
		}

		/// <summary>
		/// Turns each reversed edge back: both end points are read before eval_k changes the edge,
		/// its point path is rewritten from path.eval_d(), and the saved end points are written
		/// back.
		/// </summary>
		private void RestoreReversedEdges(eval_b0 graph, eval_o reversedEdges)
		{
			eval_b9 edgeIterator = reversedEdges.vmethod_9();
			while (edgeIterator.imethod_0())
			{
				eval_dg edge = edgeIterator.imethod_4();
				eval_ax sourcePoint = graph.eval_j(edge);
				eval_ax targetPoint = graph.eval_i(edge);
				graph.eval_k(edge);
				eval_cg path = graph.eval_g(edge);
				graph.eval_a(edge, path.eval_d());
				graph.eval_a(edge, sourcePoint);
				graph.eval_d(edge, targetPoint);
				edgeIterator.imethod_1();
			}
		}

		/// <summary>
		/// Rebuilds the point list of each split edge from its dummy chain, then deletes every
		/// dummy node in a second pass.
		/// </summary>
		private void RemoveDummyNodes(eval_b0 graph, eval_a5 dummyEdges)
		{
			eval_q nodeIterator = graph.vmethod_4();
			while (nodeIterator.imethod_0())
			{
				eval_c4 node = nodeIterator.imethod_5();
				eval_dg originalEdge = (eval_dg)dummyEdges.eval_s(node);
				if (originalEdge != null && !graph.eval_o(originalEdge))
				{
					eval_c4 previousNode = node.eval_c().imethod_4().eval_d();
					// Walks back along first incoming edges to the first dummy of the chain, so
					// points are collected starting from the original source.
					while (dummyEdges.eval_s(previousNode) != null)
					{
						node = previousNode;
						previousNode = node.eval_c().imethod_4().eval_d();
					}
					graph.eval_p(originalEdge);
					eval_dg segment = node.eval_b();
					LinkedList points = new LinkedList();
					// Each segment adds its source point, its bends, and its target point unless
					// that equals the source; the loop stops at the segment whose target is not a
					// dummy, which is added after it.
					while (dummyEdges.eval_s(segment.eval_a()) != null)
					{
						eval_ax sourcePoint = graph.eval_j(segment);
						points.Add(sourcePoint);
						points.Concat(graph.eval_b(segment));
						eval_ax targetPoint = graph.eval_i(segment);
						if (!targetPoint.Equals(sourcePoint))
						{
							points.Add(targetPoint);
						}
						segment = segment.eval_a().eval_h();
					}
					eval_ax lastSourcePoint = graph.eval_j(segment);
					points.Add(lastSourcePoint);
					points.Concat(graph.eval_b(segment));
					eval_ax lastTargetPoint = graph.eval_i(segment);
					if (!lastTargetPoint.Equals(lastSourcePoint))
					{
						points.Add(lastTargetPoint);
					}
					graph.eval_b(originalEdge, points);
				}
				nodeIterator.imethod_1();
			}
			// Removal waits until all chains have been read, because the walks above step through
			// dummy nodes.
			eval_q cleanupIterator = graph.vmethod_4();
			while (cleanupIterator.imethod_0())
			{
				if (dummyEdges.eval_s(cleanupIterator.imethod_5()) != null)
				{
					graph.eval_h(cleanupIterator.imethod_5());
				}
				cleanupIterator.imethod_1();
			}
		}

		/// <summary>
		/// Drops bends that lie within one unit horizontally of the line through their neighbours,
		/// and writes the reduced list back only when something was dropped.
		/// </summary>
		private void SimplifyBends(eval_b0 graph)
		{
			eval_b9 edgeIterator = graph.vmethod_5();
			while (edgeIterator.imethod_0())
			{
				eval_dg edge = edgeIterator.imethod_4();
				eval_bu bends = graph.eval_h(edge);
				if (bends.eval_n() > 0)
				{
					System.Collections.Generic.List<object> keptBends = new System.Collections.Generic.List<object>(bends.eval_n());
					eval_cg path = graph.eval_e(edge);
					eval_c7 pointCursor = path.eval_a();
					eval_ax anchor = (eval_ax)pointCursor.eval_as();
					pointCursor.imethod_1();
					double anchorX = anchor.GetX();
					double anchorY = anchor.GetY();
					if (pointCursor.imethod_0())
					{
						eval_ax candidate = (eval_ax)pointCursor.eval_as();
						double candidateX = candidate.GetX();
						double candidateY = candidate.GetY();
						pointCursor.imethod_1();
						while (pointCursor.imethod_0())
						{
							eval_ax next = (eval_ax)pointCursor.eval_as();
							double nextX = next.GetX();
							double nextY = next.GetY();
							// The x of the line from anchor to next at the candidate's height;
							// e.g. anchor (0,0), next (10,20) and candidate (5,10) give 5, so the
							// candidate is dropped, while (8,10) lies 3 away and is kept.
							double projectedX = (anchorX - nextX) * (candidateY - nextY) / (anchorY - nextY) + nextX;
							if (Math.Abs(projectedX - candidateX) >= 1.0)
							{
								keptBends.Add(candidate);
								// Only a kept bend becomes the new anchor, so a run of collinear
								// points is always measured from the last kept point.
								anchorX = candidateX;
								anchorY = candidateY;
							}
							candidate = next;
							candidateX = nextX;
							candidateY = nextY;
							pointCursor.imethod_1();
						}
					}
					if (keptBends.Count < bends.eval_n())
					{
						graph.eval_a(edge, new eval_cg(keptBends));
					}
				}
				edgeIterator.imethod_1();
			}
		}

		/// <summary>
		/// Splits each edge whose end lies more than one layer below its start into a chain through
		/// new dummy nodes, one per skipped layer, then passes the original edge to
		/// graph.vmethod_0.
		/// </summary>
		private void InsertDummyNodes(eval_b0 graph, eval_a5 layers, eval_a5 dummyEdges)
		{
			eval_b9 edgeIterator = graph.eval_e().vmethod_9();
			edgeIterator.eval_e();
			while (edgeIterator.imethod_0())
			{
				eval_c4 start = edgeIterator.imethod_4().eval_d();
				eval_c4 end = edgeIterator.imethod_4().eval_a();
				// E.g. start in layer 2 and end in layer 5 give span 3, which creates dummies in
				// layers 3 and 4 and three segments; a span of 1 or less leaves the edge alone.
				int span = layers.eval_t(end) - layers.eval_t(start);
				if (span > 1)
				{
					eval_c4 dummy = null;
					eval_dg segment = null;
					eval_c4 previous = start;
					while (span > 1)
					{
						dummy = graph.eval_bk();
						graph.eval_bs(dummy, 1.0, 1.0);
						graph.eval_b(dummy, eval_bg.eval_ax_0);
						segment = graph.eval_bi(previous, dummy);
						if (previous == start)
						{
							// Only the first segment inherits the original edge's source point,
							// and only the last segment its target point.
							graph.eval_b(segment, graph.eval_f(edgeIterator.imethod_4()));
						}
						layers.imethod_0(dummy, layers.eval_t(previous) + 1);
						// Every dummy records the original edge, which RemoveDummyNodes uses to
						// find and rebuild the chain.
						dummyEdges.eval_a2(dummy, edgeIterator.imethod_4());
						previous = dummy;
						span--;
					}
					segment = graph.eval_bi(dummy, end);
					graph.eval_c(segment, graph.eval_c(edgeIterator.imethod_4()));
					graph.vmethod_0(edgeIterator.imethod_4());
				}
				edgeIterator.imethod_2();
			}
		}
	}
}
