/*
 * Places ports on the nodes of a layered drawing and routes edges that must leave or enter a node
 * on a given side. The phase methods share state through the fields. CreatePortConstraints builds
 * per-edge constraint maps from dummyEdgeMap and reversedEdges and registers them with the graph.
 * InsertSideDummies, run from vmethod_4, splits each node's edges by constraint, moves each
 * side-bound edge onto a new dummy placed beside the node in its layer, and sets top and bottom
 * port offsets for the edges that stay. RouteSideEdges, run from vmethod_6, then makes room
 * between the layers, reconnects each moved edge to its node with an orthogonal detour path, and
 * vmethod_7 gives back the maps and nulls graph.
 */
using eval_a5 = ZalmeNia.Core.INodeMap;
using eval_al = ZalmeNia.Core.LinkedList;
using eval_am = ZalmeNia.Core.IEdgeMap;
using eval_ax = ZalmeNia.Core.Vector2d;
using eval_az = ZalmeNia.Core.INodeLayout;
using eval_b9 = ZalmeNia.Core.IEdgeCursor;
using eval_cf = ZalmeNia.Core.IValueReader;
using eval_l = ZalmeNia.Core.YValuesLinkedList;
using System;
using System.Collections.Generic;

namespace ZalmeNia.Core
{
	internal class eval_a2
	{
		/// <summary>
		/// Maps each dummy made by InsertSideDummies to the node it sits beside. RouteSideEdges
		/// uses a non-null entry to tell such dummies from real nodes.
		/// </summary>
		private eval_a5 dummyOwnerMap;

		/// <summary>
		/// Holds one constraint per edge for the edge's eval_d end and is registered under
		/// eval_bg.object_2. It is null when hasPortConstraints is false or after
		/// RestorePortConstraints; GetSourceConstraint then falls back to defaultSourceConstraint.
		/// </summary>
		private eval_am sourceConstraints;

		/// <summary>
		/// Holds the matching constraints for the other edge end, registered under
		/// eval_bg.object_3.
		/// </summary>
		private eval_am targetConstraints;

		private eval_b0 graph;

		/// <summary>
		/// Keeps the provider that was under eval_bg.object_2 before this object's map replaced it,
		/// so that RestorePortConstraints can put it back.
		/// </summary>
		private eval_cf previousSourceProvider;

		private eval_cf previousTargetProvider;

		/// <summary>
		/// Computed once in the constructor. When it is false, no constraint maps are ever built
		/// and every edge gets the static defaults.
		/// </summary>
		private bool hasPortConstraints;

		/// <summary>
		/// The helper for same-layer edges. It takes part in every phase and gets the same distance
		/// as this object.
		/// </summary>
		private eval_x sameLayerEdges;

		private eval_w portGroups;

		private eval_a5 nodeDataMap;

		/// <summary>
		/// A non-null lookup marks a node as a dummy whose value is an edge; CreatePortConstraints
		/// reads that edge through reversedEdges. This class only reads the map.
		/// </summary>
		private eval_a5 dummyEdgeMap;

		private eval_am reversedEdges;

		/// <summary>
		/// Serves as the gap between stacked detour rows above and below a node and as the per-row
		/// space reserved in vmethod_10. vmethod_0 also passes it to both helpers.
		/// </summary>
		private double minimumDistance = 20.0;

		private eval_a5 sideNodesMap;

		/// <summary>
		/// Stores the graph.eval_f value that each moved edge had before InsertSideDummies changed
		/// it. RouteSideEdges rebuilds strong source ports from this value.
		/// </summary>
		private eval_am originalSourcePoints;

		private eval_am originalTargetPoints;

		/// <summary>
		/// Sets the share of one port gap left free at each end of a side, as used in vmethod_8.
		/// </summary>
		private double borderRatio = 0.5;

		/// <summary>
		/// Both defaults are shared by every edge while no constraint maps exist.
		/// </summary>
		private static ap defaultSourceConstraint;

		private static ap defaultTargetConstraint;

		/// <summary>
		/// The two helpers get the same graph and maps, and eval_w also gets this object.
		/// </summary>
		public eval_a2(eval_b0 layoutGraph, eval_a5 nodeData, eval_a5 dummyEdges, eval_am reversed)
		{
			this.graph = layoutGraph;
			nodeDataMap = nodeData;
			dummyEdgeMap = dummyEdges;
			reversedEdges = reversed;
			// The constraint handling is switched on only if the graph already carries a provider
			// under either key.
			hasPortConstraints = ((al)layoutGraph).eval_b(eval_bg.object_2) != null || ((al)layoutGraph).eval_b(eval_bg.object_3) != null;
			sameLayerEdges = new eval_x(layoutGraph, nodeData, dummyEdges, reversed);
			portGroups = new eval_w(layoutGraph, this);
		}

		/// <summary>
		/// Stores the distance and passes it on, so all three objects space things alike.
		/// </summary>
		public virtual void vmethod_0(double distance)
		{
			minimumDistance = distance;
			sameLayerEdges.vmethod_0(distance);
			portGroups.vmethod_0(distance);
		}

		public virtual double vmethod_1()
		{
			return minimumDistance;
		}

		/// <summary>
		/// Builds and registers the constraint maps as a side effect and returns the value
		/// unchanged.
		/// </summary>
		public virtual int vmethod_2(int value)
		{
			CreatePortConstraints();
			return value;
		}

		/// <summary>
		/// Lets sameLayerEdges rework the layers while the constraints are registered, then
		/// restores the graph's own providers. Because the maps are nulled, the next
		/// CreatePortConstraints builds fresh ones.
		/// </summary>
		public virtual eval_l[] vmethod_3(eval_l[] layers)
		{
			layers = sameLayerEdges.vmethod_1(layers);
			RestorePortConstraints();
			return layers;
		}

		/// <summary>
		/// The order matters here. The constraints must be registered before
		/// sameLayerEdges.vmethod_2 and InsertSideDummies read them, and portGroups.vmethod_4 runs
		/// only once the dummies exist.
		/// </summary>
		public virtual eval_l[] vmethod_4(eval_l[] layers)
		{
			CreatePortConstraints();
			layers = sameLayerEdges.vmethod_2(layers);
			layers = InsertSideDummies(layers);
			portGroups.vmethod_4();
			return layers;
		}

		public virtual eval_l[] vmethod_5(eval_l[] layers)
		{
			portGroups.vmethod_5();
			return layers;
		}

		/// <summary>
		/// Needs the state left by vmethod_4, namely dummyOwnerMap and the point maps.
		/// RouteSideEdges reads them without null checks.
		/// </summary>
		public virtual void vmethod_6(eval_l[] layers)
		{
			layers = RouteSideEdges(layers);
			portGroups.vmethod_6();
		}

		/// <summary>
		/// Runs last. Once graph is null, any further phase call on this object fails.
		/// </summary>
		public virtual void vmethod_7()
		{
			sameLayerEdges.vmethod_5();
			if (dummyOwnerMap != null)
			{
				graph.eval_a(dummyOwnerMap);
			}
			RestorePortConstraints();
			graph = null;
		}

		/// <summary>
		/// Undoes CreatePortConstraints. A saved provider goes back under its key; otherwise, if
		/// this object had registered its own map, the one-argument eval_a is called with the key.
		/// The own maps are then handed to graph.eval_a and nulled.
		/// </summary>
		private void RestorePortConstraints()
		{
			if (!hasPortConstraints)
			{
				return;
			}
			if (previousSourceProvider != null)
			{
				((al)graph).eval_a(eval_bg.object_2, previousSourceProvider);
				previousSourceProvider = null;
			}
			else if (sourceConstraints != null)
			{
				((al)graph).eval_a(eval_bg.object_2);
			}
			if (previousTargetProvider != null)
			{
				((al)graph).eval_a(eval_bg.object_3, previousTargetProvider);
				previousTargetProvider = null;
			}
			else if (targetConstraints != null)
			{
				((al)graph).eval_a(eval_bg.object_3);
			}
			if (sourceConstraints != null)
			{
				graph.eval_a(sourceConstraints);
				sourceConstraints = null;
			}
			if (targetConstraints != null)
			{
				graph.eval_a(targetConstraints);
				targetConstraints = null;
			}
		}

		/// <summary>
		/// Gives every edge end that touches a real node one constraint. When an edge's other end
		/// is a dummy from dummyEdgeMap, the real end takes its constraint from the edge the dummy
		/// maps to. An edge with dummies at both ends gets no entry, so both lookups return null
		/// for it.
		/// </summary>
		private void CreatePortConstraints()
		{
			if (!hasPortConstraints)
			{
				return;
			}
			// Existing maps are reused, so a second call with no RestorePortConstraints in between
			// only overwrites entries.
			if (sourceConstraints == null)
			{
				sourceConstraints = graph.eval_h();
			}
			if (targetConstraints == null)
			{
				targetConstraints = graph.eval_h();
			}
			eval_b9 edges = graph.vmethod_5();
			while (edges.imethod_0())
			{
				eval_dg edge = edges.imethod_4();
				bool sourceIsDummy = dummyEdgeMap.eval_s(edge.eval_d()) != null;
				bool targetIsDummy = dummyEdgeMap.eval_s(edge.eval_a()) != null;
				// Example: edge e, not reversed, is split into a→d1→d2→b. Segment a→d1 gets source
				// constraint ap.eval_b(graph, e), segment d2→b gets target constraint
				// ap.eval_a(graph, e), and d1→d2 gets nothing.
				if (sourceIsDummy && !targetIsDummy)
				{
					eval_dg originalEdge = (eval_dg)dummyEdgeMap.eval_s(edge.eval_d());
					if (reversedEdges.eval_v(originalEdge))
					{
						targetConstraints.eval_ak(edge, ap.eval_b(graph, originalEdge));
					}
					else
					{
						targetConstraints.eval_ak(edge, ap.eval_a(graph, originalEdge));
					}
				}
				else if (!sourceIsDummy && targetIsDummy)
				{
					eval_dg originalEdge2 = (eval_dg)dummyEdgeMap.eval_s(edge.eval_a());
					if (reversedEdges.eval_v(originalEdge2))
					{
						sourceConstraints.eval_ak(edge, ap.eval_a(graph, originalEdge2));
					}
					else
					{
						sourceConstraints.eval_ak(edge, ap.eval_b(graph, originalEdge2));
					}
				}
				else if (!sourceIsDummy && !targetIsDummy)
				{
					// When both ends are real, a reversed edge swaps the two readings: its eval_d
					// end gets ap.eval_a and the other end gets ap.eval_b.
					if (reversedEdges.eval_v(edge))
					{
						sourceConstraints.eval_ak(edge, ap.eval_a(graph, edge));
						targetConstraints.eval_ak(edge, ap.eval_b(graph, edge));
					}
					else
					{
						sourceConstraints.eval_ak(edge, ap.eval_b(graph, edge));
						targetConstraints.eval_ak(edge, ap.eval_a(graph, edge));
					}
				}
				edges.imethod_1();
			}
			// The current providers are read before the new maps are registered; read afterwards,
			// they would be this object's own maps.
			previousSourceProvider = ((al)graph).eval_b(eval_bg.object_2);
			previousTargetProvider = ((al)graph).eval_b(eval_bg.object_3);
			((al)graph).eval_a(eval_bg.object_2, sourceConstraints);
			((al)graph).eval_a(eval_bg.object_3, targetConstraints);
		}

		/// <summary>
		/// Handles each node in turn. Edges bound to a side are each moved to a new dummy just
		/// before or after the node, and the remaining edges get port offsets on the node's top and
		/// bottom. Dummies get fractional positions, so they sort between the node and its
		/// neighbours. Every move records the edge's old end point for RouteSideEdges.
		/// </summary>
		private eval_l[] InsertSideDummies(eval_l[] layers)
		{
			dummyOwnerMap = graph.eval_n();
			originalSourcePoints = graph.eval_h();
			originalTargetPoints = graph.eval_h();
			eval_o afterEdges = new eval_o();
			eval_o leftEdges = new eval_o();
			eval_o freeOutEdges = new eval_o();
			eval_o freeInEdges = new eval_o();
			eval_o bottomExtraEdges = new eval_o();
			eval_o bottomInEdges = new eval_o();
			eval_o topExtraEdges = new eval_o();
			eval_o topOutEdges = new eval_o();
			eval_o beforeEdges = new eval_o();
			eval_a5 positions = graph.eval_n();
			// Gives every node its index within its layer (0.0, 1.0, 2.0, …). The two comparers
			// built from this map are passed to each node before its edges are walked.
			for (int i = 0; i < layers.Length; i++)
			{
				double position = 0.0;
				for (INodeCursor nodes = layers[i].GetValuesIterator(); nodes.imethod_0(); nodes.imethod_1())
				{
					positions.eval_a5(nodes.imethod_5(), position);
					position += 1.0;
				}
			}
			IComparer<object> sourceOrder = eval_c9.eval_a(positions);
			IComparer<object> targetOrder = eval_c9.eval_b(positions);
			for (int j = 0; j < layers.Length; j++)
			{
				eval_l layer = layers[j];
				for (DLinkNode cell = layer.GetFirstNode(); cell != null; cell = cell.GetNext())
				{
					eval_c4 node = (eval_c4)cell.GetElement();
					node.eval_b(sourceOrder);
					node.eval_a(targetOrder);
					// The lists are shared across nodes and cleared per node. The insertion loops
					// below also empty beforeEdges and afterEdges.
					afterEdges.Clear();
					leftEdges.Clear();
					freeOutEdges.Clear();
					freeInEdges.Clear();
					bottomExtraEdges.Clear();
					bottomInEdges.Clear();
					topExtraEdges.Clear();
					topOutEdges.Clear();
					beforeEdges.Clear();
					for (eval_b9 outEdges = node.eval_n(); outEdges.imethod_0(); outEdges.imethod_1())
					{
						eval_dg edge = outEdges.imethod_4();
						ap constraint = GetSourceConstraint(edge);
						// An out-edge whose constraint is null, or passes eval_d or eval_e, stays
						// on the node. Otherwise eval_a sends it after the node, eval_b before it
						// (also counted in leftEdges), and eval_g before it (also counted in
						// topOutEdges). A constraint that fails all three tests puts the edge in
						// no list, and it stays on the node.
						if (constraint != null && !constraint.eval_d() && !constraint.eval_e())
						{
							if (constraint.eval_a())
							{
								afterEdges.Add(edge);
							}
							else if (constraint.eval_b())
							{
								leftEdges.Add(edge);
								beforeEdges.Add(edge);
							}
							else if (constraint.eval_g())
							{
								topOutEdges.Add(edge);
								beforeEdges.Add(edge);
							}
						}
						else
						{
							freeOutEdges.Add(edge);
						}
					}
					for (eval_b9 inEdges = node.eval_c(); inEdges.imethod_0(); inEdges.imethod_1())
					{
						eval_dg edge2 = inEdges.imethod_4();
						ap constraint2 = GetTargetConstraint(edge2);
						// In-edges mirror this, except that eval_g is excluded instead of eval_d,
						// and eval_d sends the edge before the node and into bottomInEdges.
						if (constraint2 != null && !constraint2.eval_g() && !constraint2.eval_e())
						{
							if (constraint2.eval_a())
							{
								afterEdges.Add(edge2);
							}
							else if (constraint2.eval_b())
							{
								leftEdges.Add(edge2);
								beforeEdges.Add(edge2);
							}
							else if (constraint2.eval_d())
							{
								bottomInEdges.Add(edge2);
								beforeEdges.Add(edge2);
							}
						}
						else
						{
							freeInEdges.Add(edge2);
						}
					}
					double nodePosition = positions.eval_u(node);
					if (!beforeEdges.IsEmpty())
					{
						// Before-dummies start at nodePosition - 0.4 and step by 0.1 / count.
						// Example: a node at 3.0 with two such edges gets dummies at 2.6 and 2.65,
						// both between the previous node at 2.0 and the node.
						double step = 0.1 / (double)beforeEdges.Count;
						double dummyPosition = nodePosition - 0.4;
						while (!beforeEdges.IsEmpty())
						{
							eval_dg edge3 = beforeEdges.eval_b();
							// This edge came from the node's out-edges, so its eval_d end moves to
							// the dummy. Its graph.eval_f value is saved before the
							// eval_bg.eval_ax_0 call so that a strong source port can be rebuilt
							// later. The dummy copies the owner's node data and is recorded
							// against it in dummyOwnerMap.
							if (edge3.eval_d() == node)
							{
								eval_c4 dummy = graph.eval_bk();
								dummyOwnerMap.eval_a2(dummy, edge3.eval_d());
								graph.eval_bs(dummy, 1.0, 1.0);
								nodeDataMap.eval_a2(dummy, nodeDataMap.eval_s(node));
								positions.eval_a5(dummy, dummyPosition);
								originalSourcePoints.eval_ak(edge3, graph.eval_f(edge3));
								graph.eval_b(edge3, eval_bg.eval_ax_0);
								graph.eval_b(edge3, dummy, edge3.eval_a());
								// Each dummy goes directly in front of the node, so the dummies
								// keep beforeEdges order, and the outer loop, which moves forward,
								// never visits them.
								layer.InsertBefore(dummy, cell);
							}
							else
							{
								eval_c4 dummy2 = graph.eval_bk();
								dummyOwnerMap.eval_a2(dummy2, edge3.eval_a());
								graph.eval_bs(dummy2, 1.0, 1.0);
								nodeDataMap.eval_a2(dummy2, nodeDataMap.eval_s(node));
								positions.eval_a5(dummy2, dummyPosition);
								originalTargetPoints.eval_ak(edge3, graph.eval_c(edge3));
								graph.eval_c(edge3, eval_bg.eval_ax_0);
								graph.eval_b(edge3, edge3.eval_d(), dummy2);
								layer.InsertBefore(dummy2, cell);
							}
							dummyPosition += step;
						}
					}
					// Saved because the loop below empties afterEdges, while portGroups.vmethod_1
					// still needs the count.
					int afterCount = afterEdges.Count;
					if (!afterEdges.IsEmpty())
					{
						double step2 = 0.1 / (double)afterEdges.Count;
						// After-dummies start at nodePosition + 0.1 with the same 0.1 / count
						// step, for example 3.1 and 3.15 for two edges.
						double dummyPosition2 = nodePosition + 0.1;
						while (!afterEdges.IsEmpty())
						{
							eval_dg edge4 = afterEdges.eval_b();
							if (edge4.eval_d() == node)
							{
								eval_c4 dummy3 = graph.eval_bk();
								dummyOwnerMap.eval_a2(dummy3, edge4.eval_d());
								graph.eval_bs(dummy3, 1.0, 1.0);
								nodeDataMap.eval_a2(dummy3, nodeDataMap.eval_s(node));
								positions.eval_a5(dummy3, dummyPosition2);
								originalSourcePoints.eval_ak(edge4, graph.eval_f(edge4));
								graph.eval_b(edge4, eval_bg.eval_ax_0);
								graph.eval_b(edge4, dummy3, edge4.eval_a());
								// cell advances to each new dummy, so the next one lands after it
								// and the outer loop resumes past all of them instead of treating
								// a dummy as a layer node.
								cell = layer.InsertAfter(dummy3, cell);
							}
							else
							{
								eval_c4 dummy4 = graph.eval_bk();
								dummyOwnerMap.eval_a2(dummy4, edge4.eval_a());
								graph.eval_bs(dummy4, 1.0, 1.0);
								nodeDataMap.eval_a2(dummy4, nodeDataMap.eval_s(node));
								positions.eval_a5(dummy4, dummyPosition2);
								originalTargetPoints.eval_ak(edge4, graph.eval_c(edge4));
								graph.eval_c(edge4, eval_bg.eval_ax_0);
								graph.eval_b(edge4, edge4.eval_d(), dummy4);
								cell = layer.InsertAfter(dummy4, cell);
							}
							dummyPosition2 += step2;
						}
					}
					// Nodes that portGroups does not report through vmethod_3 use eval_w.lk, so
					// the group counts below are read the same way for every node.
					eval_w.eval_b groupInfo = eval_w.lk;
					if (portGroups.vmethod_3(node))
					{
						groupInfo = portGroups.vmethod_2(node);
					}
					// The bottom slots run left to right: groupInfo.eval_d, bottomInEdges, the
					// edges still leaving the node, bottomExtraEdges, then groupInfo.eval_a_1. The
					// remaining out-edges therefore start after the first two groups.
					int portCount = groupInfo.eval_d.Count + bottomInEdges.Count + node.eval_k() + bottomExtraEdges.Count + groupInfo.eval_a_1.Count;
					if (portCount > 0)
					{
						// Offsets are relative to the node centre: x starts at -width / 2 and the
						// bottom side lies at +height / 2. Example: width 60, three slots, none
						// before: spacing is 20 and the offset 10, so the ports sit at x = -20, 0
						// and 20.
						double bottomY = graph.eval_bq(node) / 2.0;
						double width = graph.eval_bp(node);
						double spacing = vmethod_8(width, portCount);
						double portX = -0.5 * width + vmethod_9(graph.eval_bp(node), portCount, spacing) + spacing * (double)(groupInfo.eval_d.Count + bottomInEdges.Count);
						for (eval_b9 outEdges2 = node.eval_n(); outEdges2.imethod_0(); outEdges2.imethod_1())
						{
							eval_dg edge5 = outEdges2.imethod_4();
							// An edge with a strong source port keeps its own point and uses no
							// slot. The dummyEdgeMap test on the eval_d end skips nodes that are
							// themselves dummies in that map.
							if (!HasStrongSourcePort(edge5) && dummyEdgeMap.eval_s(edge5.eval_d()) == null)
							{
								graph.eval_h(edge5).eval_j(new eval_ax(portX, bottomY));
								portX += spacing;
							}
						}
					}
					eval_x.eval_a sameLayerInfo = sameLayerEdges.vmethod_4(node);
					int sameLayerTopLeft = 0;
					int sameLayerTopRight = 0;
					int sameLayerLeft = 0;
					int sameLayerRight = 0;
					if (sameLayerInfo != null)
					{
						sameLayerTopLeft = sameLayerInfo.eval_o_3.Count;
						sameLayerTopRight = sameLayerInfo.eval_o_2.Count;
						sameLayerLeft = sameLayerInfo.eval_o_1.Count;
						sameLayerRight = sameLayerInfo.eval_o_0.Count;
					}
					// The top slots run left to right: groupInfo.eval_a_0, topOutEdges, same-layer
					// top-left edges, the remaining in-edges, same-layer top-right edges,
					// topExtraEdges, then groupInfo.eval_c.
					portCount = groupInfo.eval_a_0.Count + sameLayerTopLeft + topOutEdges.Count + node.eval_a() + topExtraEdges.Count + sameLayerTopRight + groupInfo.eval_c.Count;
					if (portCount > 0)
					{
						double width2 = graph.eval_bp(node);
						double spacing2 = vmethod_8(width2, portCount);
						double offset = vmethod_9(width2, portCount, spacing2);
						double portX2 = -0.5 * width2 + offset + spacing2 * (double)(groupInfo.eval_a_0.Count + sameLayerTopLeft + topOutEdges.Count);
						// The top side lies at -height / 2 relative to the node centre.
						double topY = (0.0 - graph.eval_bq(node)) / 2.0;
						for (eval_b9 inEdges2 = node.eval_c(); inEdges2.imethod_0(); inEdges2.imethod_1())
						{
							eval_dg edge6 = inEdges2.imethod_4();
							if (!HasStrongTargetPort(edge6) && dummyEdgeMap.eval_s(edge6.eval_a()) == null)
							{
								graph.eval_h(edge6).eval_l(new eval_ax(portX2, topY));
								portX2 += spacing2;
							}
						}
						if (sameLayerInfo != null)
						{
							// Top-left same-layer edges fill their slots from the rightmost one
							// leftwards, ending next to the topOutEdges slots.
							double sameLayerX = -0.5 * width2 + offset + spacing2 * (double)(groupInfo.eval_a_0.Count + topOutEdges.Count + sameLayerInfo.eval_o_3.Count - 1);
							for (eval_b9 sameLayerCursor = sameLayerInfo.eval_o_3.vmethod_9(); sameLayerCursor.imethod_0(); sameLayerCursor.imethod_1())
							{
								eval_dg edge7 = sameLayerCursor.imethod_4();
								graph.eval_p(edge7);
								if (edge7.eval_d() == node && !HasStrongSourcePort(edge7))
								{
									graph.eval_h(sameLayerCursor.imethod_4()).eval_j(new eval_ax(sameLayerX, topY));
									sameLayerX -= spacing2;
								}
								else if (!HasStrongTargetPort(edge7))
								{
									graph.eval_h(sameLayerCursor.imethod_4()).eval_l(new eval_ax(sameLayerX, topY));
									sameLayerX -= spacing2;
								}
								graph.vmethod_0(edge7);
							}
							// Top-right same-layer edges start just left of the topExtraEdges and
							// groupInfo.eval_c slots at the right end and also move leftwards.
							sameLayerX = 0.5 * width2 - offset - spacing2 * (double)(groupInfo.eval_c.Count + topExtraEdges.Count);
							for (eval_b9 sameLayerCursor2 = sameLayerInfo.eval_o_2.vmethod_9(); sameLayerCursor2.imethod_0(); sameLayerCursor2.imethod_1())
							{
								eval_dg edge8 = sameLayerCursor2.imethod_4();
								graph.eval_p(edge8);
								if (edge8.eval_d() == node && !HasStrongSourcePort(edge8))
								{
									graph.eval_h(sameLayerCursor2.imethod_4()).eval_j(new eval_ax(sameLayerX, topY));
									sameLayerX -= spacing2;
								}
								else if (!HasStrongTargetPort(edge8))
								{
									graph.eval_h(sameLayerCursor2.imethod_4()).eval_l(new eval_ax(sameLayerX, topY));
									sameLayerX -= spacing2;
								}
								graph.vmethod_0(edge8);
							}
						}
					}
					// portGroups gets only the non-group counts for each side. The left count
					// joins same-layer left edges with leftEdges; the right count joins same-layer
					// right edges with the saved after-side count.
					if (portGroups.vmethod_3(node))
					{
						int topCount = sameLayerTopLeft + topOutEdges.Count + node.eval_a() + topExtraEdges.Count + sameLayerTopRight;
						int bottomCount = bottomInEdges.Count + node.eval_k() + bottomExtraEdges.Count;
						portGroups.vmethod_1(node, topCount, bottomCount, sameLayerLeft + leftEdges.Count, sameLayerRight + afterCount);
					}
				}
			}
			// positions is handed back once all nodes are done. dummyOwnerMap and both point maps
			// stay for RouteSideEdges.
			graph.eval_a(positions);
			return layers;
		}

		/// <summary>
		/// Returns the gap between neighbouring ports on a side of the given length: count - 1 gaps
		/// plus borderRatio of a gap at each end. With borderRatio 0.5 this is length / count, e.g.
		/// 60 / 3 = 20. One port or none gives 0.
		/// </summary>
		internal virtual double vmethod_8(double length, int count)
		{
			if (count <= 1)
			{
				return 0.0;
			}
			return length / ((double)(count - 1) + 2.0 * borderRatio);
		}

		/// <summary>
		/// Returns the distance from the side's start to the first port, centring the row of ports:
		/// (60 - 20 * 2) / 2 = 10 in the example above. One port or none sits in the middle, at
		/// length / 2.
		/// </summary>
		internal virtual double vmethod_9(double length, int count, double spacing)
		{
			if (count <= 1)
			{
				return length * 0.5;
			}
			return (length - spacing * (double)(count - 1)) * 0.5;
		}

		/// <summary>
		/// Collects each real node's dummies into SideNodes, measures the layers and shifts them to
		/// make room for detour rows, and removes the dummies from the layers. It then reconnects
		/// each moved edge to its owner with a path that leaves or enters the node side at a spaced
		/// port and follows its own row or column to the dummy's x. Finally it adds layer-boundary
		/// points to the plain edges and hands back the per-call maps.
		/// </summary>
		private eval_l[] RouteSideEdges(eval_l[] layers)
		{
			double distance = vmethod_1();
			sideNodesMap = graph.eval_n();
			for (int i = 0; i < layers.Length; i++)
			{
				eval_l layer = layers[i];
				DLinkNode cell = layer.GetFirstNode();
				while (cell != null)
				{
					eval_c4 node = (eval_c4)cell.GetElement();
					// Dummies are skipped here and removed from the layers before SideNodes are
					// read. Nodes reported by sameLayerEdges.vmethod_3 are skipped in both loops.
					if (dummyOwnerMap.eval_s(node) == null && !sameLayerEdges.vmethod_3(node))
					{
						eval_l rightNodes = new eval_l();
						eval_l leftNodes = new eval_l();
						eval_l topAfterNodes = new eval_l();
						eval_l topBeforeNodes = new eval_l();
						eval_l bottomAfterNodes = new eval_l();
						eval_l bottomBeforeNodes = new eval_l();
						eval_o inEdges = new eval_o();
						eval_o outEdges = new eval_o();
						SideNodes sides = new SideNodes(rightNodes, leftNodes, topAfterNodes, topBeforeNodes, bottomAfterNodes, bottomBeforeNodes, inEdges, outEdges);
						sideNodesMap.eval_a2(node, sides);
						// The edge lists are copied while the moved edges still hang on dummies,
						// so they hold only the node's remaining edges. The boundary points added
						// at the end go to these edges alone.
						inEdges.AddAll(node.eval_c());
						outEdges.AddAll(node.eval_n());
						// Walks left while the neighbour belongs to this node. This relies on
						// InsertSideDummies having placed the dummies directly beside their owner,
						// since any other node ends the walk. AddFirst keeps the lists in
						// left-to-right layer order.
						for (DLinkNode previous = cell.GetPrevious(); previous != null; previous = previous.GetPrevious())
						{
							if (dummyOwnerMap.eval_s(previous.GetElement()) != node)
							{
								break;
							}
							eval_c4 dummy = (eval_c4)previous.GetElement();
							ap constraint = GetDummyConstraint(dummy);
							// Dummies are sorted by the same tests that chose them: eval_b to the
							// left side, eval_g to the top, eval_d to the bottom. After-dummies
							// below use eval_a for the right side.
							if (constraint.eval_b())
							{
								leftNodes.AddFirst(dummy);
							}
							else if (constraint.eval_g())
							{
								topBeforeNodes.AddFirst(dummy);
							}
							else if (constraint.eval_d())
							{
								bottomBeforeNodes.AddFirst(dummy);
							}
						}
						DLinkNode next = cell.GetNext();
						while (next != null && dummyOwnerMap.eval_s(next.GetElement()) == node)
						{
							eval_c4 dummy2 = (eval_c4)next.GetElement();
							ap constraint2 = GetDummyConstraint(dummy2);
							if (constraint2.eval_a())
							{
								rightNodes.Add(dummy2);
							}
							else if (constraint2.eval_g())
							{
								topAfterNodes.Add(dummy2);
							}
							else if (constraint2.eval_d())
							{
								bottomAfterNodes.Add(dummy2);
							}
							next = next.GetNext();
						}
						// Continuing from the first cell past the after-dummies keeps them from
						// being treated as layer nodes.
						cell = next;
					}
					else
					{
						cell = cell.GetNext();
					}
				}
			}
			// vmethod_10 reads sideNodesMap, so it can only run after the loop above.
			eval_ci[] layerInfos = vmethod_10(layers);
			double offsetY = 0.0;
			// offsetY adds up the space reserved above each layer plus the space below all earlier
			// layers. Example: if only layer 0 has two top rows (double_4 = 2 * 20 = 40), layer 0
			// moves by 40, and layer 1 by 40 plus layer 0's below terms and its own above terms.
			for (int j = 0; j < layers.Length; j++)
			{
				eval_ci info = layerInfos[j];
				if (j > 0)
				{
					offsetY += layerInfos[j - 1].double_3 + layerInfos[j - 1].double_5 + layerInfos[j - 1].eval_j;
				}
				offsetY += info.double_2 + info.double_4 + info.eval_i + info.double_6;
				for (INodeCursor nodes = layers[j].GetValuesIterator(); nodes.imethod_0(); nodes.imethod_1())
				{
					eval_c4 layerNode = nodes.imethod_5();
					graph.eval_bt(layerNode, graph.vmethod_10(layerNode), graph.vmethod_11(layerNode) + offsetY);
				}
				// The layer's double_0 and double_1 move with its nodes, so the rows and boundary
				// points computed later match the shifted nodes.
				info.double_0 += offsetY;
				info.double_1 += offsetY;
			}
			for (int k = 0; k < layers.Length; k++)
			{
				eval_l layer2 = layers[k];
				for (INodeCursor nodes2 = layer2.GetValuesIterator(); nodes2.imethod_0(); nodes2.imethod_1())
				{
					eval_c4 layerNode2 = nodes2.imethod_5();
					// Dummies leave the layers here but remain in the graph. Each is passed to
					// graph.eval_h once its edge is reconnected below.
					if (dummyOwnerMap.eval_s(layerNode2) != null)
					{
						layer2.RemoveCurrent(nodes2);
					}
				}
			}
			// Both comparers place dummies without a single out-edge first and the others after
			// them. RightSideComparer orders the first group by ascending x and the second by
			// descending x; LeftSideComparer reverses the x order within each group.
			RightSideComparer rightComparer = new RightSideComparer(this);
			LeftSideComparer leftComparer = new LeftSideComparer(this);
			for (int l = 0; l < layers.Length; l++)
			{
				eval_ci layerInfo = layerInfos[l];
				for (INodeCursor nodes3 = layers[l].GetValuesIterator(); nodes3.imethod_0(); nodes3.imethod_1())
				{
					eval_c4 node2 = nodes3.imethod_5();
					if (sameLayerEdges.vmethod_3(node2))
					{
						continue;
					}
					SideNodes sides2 = (SideNodes)sideNodesMap.eval_s(node2);
					eval_l right = sides2.rightNodes;
					eval_l left = sides2.leftNodes;
					eval_l topAfter = sides2.topAfterNodes;
					eval_l topBefore = sides2.topBeforeNodes;
					eval_l bottomAfter = sides2.bottomAfterNodes;
					eval_l bottomBefore = sides2.bottomBeforeNodes;
					eval_o nodeOutEdges = sides2.outEdges;
					eval_o nodeInEdges = sides2.inEdges;
					int sameLayerRight = 0;
					int sameLayerLeft = 0;
					int sameLayerTopLeft = 0;
					int sameLayerTopRight = 0;
					int outDegree = node2.eval_k();
					int inDegree = node2.eval_a();
					double nodeX = graph.vmethod_10(node2);
					double nodeY = graph.vmethod_11(node2);
					double nodeWidth = graph.eval_bp(node2);
					double nodeHeight = graph.eval_bq(node2);
					eval_x.eval_a sameLayerInfo = sameLayerEdges.vmethod_4(node2);
					eval_w.eval_b groupInfo = eval_w.lk;
					if (portGroups.vmethod_3(node2))
					{
						groupInfo = portGroups.vmethod_2(node2);
					}
					if (sameLayerInfo != null)
					{
						sameLayerRight = sameLayerInfo.eval_o_0.Count;
						sameLayerLeft = sameLayerInfo.eval_o_1.Count;
						sameLayerTopLeft = sameLayerInfo.eval_o_3.Count;
						sameLayerTopRight = sameLayerInfo.eval_o_2.Count;
						// From here on, points are absolute: the right side lies at x = nodeX +
						// nodeWidth. Same-layer right edges start after the groupInfo.eval_a_2
						// slots and one slot per right dummy that has a single in-edge.
						if (sameLayerRight > 0)
						{
							int count = groupInfo.eval_a_2.Count + right.Count + sameLayerRight + groupInfo.eval_a_3.Count;
							double spacing = vmethod_8(nodeHeight, count);
							double offset = vmethod_9(nodeHeight, count, spacing);
							double portY = nodeY + offset + spacing * (double)(groupInfo.eval_a_2.Count + CountSingleInEdgeNodes(right));
							for (eval_b9 edges = sameLayerInfo.eval_o_0.vmethod_9(); edges.imethod_0(); edges.imethod_1())
							{
								eval_dg edge = edges.imethod_4();
								graph.eval_p(edge);
								if (edge.eval_d() == node2)
								{
									if (!HasStrongSourcePort(edge))
									{
										graph.eval_d(edge, new eval_ax(nodeX + nodeWidth, portY));
									}
								}
								else if (!HasStrongTargetPort(edge))
								{
									graph.eval_a(edge, new eval_ax(nodeX + nodeWidth, portY));
								}
								portY += spacing;
								graph.vmethod_0(edge);
							}
						}
						if (sameLayerLeft > 0)
						{
							int count2 = groupInfo.eval_a_4.Count + left.Count + sameLayerLeft + groupInfo.eval_a_5.Count;
							double spacing2 = vmethod_8(nodeHeight, count2);
							double offset2 = vmethod_9(nodeHeight, count2, spacing2);
							double portY2 = nodeY + offset2 + spacing2 * (double)(groupInfo.eval_a_4.Count + CountSingleInEdgeNodes(left));
							for (eval_b9 edges2 = sameLayerInfo.eval_o_1.vmethod_9(); edges2.imethod_0(); edges2.imethod_1())
							{
								eval_dg edge2 = edges2.imethod_4();
								graph.eval_p(edge2);
								if (edge2.eval_d() == node2)
								{
									if (!HasStrongSourcePort(edge2))
									{
										graph.eval_d(edge2, new eval_ax(nodeX, portY2));
									}
								}
								else if (!HasStrongTargetPort(edge2))
								{
									graph.eval_a(edge2, new eval_ax(nodeX, portY2));
								}
								portY2 += spacing2;
								graph.vmethod_0(edge2);
							}
						}
					}
					if (right.Count > 0)
					{
						// After sorting, dummies are taken in order. At the first dummy with a
						// single out-edge the loop skips sameLayerRight slots, which leaves room
						// for the same-layer edges placed earlier.
						right.Sort(rightComparer);
						int count3 = groupInfo.eval_a_2.Count + right.Count + sameLayerRight + groupInfo.eval_a_3.Count;
						double spacing3 = vmethod_8(nodeHeight, count3);
						double offset3 = vmethod_9(nodeHeight, count3, spacing3);
						double portY3 = nodeY + offset3 + spacing3 * (double)groupInfo.eval_a_2.Count;
						bool first = true;
						while (!right.IsEmpty())
						{
							eval_c4 dummy3 = right.RemoveFirstValue();
							if (HasSingleOutEdge(dummy3))
							{
								if (first)
								{
									first = false;
									portY3 += spacing3 * (double)sameLayerRight;
								}
								// For a moved out-edge, the path's first point is replaced by one
								// at the same x and the layer's vmethod_1 y. The port and a corner
								// at the port's height are put in front of it, so the path runs
								// horizontally from the port, vertically to vmethod_1 y, then
								// along the old path.
								eval_dg edge3 = dummy3.eval_h();
								eval_al path = graph.eval_d(edge3);
								Vector2d lastPoint = (Vector2d)path.RemoveFirst();
								path.AddFirst(new Vector2d(lastPoint.GetX(), layerInfo.vmethod_1()));
								if (HasStrongSourcePort(edge3))
								{
									// A strong source port is rebuilt from the offset saved in
									// InsertSideDummies, shifted by the node's graph.eval_bl and
									// graph.eval_bm.
									eval_ax originalPoint = (eval_ax)originalSourcePoints.eval_s(edge3);
									path.AddFirst(new Vector2d(lastPoint.GetX(), originalPoint.GetY() + graph.eval_bm(node2)));
									path.AddFirst(new Vector2d(originalPoint.GetX() + graph.eval_bl(node2), originalPoint.GetY() + graph.eval_bm(node2)));
								}
								else
								{
									path.AddFirst(new Vector2d(lastPoint.GetX(), portY3));
									path.AddFirst(new Vector2d(nodeX + nodeWidth, portY3));
								}
								// Reattaching the edge to node2 undoes the move made in
								// InsertSideDummies. The dummy is then passed to graph.eval_h.
								graph.eval_b(edge3, node2, edge3.eval_a());
								graph.eval_b(edge3, path);
							}
							else
							{
								// A moved in-edge is handled at the end of its path instead: the
								// last point is replaced at the layer's vmethod_0 y, and the
								// corner and port follow it.
								eval_dg edge4 = dummy3.eval_b();
								eval_al path2 = graph.eval_d(edge4);
								Vector2d firstPoint = (Vector2d)path2.RemoveLast();
								path2.AddLast(new Vector2d(firstPoint.GetX(), layerInfo.vmethod_0()));
								if (HasStrongTargetPort(edge4))
								{
									eval_ax originalPoint2 = (eval_ax)originalTargetPoints.eval_s(edge4);
									path2.AddLast(new Vector2d(firstPoint.GetX(), originalPoint2.GetY() + graph.eval_bm(node2)));
									path2.AddLast(new Vector2d(originalPoint2.GetX() + graph.eval_bl(node2), originalPoint2.GetY() + graph.eval_bm(node2)));
								}
								else
								{
									path2.AddLast(new Vector2d(firstPoint.GetX(), portY3));
									path2.AddLast(new Vector2d(nodeX + nodeWidth, portY3));
								}
								graph.eval_b(edge4, edge4.eval_d(), node2);
								graph.eval_b(edge4, path2);
							}
							graph.eval_h(dummy3);
							portY3 += spacing3;
						}
					}
					if (left.Count > 0)
					{
						// The left side mirrors the right one, with ports at x = nodeX and
						// LeftSideComparer's order.
						left.Sort(leftComparer);
						int count4 = groupInfo.eval_a_4.Count + left.Count + sameLayerLeft + groupInfo.eval_a_5.Count;
						double spacing4 = vmethod_8(nodeHeight, count4);
						double offset4 = vmethod_9(nodeHeight, count4, spacing4);
						double portY4 = nodeY + offset4 + spacing4 * (double)groupInfo.eval_a_4.Count;
						bool first2 = true;
						while (!left.IsEmpty())
						{
							eval_c4 dummy4 = left.RemoveFirstValue();
							if (HasSingleOutEdge(dummy4))
							{
								if (first2)
								{
									first2 = false;
									portY4 += spacing4 * (double)sameLayerLeft;
								}
								eval_dg edge5 = dummy4.eval_h();
								eval_al path3 = graph.eval_d(edge5);
								Vector2d lastPoint2 = (Vector2d)path3.RemoveFirst();
								path3.Push(new Vector2d(lastPoint2.GetX(), layerInfo.vmethod_1()));
								if (HasStrongSourcePort(edge5))
								{
									eval_ax originalPoint3 = (eval_ax)originalSourcePoints.eval_s(edge5);
									path3.AddFirst(new Vector2d(lastPoint2.GetX(), originalPoint3.GetY() + graph.eval_bm(node2)));
									path3.AddFirst(new Vector2d(originalPoint3.GetX() + graph.eval_bl(node2), originalPoint3.GetY() + graph.eval_bm(node2)));
								}
								else
								{
									path3.AddFirst(new Vector2d(lastPoint2.GetX(), portY4));
									path3.AddFirst(new Vector2d(nodeX, portY4));
								}
								graph.eval_b(edge5, node2, edge5.eval_a());
								graph.eval_b(edge5, path3);
							}
							else
							{
								eval_dg edge6 = dummy4.eval_b();
								eval_al path4 = graph.eval_d(edge6);
								Vector2d firstPoint2 = (Vector2d)path4.RemoveLast();
								path4.AddLast(new Vector2d(firstPoint2.GetX(), layerInfo.vmethod_0()));
								if (HasStrongTargetPort(edge6))
								{
									eval_ax originalPoint4 = (eval_ax)originalTargetPoints.eval_s(edge6);
									path4.AddLast(new Vector2d(firstPoint2.GetX(), originalPoint4.GetY() + graph.eval_bm(node2)));
									path4.AddLast(new Vector2d(originalPoint4.GetX() + graph.eval_bl(node2), originalPoint4.GetY() + graph.eval_bm(node2)));
								}
								else
								{
									path4.AddLast(new Vector2d(firstPoint2.GetX(), portY4));
									path4.AddLast(new Vector2d(nodeX, portY4));
								}
								graph.eval_b(edge6, edge6.eval_d(), node2);
								graph.eval_b(edge6, path4);
							}
							graph.eval_h(dummy4);
							portY4 += spacing4;
						}
					}
					int sideCount = groupInfo.eval_a_0.Count + groupInfo.eval_c.Count + inDegree + topBefore.Count + topAfter.Count + sameLayerTopLeft + sameLayerTopRight;
					nodeWidth = graph.eval_bp(node2);
					double topSpacing = vmethod_8(nodeWidth, sideCount);
					double topOffset = vmethod_9(nodeWidth, sideCount, topSpacing);
					sideCount = groupInfo.eval_d.Count + groupInfo.eval_a_1.Count + outDegree + bottomBefore.Count + bottomAfter.Count;
					double bottomSpacing = vmethod_8(nodeWidth, sideCount);
					double bottomOffset = vmethod_9(nodeWidth, sideCount, bottomSpacing);
					// Top-before edges use the slots right after groupInfo.eval_a_0, filled right
					// to left, and rows stacked from double_0 - double_2, spaced by distance.
					// Example: two dummies, distance 20, double_0 - double_2 = 100. The leftmost
					// dummy gets the right slot and row 60, the next gets the left slot and row
					// 80, so the detours nest.
					if (topBefore.Count > 0)
					{
						double spacing5 = topSpacing;
						double rowDistance = distance;
						double portX = graph.vmethod_10(node2) + topOffset + spacing5 * (double)(groupInfo.eval_a_0.Count + topBefore.Count - 1);
						double topY = graph.vmethod_11(node2);
						double rowY = layerInfo.double_0 - layerInfo.double_2 - (double)topBefore.Count * rowDistance;
						while (!topBefore.IsEmpty())
						{
							eval_c4 dummy5 = topBefore.RemoveFirstValue();
							eval_dg edge7 = dummy5.eval_h();
							eval_al path5 = graph.eval_d(edge7);
							Vector2d lastPoint3 = (Vector2d)path5.RemoveFirst();
							// From the start, the path runs from the port on the node's top (y =
							// nodeY) to the row, along the row to the dummy's x, then to vmethod_1
							// y and on along the old path.
							path5.AddFirst(new Vector2d(lastPoint3.GetX(), layerInfo.vmethod_1()));
							path5.AddFirst(new Vector2d(lastPoint3.GetX(), rowY));
							if (HasStrongSourcePort(edge7))
							{
								eval_ax originalPoint5 = (eval_ax)originalSourcePoints.eval_s(edge7);
								path5.AddFirst(new Vector2d(originalPoint5.GetX() + graph.eval_bl(node2), rowY));
								path5.AddFirst(new Vector2d(originalPoint5.GetX() + graph.eval_bl(node2), originalPoint5.GetY() + graph.eval_bm(node2)));
							}
							else
							{
								path5.AddFirst(new Vector2d(portX, rowY));
								path5.AddFirst(new Vector2d(portX, topY));
								portX -= spacing5;
							}
							rowY += rowDistance;
							graph.eval_b(edge7, node2, edge7.eval_a());
							graph.eval_b(edge7, path5);
							graph.eval_h(dummy5);
						}
					}
					// Top-after edges fill slots from the right end leftwards, past the
					// groupInfo.eval_c slots. Their rows start one distance away from the layer's
					// top and move farther out, so the dummy nearest the node gets the rightmost
					// slot and the nearest row.
					if (topAfter.Count > 0)
					{
						double spacing6 = topSpacing;
						double rowDistance2 = distance;
						double portX2 = graph.vmethod_10(node2) + graph.eval_bp(node2) - topOffset - spacing6 * (double)groupInfo.eval_c.Count;
						double topY2 = graph.vmethod_11(node2);
						double rowY2 = layerInfo.double_0 - layerInfo.double_2 - rowDistance2;
						while (!topAfter.IsEmpty())
						{
							eval_c4 dummy6 = topAfter.RemoveFirstValue();
							eval_dg edge8 = dummy6.eval_h();
							eval_al path6 = graph.eval_d(edge8);
							Vector2d lastPoint4 = (Vector2d)path6.RemoveFirst();
							path6.AddFirst(new Vector2d(lastPoint4.GetX(), layerInfo.vmethod_1()));
							path6.AddFirst(new Vector2d(lastPoint4.GetX(), rowY2));
							if (HasStrongSourcePort(edge8))
							{
								eval_ax originalPoint6 = (eval_ax)originalSourcePoints.eval_s(edge8);
								path6.AddFirst(new Vector2d(originalPoint6.GetX() + graph.eval_bl(node2), rowY2));
								path6.AddFirst(new Vector2d(originalPoint6.GetX() + graph.eval_bl(node2), originalPoint6.GetY() + graph.eval_bm(node2)));
							}
							else
							{
								path6.AddFirst(new Vector2d(portX2, rowY2));
								path6.AddFirst(new Vector2d(portX2, topY2));
								portX2 -= spacing6;
							}
							rowY2 -= rowDistance2;
							graph.eval_b(edge8, node2, edge8.eval_a());
							graph.eval_b(edge8, path6);
							graph.eval_h(dummy6);
						}
					}
					// Bottom-before in-edges mirror the top-before case below the node, adding
					// points at the path's end. Their rows are measured from this node's own
					// bottom rather than the layer's double_0: the first row is at bottomY + count
					// * distance and each next one moves one distance closer.
					if (bottomBefore.Count > 0)
					{
						double spacing7 = bottomSpacing;
						double rowDistance3 = distance;
						double portX3 = graph.vmethod_10(node2) + bottomOffset + spacing7 * (double)(groupInfo.eval_d.Count + bottomBefore.Count - 1);
						double bottomY = graph.vmethod_11(node2) + graph.eval_bq(node2);
						double rowY3 = bottomY + (double)bottomBefore.Count * rowDistance3;
						while (!bottomBefore.IsEmpty())
						{
							eval_c4 dummy7 = bottomBefore.RemoveFirstValue();
							eval_dg edge9 = dummy7.eval_b();
							eval_al path7 = graph.eval_d(edge9);
							Vector2d firstPoint3 = (Vector2d)path7.RemoveLast();
							path7.AddLast(new Vector2d(firstPoint3.GetX(), layerInfo.vmethod_0()));
							path7.AddLast(new Vector2d(firstPoint3.GetX(), rowY3));
							if (HasStrongTargetPort(edge9))
							{
								eval_ax originalPoint7 = (eval_ax)originalTargetPoints.eval_s(edge9);
								path7.AddLast(new Vector2d(originalPoint7.GetX() + graph.eval_bl(node2), rowY3));
								path7.AddLast(new Vector2d(originalPoint7.GetX() + graph.eval_bl(node2), originalPoint7.GetY() + graph.eval_bm(node2)));
							}
							else
							{
								path7.AddLast(new Vector2d(portX3, rowY3));
								path7.AddLast(new Vector2d(portX3, bottomY));
								portX3 -= spacing7;
							}
							rowY3 -= rowDistance3;
							graph.eval_b(edge9, edge9.eval_d(), node2);
							graph.eval_b(edge9, path7);
							graph.eval_h(dummy7);
						}
					}
					// Bottom-after rows start one distance below the node's bottom and move
					// outward. Their slots come from the right end, after groupInfo.eval_a_1.
					if (bottomAfter.Count > 0)
					{
						double spacing8 = bottomSpacing;
						double rowDistance4 = distance;
						double portX4 = graph.vmethod_10(node2) + graph.eval_bp(node2) - bottomOffset - bottomSpacing * (double)groupInfo.eval_a_1.Count;
						double bottomY2 = graph.vmethod_11(node2) + graph.eval_bq(node2);
						double rowY4 = bottomY2 + rowDistance4;
						while (!bottomAfter.IsEmpty())
						{
							eval_c4 dummy8 = bottomAfter.RemoveFirstValue();
							eval_dg edge10 = dummy8.eval_b();
							eval_al path8 = graph.eval_d(edge10);
							Vector2d firstPoint4 = (Vector2d)path8.RemoveLast();
							path8.AddLast(new Vector2d(firstPoint4.GetX(), layerInfo.vmethod_0()));
							path8.AddLast(new Vector2d(firstPoint4.GetX(), rowY4));
							if (HasStrongTargetPort(edge10))
							{
								eval_ax originalPoint8 = (eval_ax)originalTargetPoints.eval_s(edge10);
								path8.AddLast(new Vector2d(originalPoint8.GetX() + graph.eval_bl(node2), rowY4));
								path8.AddLast(new Vector2d(originalPoint8.GetX() + graph.eval_bl(node2), originalPoint8.GetY() + graph.eval_bm(node2)));
							}
							else
							{
								path8.AddLast(new Vector2d(portX4, rowY4));
								path8.AddLast(new Vector2d(portX4, bottomY2));
								portX4 -= spacing8;
							}
							rowY4 += rowDistance4;
							graph.eval_b(edge10, edge10.eval_d(), node2);
							graph.eval_b(edge10, path8);
							graph.eval_h(dummy8);
						}
					}
					// Handles only the node's remaining in-edges. When the target point's y is
					// greater than the layer's vmethod_0 y + 12.0, a point at the target's x and
					// that y is given to eval_bd(...).eval_p. eval_b pops each edge, so the list
					// ends empty.
					while (!nodeInEdges.IsEmpty())
					{
						eval_dg inEdge = nodeInEdges.eval_b();
						eval_ax targetPoint = graph.eval_i(inEdge);
						if (layerInfo.vmethod_0() + 12.0 < targetPoint.GetY())
						{
							graph.eval_bd(inEdge).eval_p(targetPoint.GetX(), layerInfo.vmethod_0());
						}
					}
					// Out-edges likewise get a new first path point at the layer's vmethod_1 y
					// when their source point's y is more than 12.0 smaller than it.
					while (!nodeOutEdges.IsEmpty())
					{
						eval_dg outEdge = nodeOutEdges.eval_b();
						eval_ax sourcePoint = graph.eval_j(outEdge);
						if (layerInfo.vmethod_1() - 12.0 > sourcePoint.GetY())
						{
							eval_al path9 = graph.eval_b(outEdge);
							path9.AddFirst(new Vector2d(sourcePoint.GetX(), layerInfo.vmethod_1()));
							graph.eval_a(outEdge, path9);
						}
					}
				}
			}
			// Removing the cell before cell2, not cell2 itself, keeps cell2 valid for the GetNext
			// step.
			for (int m = 0; m < layers.Length; m++)
			{
				eval_l layer3 = layers[m];
				for (DLinkNode cell2 = layer3.GetFirstNode(); cell2 != null; cell2 = cell2.GetNext())
				{
					eval_c4 node3 = (eval_c4)cell2.GetElement();
					eval_x.eval_a sameLayerInfo2 = sameLayerEdges.vmethod_4(node3);
					if (sameLayerInfo2 != null && sameLayerInfo2.eval_c4_0 != null)
					{
						graph.eval_h(sameLayerInfo2.eval_c4_0);
						layer3.RemoveNode(cell2.GetPrevious());
					}
				}
			}
			// The per-call maps are handed back here, while dummyOwnerMap stays until vmethod_7.
			graph.eval_a(sideNodesMap);
			graph.eval_a(originalSourcePoints);
			graph.eval_a(originalTargetPoints);
			return layers;
		}

		/// <summary>
		/// Each side dummy holds only the edge moved onto it. A single out-edge means the edge's
		/// eval_d end was moved, so its source constraint applies; otherwise the target constraint
		/// of its in-edge does.
		/// </summary>
		private ap GetDummyConstraint(eval_c4 dummy)
		{
			if (HasSingleOutEdge(dummy))
			{
				return GetSourceConstraint(dummy.eval_h());
			}
			return GetTargetConstraint(dummy.eval_b());
		}

		/// <summary>
		/// Without maps, every edge shares defaultSourceConstraint. With maps, an edge with no
		/// entry yields null, and InsertSideDummies leaves such an edge on its node.
		/// </summary>
		private ap GetSourceConstraint(eval_dg edge)
		{
			if (sourceConstraints == null)
			{
				return defaultSourceConstraint;
			}
			return (ap)sourceConstraints.eval_s(edge);
		}

		private ap GetTargetConstraint(eval_dg edge)
		{
			if (targetConstraints == null)
			{
				return defaultTargetConstraint;
			}
			return (ap)targetConstraints.eval_s(edge);
		}

		/// <summary>
		/// Returns true only for a non-null edge whose constraint exists and passes eval_c. Such
		/// edges keep their own point instead of a computed port position.
		/// </summary>
		private bool HasStrongSourcePort(eval_dg edge)
		{
			if (edge == null)
			{
				return false;
			}
			ap constraint = GetSourceConstraint(edge);
			if (constraint != null)
			{
				return constraint.eval_c();
			}
			return false;
		}

		private bool HasStrongTargetPort(eval_dg edge)
		{
			if (edge == null)
			{
				return false;
			}
			ap constraint = GetTargetConstraint(edge);
			if (constraint != null)
			{
				return constraint.eval_c();
			}
			return false;
		}

		private bool HasSingleOutEdge(eval_c4 node)
		{
			return node.eval_k() == 1;
		}

		private bool HasSingleInEdge(eval_c4 node)
		{
			return node.eval_a() == 1;
		}

		/// <summary>
		/// Counts the nodes in the list that have exactly one in-edge; RouteSideEdges skips that
		/// many slots before placing same-layer side edges.
		/// </summary>
		private int CountSingleInEdgeNodes(eval_l nodes)
		{
			int count = 0;
			for (DLinkNode cell = nodes.GetFirstNode(); cell != null; cell = cell.GetNext())
			{
				if (HasSingleInEdge((eval_c4)cell.GetElement()))
				{
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// Builds one eval_ci per layer. double_0 is the smallest imethod_1 and double_1 the
		/// largest imethod_1 + eval_aa of the nodes' eval_bc bounds. After portGroups.vmethod_7 has
		/// the infos, double_4 and double_5 are raised to fit each layer's deepest stack of top and
		/// bottom detour rows. An empty layer keeps double.MaxValue and double.MinValue.
		/// </summary>
		internal virtual eval_ci[] vmethod_10(eval_l[] layers)
		{
			double distance = minimumDistance;
			// One slot longer than layers; only the first layers.Length slots are filled here.
			eval_ci[] infos = new eval_ci[layers.Length + 1];
			for (int i = 0; i < layers.Length; i++)
			{
				eval_l layer = layers[i];
				eval_ci info = new eval_ci();
				infos[i] = info;
				info.double_0 = double.MaxValue;
				info.double_1 = double.MinValue;
				for (INodeCursor nodes = layer.GetValuesIterator(); nodes.imethod_0(); nodes.imethod_1())
				{
					eval_c4 node = nodes.imethod_5();
					eval_az bounds = graph.eval_bc(node);
					info.double_0 = Math.Min(info.double_0, bounds.imethod_1());
					info.double_1 = Math.Max(info.double_1, bounds.imethod_1() + bounds.eval_aa());
				}
			}
			portGroups.vmethod_7(layers, infos);
			for (int j = 0; j < layers.Length; j++)
			{
				eval_ci info2 = infos[j];
				for (INodeCursor nodes2 = layers[j].GetValuesIterator(); nodes2.imethod_0(); nodes2.imethod_1())
				{
					eval_c4 node2 = nodes2.imethod_5();
					SideNodes sides = (SideNodes)sideNodesMap.eval_s(node2);
					if (sides != null)
					{
						// Example: a node with three bottom-before dummies and distance 20 needs
						// 60, so double_5 becomes at least 60. Dummies still in the layers have no
						// SideNodes entry and are skipped.
						info2.double_5 = Math.Max(info2.double_5, Math.Max((double)sides.bottomAfterNodes.Count * distance, (double)sides.bottomBeforeNodes.Count * distance));
						info2.double_4 = Math.Max(info2.double_4, Math.Max((double)sides.topAfterNodes.Count * distance, (double)sides.topBeforeNodes.Count * distance));
					}
				}
			}
			return infos;
		}

		/// <summary>
		/// The defaults are built once and shared by all instances and edges.
		/// </summary>
		static eval_a2()
		{
			defaultSourceConstraint = ap.eval_a((sbyte)2);
			defaultTargetConstraint = ap.eval_a((sbyte)1);
		}

		/// <summary>
		/// Holds, for each node, the dummies grouped by side and by whether they lie before or
		/// after the node in the layer, plus copies of its remaining in- and out-edges.
		/// </summary>
		private class SideNodes
		{
			internal eval_l rightNodes;

			internal eval_l leftNodes;

			internal eval_l topAfterNodes;

			internal eval_l topBeforeNodes;

			internal eval_l bottomAfterNodes;

			internal eval_l bottomBeforeNodes;

			internal eval_o inEdges;

			internal eval_o outEdges;

			internal SideNodes(eval_l right, eval_l left, eval_l topAfter, eval_l topBefore, eval_l bottomAfter, eval_l bottomBefore, eval_o incoming, eval_o outgoing)
			{
				rightNodes = right;
				leftNodes = left;
				topAfterNodes = topAfter;
				topBeforeNodes = topBefore;
				bottomAfterNodes = bottomAfter;
				bottomBeforeNodes = bottomBefore;
				inEdges = incoming;
				outEdges = outgoing;
			}
		}

		/// <summary>
		/// Orders the right-side dummies. It reads x through owner.graph, so it works only while
		/// graph is set.
		/// </summary>
		private class RightSideComparer : IComparer<object>
		{
			private readonly eval_a2 owner;

			public RightSideComparer(eval_a2 layouter)
			{
				owner = layouter;
			}

			public virtual int Compare(object first, object second)
			{
				eval_c4 firstNode = (eval_c4)first;
				eval_c4 secondNode = (eval_c4)second;
				if (owner.HasSingleOutEdge(firstNode))
				{
					if (owner.HasSingleOutEdge(secondNode))
					{
						return owner.graph.vmethod_10(firstNode) >= owner.graph.vmethod_10(secondNode) ? -1 : 1;
					}
					return 1;
				}
				if (owner.HasSingleOutEdge(secondNode))
				{
					return -1;
				}
				return owner.graph.vmethod_10(firstNode) >= owner.graph.vmethod_10(secondNode) ? 1 : -1;
			}
		}

		/// <summary>
		/// Mirrors RightSideComparer for the left side, with the x order reversed in each group.
		/// </summary>
		private class LeftSideComparer : IComparer<object>
		{
			private readonly eval_a2 owner;

			public LeftSideComparer(eval_a2 layouter)
			{
				owner = layouter;
			}

			public virtual int Compare(object first, object second)
			{
				eval_c4 firstNode = (eval_c4)first;
				eval_c4 secondNode = (eval_c4)second;
				if (owner.HasSingleOutEdge(firstNode))
				{
					if (owner.HasSingleOutEdge(secondNode))
					{
						return owner.graph.vmethod_10(firstNode) >= owner.graph.vmethod_10(secondNode) ? 1 : -1;
					}
					return 1;
				}
				if (owner.HasSingleOutEdge(secondNode))
				{
					return -1;
				}
				return owner.graph.vmethod_10(firstNode) >= owner.graph.vmethod_10(secondNode) ? -1 : 1;
			}
		}
	}
}
