/*
 * Orders the nodes inside each layer of a layered graph to reduce edge crossings between
 * neighbouring layers, within a time budget in milliseconds. eval_ar fills the layers by a
 * traversal from a temporary root and gives each node its index in its layer. It then runs
 * MinimizeCrossings, which alternates barycenter sorting with chain straightening and keeps the
 * lowest crossing count seen. Up to 20 more passes rebuild the layers from randomly reordered
 * edges. The int array positions is the shared state: the sweeps and the crossing counter read it,
 * and ApplyPositions copies it back into the order of each layer list.
 */
using eval_a5 = ZalmeNia.Core.INodeMap;
using eval_al = ZalmeNia.Core.LinkedList;
using eval_am = ZalmeNia.Core.IEdgeMap;
using eval_b9 = ZalmeNia.Core.IEdgeCursor;
using eval_c6 = ZalmeNia.Core.IGraphPartitioner;
using eval_c7 = ZalmeNia.Core.ICursor;
using eval_cx = ZalmeNia.Core.DLinkNode;
using eval_l = ZalmeNia.Core.YValuesLinkedList;
using eval_q = ZalmeNia.Core.INodeCursor;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;

namespace ZalmeNia.Core {
    public class eval_ad : eval_c6 {
        private eval_a5 layerMap;
        /// <summary>
        /// Per-node array used during one CountCrossingsBetween call: for each node it holds the
        /// list cell most recently added for it to a pending list, or null when there is none.
        /// </summary>
        private eval_cx[] pendingCells;
        /// <summary>
        /// Index of each node within its layer, looked up by node index vmethod_5; the array is
        /// created once in Initialize and never replaced, and the four eval_c5 comparers are built
        /// over this same array.
        /// </summary>
        private int[] positions;
        /// <summary>
        /// Scratch buffer sized to the node count, used by ApplyPositions and SortLayer to reorder
        /// one layer at a time.
        /// </summary>
        private eval_c4[] nodeBuffer;
        /// <summary>
        /// Per-node sort keys with two uses: random edge-order keys in ShuffleEdges and barycenter
        /// keys in BarycenterSweep; each use writes the entries it needs before reading them.
        /// </summary>
        private double[] weights;
        private IComparer<object> weightComparer;
        private al graph;
        private eval_l[] layers;
        private eval_da random;
        /// <summary>
        /// Milliseconds allowed for the run, set through eval_a; if never set it stays 0, so
        /// HasTimeLeft is true only while less than a millisecond has passed since Initialize.
        /// </summary>
        private long timeLimit;
        /// <summary>
        /// Start of the run, on the same millisecond scale that HasTimeLeft uses, taken in
        /// Initialize.
        /// </summary>
        private long startTime;
        private IComparer<object> positionComparer0;
        private IComparer<object> positionComparer1;
        private IComparer<object> positionComparer3;
        private IComparer<object> positionComparer4;

        public virtual long eval_a {
            set {
                timeLimit = value;
            }
        }

        /// <summary>
        /// Runs the whole ordering and returns the filled layers; inputLayerMap must give every
        /// node a layer index below layerCount, because LayerCollector uses that index directly
        /// into the layers array.
        /// </summary>
        public virtual eval_l[] eval_ar(eval_b0 inputGraph, eval_a5 inputLayerMap, int layerCount) {
            this.Initialize(inputGraph, inputLayerMap, layerCount);
            this.BuildLayers(false);
            int crossings = this.MinimizeCrossings();
            // Random restarts run only when the first result still has crossings and time remains;
            // otherwise the order from MinimizeCrossings is already applied to the layer lists.
            if (this.HasTimeLeft() && crossings > 0) {
                int round;
                // best starts as the order MinimizeCrossings left in place, so a restart is kept
                // only when it strictly lowers the count, e.g. 7 replaces 9 but another 9 keeps
                // the earlier order.
                int[] best = this.CopyPositions();
                for (round = 0; round < 20; round++) {
                    if (crossings <= 0 || !this.HasTimeLeft()) {
                        break;
                    }
                    // Each restart clears and refills the layer lists, so they no longer match
                    // best until RestorePositions and ApplyPositions run after the loop.
                    this.BuildLayers(true);
                    int candidate = this.MinimizeCrossings();
                    if (candidate < crossings) {
                        this.SavePositions(best);
                        crossings = candidate;
                    }
                }
                this.RestorePositions(best);
                this.ApplyPositions();
            }
            return this.ReleaseAndGetLayers();
        }

        private void Initialize(al sourceGraph, eval_a5 sourceLayerMap, int layerCount) {
            // Ticks are 100-nanosecond units, so dividing by 10000 gives milliseconds; HasTimeLeft
            // applies the same offset and division, so the offset cancels out of the elapsed time.
            this.startTime = (DateTime.Now.Ticks - 621355968000000000L) / 10000L;
            this.graph = sourceGraph;
            this.layerMap = sourceLayerMap;
            this.weightComparer = new WeightComparer(this);
            this.random = new eval_da();
            this.layers = new eval_l[layerCount];
            for (int i = 0; i < this.layers.Length; i++) {
                this.layers[i] = new eval_l();
            }
            // positions, nodeBuffer and pendingCells are indexed by node index vmethod_5, so every
            // such index must be below eval_i().
            this.positions = new int[this.graph.eval_i()];
            this.nodeBuffer = new eval_c4[this.graph.eval_i()];
            this.weights = new double[this.graph.eval_i() + 1];
            this.positionComparer1 = new eval_c5(positions, 1);
            this.positionComparer0 = new eval_c5(positions, 0);
            this.positionComparer3 = new eval_c5(positions, 3);
            this.positionComparer4 = new eval_c5(positions, 4);
            this.graph.eval_a(this.positionComparer4, this.positionComparer3);
        }

        /// <summary>
        /// Drops references to the graph, maps and work arrays, and clears the layers field before
        /// handing the array over, so this instance keeps no reference to the result.
        /// </summary>
        private eval_l[] ReleaseAndGetLayers() {
            this.layerMap = null;
            this.pendingCells = null;
            this.nodeBuffer = null;
            this.weights = null;
            this.weightComparer = null;
            this.positionComparer1 = null;
            this.positionComparer0 = null;
            this.graph = null;
            eval_l[] result = this.layers;
            this.layers = null;
            return result;
        }

        /// <summary>
        /// An elapsed time equal to the limit still counts as time left, e.g. a limit of 500 with
        /// 500 elapsed returns true.
        /// </summary>
        private bool HasTimeLeft() {
            long elapsed = (DateTime.Now.Ticks - 621355968000000000L) / 10000L - this.startTime;
            return elapsed <= this.timeLimit;
        }

        /// <summary>
        /// For each node, gives every neighbour reached through vmethod_7 a random key from
        /// Random.Next, then passes EdgeWeightComparer, which compares edges by the key of their
        /// eval_a end, to the node's eval_b.
        /// </summary>
        private void ShuffleEdges() {
            eval_q nodes = this.graph.vmethod_4();
            while (nodes.imethod_0()) {
                eval_q neighbours = nodes.imethod_5().vmethod_7();
                while (neighbours.imethod_0()) {
                    this.weights[neighbours.imethod_5().vmethod_5()] = this.random.Next();
                    neighbours.imethod_1();
                }
                // The comparer must run for this node right after its neighbours get keys, because
                // a neighbour shared with a later node has its key overwritten when that node is
                // handled.
                nodes.imethod_5().eval_b(new EdgeWeightComparer(this));
                nodes.imethod_1();
            }
        }

        /// <summary>
        /// Clears and refills every layer list and gives each node its index in its layer; with
        /// randomize set it first reshuffles the edge keys and zeroes positions before the graph's
        /// eval_a call.
        /// </summary>
        private void BuildLayers(bool randomize) {
            int i;
            for (i = 0; i < this.layers.Length; i++) {
                this.layers[i].Clear();
            }
            if (randomize) {
                this.ShuffleEdges();
                for (int j = 0; j < this.positions.Length; j++) {
                    this.positions[j] = 0;
                }
                this.graph.eval_a((IComparer<object>) null, this.positionComparer3);
            }
            // A temporary root is placed in layer 0 and linked to every other node whose eval_a()
            // is 0, so one traversal from it reaches all of them; the root is left out of the
            // check so it is not linked to itself.
            eval_c4 root = this.graph.eval_bk();
            this.layerMap.imethod_0(root, 0);
            eval_q nodes = this.graph.vmethod_4();
            while (nodes.imethod_0()) {
                if (nodes.imethod_5().eval_a() == 0 && (object) nodes.imethod_5() != (object) root) {
                    this.graph.eval_bi(root, nodes.imethod_5());
                }
                nodes.imethod_1();
            }
            eval_b1 collector = new LayerCollector(this);
            collector.eval_b(true);
            collector.vmethod_1(this.graph, root);
            // The root was given layer 0 and the traversal starts from it, so the first entry of
            // layer 0 is taken as that root; removing it and then the root node leaves only the
            // real nodes before positions are assigned.
            this.layers[0].RemoveFirst();
            this.graph.eval_h(root);
            this.AssignPositions();
        }

        /// <summary>
        /// Sums the crossings over each pair of neighbouring layers; with one layer or none the
        /// loop does not run and the result is 0.
        /// </summary>
        private int CountCrossings() {
            this.graph.eval_a(this.positionComparer1, this.positionComparer0);
            int total = 0;
            for (int i = 1; i < this.layers.Length; i++) {
                int crossings = this.CountCrossingsBetween(this.layers[i - 1], this.layers[i]);
                total += crossings;
            }
            return total + 0;
        }

        /// <summary>
        /// Counts crossings between two neighbouring layers in one interleaved pass: upper 0, lower
        /// 0, upper 1, lower 1, and so on, then whatever remains of the longer layer. Each edge is
        /// opened when its first endpoint in that order is processed, by adding the other endpoint
        /// to the opposite pending list, and closed when that endpoint is reached.
        /// </summary>
        private int CountCrossingsBetween(eval_al upper, eval_al lower) {
            ICursor upperCursor = upper.GetIterator();
            ICursor lowerCursor = lower.GetIterator();
            eval_al upperPending = new eval_al();
            eval_al lowerPending = new eval_al();
            // A fresh array per layer pair, so cells left from the previous pair, which belong to
            // other lists, are never read.
            this.pendingCells = new eval_cx[this.graph.eval_i()];
            int crossings = 0;
            while (upperCursor.imethod_0() && lowerCursor.imethod_0()) {
                crossings += this.CountCrossingsAt((eval_c4) upperCursor.eval_as(), upperPending, lowerPending, true);
                crossings += this.CountCrossingsAt((eval_c4) lowerCursor.eval_as(), lowerPending, upperPending, false);
                upperCursor.imethod_1();
                lowerCursor.imethod_1();
            }
            while (upperCursor.imethod_0()) {
                crossings += this.CountCrossingsAt((eval_c4) upperCursor.eval_as(), upperPending, lowerPending, true);
                upperCursor.imethod_1();
            }
            while (lowerCursor.imethod_0()) {
                crossings += this.CountCrossingsAt((eval_c4) lowerCursor.eval_as(), lowerPending, upperPending, false);
                lowerCursor.imethod_1();
            }
            return crossings;
        }

        /// <summary>
        /// Closes the pending edges that end at node, then opens its edges whose other end comes
        /// later in the interleaved order. pendingCells holds node's last entry in own, so the scan
        /// stops right after it; each earlier entry for another node is an edge opened before one
        /// of node's edges and closed after it, which is one crossing, counted in passed.
        /// </summary>
        private int CountCrossingsAt(eval_c4 node, eval_al own, eval_al other, bool upward) {
            int removed = 0;
            int skipped = 0;
            int passed = 0;
            if (this.pendingCells[node.vmethod_5()] != null) {
                for (DLinkNode end = this.pendingCells[node.vmethod_5()].GetNext(), cell = own.GetFirstNode(); (object) cell != (object) end; cell = cell.GetNext()) {
                    eval_c4 pending = (eval_c4) own.GetElement(cell);
                    if ((object) pending == (object) node) {
                        removed++;
                        passed += skipped;
                        own.RemoveNode(cell);
                        continue;
                    }
                    skipped++;
                }
            }
            // Each closed edge also crosses every edge still pending in the opposite list.
            // Example: upper u0,u1 and lower l0,l1 with edges u0-l1 and u1-l0: u0 opens l1, l0
            // opens u1, then u1 closes with removed 1 and other.Count 1, giving 1; l1 closes with
            // nothing pending above, giving 0.
            int crossings = removed * other.Count + passed;
            // An upper node opens edges to neighbours at an equal or later position, because the
            // lower node at the same index is processed after it; a lower node opens only strictly
            // later ones, because the upper node at its own index was already processed.
            if (upward) {
                for (eval_dg edge = node.eval_h(); edge != null; edge = edge.eval_b()) {
                    eval_c4 neighbour = edge.eval_a();
                    if (this.positions[neighbour.vmethod_5()] >= this.positions[node.vmethod_5()]) {
                        this.pendingCells[neighbour.vmethod_5()] = other.AddLast(neighbour);
                    }
                }
            }
            else {
                for (eval_dg edge = node.eval_b(); edge != null; edge = edge.vmethod_6()) {
                    eval_c4 neighbour = edge.eval_d();
                    if (this.positions[neighbour.vmethod_5()] > this.positions[node.vmethod_5()]) {
                        this.pendingCells[neighbour.vmethod_5()] = other.AddLast(neighbour);
                    }
                }
            }
            return crossings;
        }

        /// <summary>
        /// Improves the current order and returns its crossing count, leaving positions and the
        /// layer lists on the best order found. The sweeps stop after three of them in total fail
        /// to improve, when time runs out, or when the count reaches 0. A sweep that does not
        /// improve is not undone, so the next one starts from its order, while best keeps the
        /// lowest-count copy.
        /// </summary>
        private int MinimizeCrossings() {
            eval_bg.smethod_0();
            int[] best = this.CopyPositions();
            int crossings = this.CountCrossings();
            bool downward = true;
            int failures = 0;
            while (failures < 3) {
                if (!this.HasTimeLeft() || crossings <= 0) {
                    break;
                }
                int candidate = this.BarycenterSweep();
                if (candidate < crossings) {
                    this.SavePositions(best);
                    crossings = candidate;
                }
                else {
                    failures++;
                }
                downward = !downward;
            }
            // The sweeps re-sort the layer lists as they go, so restoring best must be followed by
            // ApplyPositions to bring the lists back in line.
            this.RestorePositions(best);
            this.ApplyPositions();
            // Chain straightening repeats while each forward-plus-backward round lowers the count
            // and stops at the first round that does not; starting at 6, a round giving 4 is kept,
            // and a next round giving 4 again ends the loop with the order from the round that
            // gave 4.
            if (crossings > 0) {
                sbyte progress = 1;
                for (int round = 0; crossings > 0 && progress == 1; round++) {
                    this.StraightenChainsForward();
                    this.StraightenChainsBackward();
                    int candidate = this.CountCrossings();
                    if (candidate < crossings) {
                        progress = 1;
                        this.SavePositions(best);
                        crossings = candidate;
                    }
                    else {
                        progress = unchecked((sbyte) (-1));
                    }
                }
                this.RestorePositions(best);
                this.ApplyPositions();
            }
            return crossings;
        }

        /// <summary>
        /// Aligns chains that hang from a shared anchor; chain nodes are those whose eval_a() and
        /// eval_k() are both 1. CollectForwardChains maps each chain edge to its anchor, and this
        /// method builds, per anchor, one edge list for each layer distance. It then walks the
        /// lists and moves nodes to positions read from original, the copy taken before any change,
        /// so moves made in this pass never feed later ones.
        /// </summary>
        private void StraightenChainsForward() {
            eval_am chainEdges = this.CollectForwardChains();
            int[] original = this.CopyPositions();
            eval_al[][] chainLevels = new eval_al[this.graph.eval_i()][];
            // Scanning from the last layer backward means the first chain node met for an anchor
            // lies in the highest-index layer and has the largest LayerDistance, so the anchor's
            // array gets enough levels for its longest chain.
            for (int i = this.layers.Length - 1; i >= 0; i--) {
                ICursor cursor = this.layers[i].GetIterator();
                while (cursor.imethod_0()) {
                    eval_c4 node = (eval_c4) cursor.eval_as();
                    if (node.eval_a() == 1 && node.eval_k() == 1) {
                        eval_c4 anchor = (eval_c4) chainEdges.eval_s(node.eval_h());
                        if (anchor != null && chainLevels[anchor.vmethod_5()] == null) {
                            int length = this.LayerDistance(node, anchor);
                            int anchorIndex = anchor.vmethod_5();
                            eval_al[] levels;
                            eval_al[] created = levels = new eval_al[(length + 1)];
                            for (int j = created.Length - 1; j >= 0; j--) {
                                created[j] = new eval_al();
                            }
                            chainLevels[anchorIndex] = levels;
                        }
                    }
                    cursor.imethod_1();
                }
            }
            // Going from layer 0 upward, each level list receives edges in layer-list order:
            // eval_b of each chain node, and any chain edge leaving a non-chain node, go to level
            // LayerDistance minus 1, which needs the node at least one layer past the anchor.
            for (int i = 0; i < this.layers.Length; i++) {
                eval_c7 cursor;
                for (cursor = this.layers[i].GetIterator(); cursor.imethod_0(); cursor.imethod_1()) {
                    eval_c4 node = (eval_c4) cursor.eval_as();
                    if (node.eval_a() == 1 && node.eval_k() == 1) {
                        eval_c4 anchor = (eval_c4) chainEdges.eval_s(node.eval_h());
                        if (anchor == null) {
                            continue;
                        }
                        int anchorIndex = anchor.vmethod_5();
                        int level = this.LayerDistance(node, anchor) - 1;
                        chainLevels[anchorIndex][level].AddLast(node.eval_b());
                        continue;
                    }
                    for (eval_dg edge = node.eval_b(); edge != null; edge = edge.vmethod_6()) {
                        eval_c4 anchor = (eval_c4) chainEdges.eval_s(edge);
                        if (anchor != null) {
                            int anchorIndex = anchor.vmethod_5();
                            int level = this.LayerDistance(node, anchor) - 1;
                            chainLevels[anchorIndex][level].AddLast(edge);
                        }
                    }
                }
            }
            eval_q allNodes = this.graph.vmethod_4();
            while (allNodes.imethod_0()) {
                eval_c4 target = allNodes.imethod_5();
                if (chainLevels[target.vmethod_5()] != null) {
                    for (eval_dg incoming = target.eval_h(); incoming != null; incoming = incoming.eval_b()) {
                        eval_c4 anchor = (eval_c4) chainEdges.eval_s(incoming);
                        if (anchor != null) {
                            eval_al[] levels = chainLevels[anchor.vmethod_5()];
                            // Each round climbs levels while the first edge's eval_a end is still
                            // a chain node, to find the level where the chain ends. It then walks
                            // back toward level 0, removing one edge per level and setting each
                            // node on the way to the original position of the eval_a end of the
                            // edge removed at the next lower level.
                            while (levels[0].Count > 0) {
                                int level = 0;
                                eval_dg edge = (eval_dg) levels[level].GetFirst();
                                eval_c4 chainNode = edge.eval_a();
                                while (chainNode.eval_a() == 1 && chainNode.eval_k() == 1) {
                                    level++;
                                    edge = (eval_dg) levels[level].GetFirst();
                                    chainNode = edge.eval_a();
                                }
                                eval_c4 current = ((eval_dg) levels[level].RemoveFirst()).eval_a();
                                level--;
                                current = edge.eval_d();
                                edge = (eval_dg) levels[level].RemoveFirst();
                                eval_c4 reference = edge.eval_a();
                                while (level >= 0) {
                                    if (original[current.vmethod_5()] != original[reference.vmethod_5()]) {
                                        this.positions[current.vmethod_5()] = original[reference.vmethod_5()];
                                    }
                                    current = current.eval_b().eval_d();
                                    level--;
                                    if (level >= 0) {
                                        edge = (eval_dg) levels[level].RemoveFirst();
                                        reference = edge.eval_a();
                                    }
                                }
                            }
                        }
                    }
                }
                allNodes.imethod_1();
            }
            this.ApplyPositions();
            this.graph.eval_a(chainEdges);
        }

        /// <summary>
        /// Mirror of StraightenChainsForward: CollectBackwardChains finds chains through eval_b
        /// edges and their eval_d ends, distances are measured from the anchor to the node, and
        /// both layer scans run in the opposite direction.
        /// </summary>
        private void StraightenChainsBackward() {
            eval_am chainEdges = this.CollectBackwardChains();
            int[] original = this.CopyPositions();
            eval_al[][] chainLevels = new eval_al[this.graph.eval_i()][];
            // Scanning from layer 0 upward, the first chain node met for an anchor has the
            // smallest layer index and so the largest LayerDistance(anchor, node), which sizes the
            // array for the anchor's longest chain.
            for (int i = 0; i < this.layers.Length; i++) {
                ICursor cursor = this.layers[i].GetIterator();
                while (cursor.imethod_0()) {
                    eval_c4 node = (eval_c4) cursor.eval_as();
                    if (node.eval_a() == 1 && node.eval_k() == 1) {
                        eval_c4 anchor = (eval_c4) chainEdges.eval_s(node.eval_b());
                        if (anchor != null && chainLevels[anchor.vmethod_5()] == null) {
                            int length = this.LayerDistance(anchor, node);
                            int anchorIndex = anchor.vmethod_5();
                            eval_al[] levels;
                            eval_al[] created = levels = new eval_al[(length + 1)];
                            for (int j = created.Length - 1; j >= 0; j--) {
                                created[j] = new eval_al();
                            }
                            chainLevels[anchorIndex] = levels;
                        }
                    }
                    cursor.imethod_1();
                }
            }
            for (int i = this.layers.Length - 1; i >= 0; i--) {
                eval_c7 cursor;
                for (cursor = this.layers[i].GetIterator(); cursor.imethod_0(); cursor.imethod_1()) {
                    eval_c4 node = (eval_c4) cursor.eval_as();
                    if (node.eval_a() == 1 && node.eval_k() == 1) {
                        eval_c4 anchor = (eval_c4) chainEdges.eval_s(node.eval_b());
                        if (anchor == null) {
                            continue;
                        }
                        int anchorIndex = anchor.vmethod_5();
                        int level = this.LayerDistance(anchor, node) - 1;
                        chainLevels[anchorIndex][level].AddLast(node.eval_h());
                        continue;
                    }
                    for (eval_dg edge = node.eval_h(); edge != null; edge = edge.eval_b()) {
                        eval_c4 anchor = (eval_c4) chainEdges.eval_s(edge);
                        if (anchor != null) {
                            int anchorIndex = anchor.vmethod_5();
                            int level = this.LayerDistance(anchor, node) - 1;
                            chainLevels[anchorIndex][level].AddLast(edge);
                        }
                    }
                }
            }
            eval_q allNodes = this.graph.vmethod_4();
            while (allNodes.imethod_0()) {
                eval_c4 target = allNodes.imethod_5();
                if (chainLevels[target.vmethod_5()] != null) {
                    for (eval_dg outgoing = target.eval_b(); outgoing != null; outgoing = outgoing.vmethod_6()) {
                        eval_c4 anchor = (eval_c4) chainEdges.eval_s(outgoing);
                        if (anchor != null) {
                            eval_al[] levels = chainLevels[anchor.vmethod_5()];
                            // Same walk as the forward version with the ends swapped: it climbs
                            // while the eval_d end is a chain node, then steps back following
                            // eval_h edges and taking reference positions from eval_d ends.
                            while (levels[0].Count > 0) {
                                int level = 0;
                                eval_dg edge = (eval_dg) levels[level].GetFirst();
                                eval_c4 chainNode = edge.eval_d();
                                while (chainNode.eval_a() == 1 && chainNode.eval_k() == 1) {
                                    level++;
                                    edge = (eval_dg) levels[level].GetFirst();
                                    chainNode = edge.eval_d();
                                }
                                eval_c4 current = ((eval_dg) levels[level].RemoveFirst()).eval_d();
                                level--;
                                current = edge.eval_a();
                                edge = (eval_dg) levels[level].RemoveFirst();
                                eval_c4 reference = edge.eval_d();
                                while (level >= 0) {
                                    if (original[current.vmethod_5()] != original[reference.vmethod_5()]) {
                                        this.positions[current.vmethod_5()] = original[reference.vmethod_5()];
                                    }
                                    current = current.eval_h().eval_a();
                                    level--;
                                    if (level >= 0) {
                                        edge = (eval_dg) levels[level].RemoveFirst();
                                        reference = edge.eval_d();
                                    }
                                }
                            }
                        }
                    }
                }
                allNodes.imethod_1();
            }
            this.ApplyPositions();
            this.graph.eval_a(chainEdges);
        }

        /// <summary>
        /// Signed difference of the layer indices, e.g. layers 5 and 2 give 3 and the reverse order
        /// gives -3; the straightening methods subtract 1 and use the result as an array index, so
        /// there it must be at least 1.
        /// </summary>
        private int LayerDistance(eval_c4 first, eval_c4 second) {
            return this.layerMap.eval_t(first) - this.layerMap.eval_t(second);
        }

        /// <summary>
        /// Maps every edge of each chain to the node the chain hangs from. A node counts as an
        /// anchor only with eval_k() above 1 and at least two chain neighbours through eval_h
        /// edges. From each chain neighbour the walk follows eval_h edges while it stays on chain
        /// nodes, mapping each edge it passes and then the first edge whose eval_a end is not a
        /// chain node.
        /// </summary>
        private eval_am CollectForwardChains() {
            eval_am chainEdges = eval_b7.eval_a(new eval_c4[this.graph.eval_f()]);
            eval_q nodes = this.graph.vmethod_4();
            while (nodes.imethod_0()) {
                eval_c4 node = nodes.imethod_5();
                if (node.eval_k() > 1) {
                    int chainCount = 0;
                    eval_c4 neighbour;
                    for (eval_dg edge = node.eval_h(); edge != null; edge = edge.eval_b()) {
                        neighbour = edge.eval_a();
                        if (neighbour.eval_a() == 1 && neighbour.eval_k() == 1) {
                            chainCount++;
                        }
                    }
                    // One chain neighbour is not enough: an anchor with one chain and one ordinary
                    // neighbour maps nothing.
                    if (chainCount > 1) {
                        for (eval_dg edge = node.eval_h(); edge != null; edge = edge.eval_b()) {
                            eval_dg link = edge;
                            eval_c4 chainNode = link.eval_a();
                            if (chainNode.eval_a() == 1 && chainNode.eval_k() == 1) {
                                while (chainNode.eval_a() == 1 && chainNode.eval_k() == 1) {
                                    chainEdges.eval_ak(link, node);
                                    link = chainNode.eval_h();
                                    chainNode = link.eval_a();
                                }
                                chainEdges.eval_ak(link, node);
                            }
                        }
                    }
                }
                nodes.imethod_1();
            }
            return chainEdges;
        }

        /// <summary>
        /// Mirror of CollectForwardChains for nodes whose eval_a() is above 1, following eval_b
        /// edges and their eval_d ends.
        /// </summary>
        private eval_am CollectBackwardChains() {
            eval_am chainEdges = eval_b7.eval_a(new eval_c4[this.graph.eval_f()]);
            eval_q nodes = this.graph.vmethod_4();
            while (nodes.imethod_0()) {
                eval_c4 node = nodes.imethod_5();
                if (node.eval_a() > 1) {
                    int chainCount = 0;
                    eval_c4 neighbour;
                    for (eval_dg edge = node.eval_b(); edge != null; edge = edge.vmethod_6()) {
                        neighbour = edge.eval_d();
                        if (neighbour.eval_a() == 1 && neighbour.eval_k() == 1) {
                            chainCount++;
                        }
                    }
                    if (chainCount > 1) {
                        for (eval_dg edge = node.eval_b(); edge != null; edge = edge.vmethod_6()) {
                            eval_dg link = edge;
                            eval_c4 chainNode = link.eval_d();
                            if (chainNode.eval_a() == 1 && chainNode.eval_k() == 1) {
                                while (chainNode.eval_a() == 1 && chainNode.eval_k() == 1) {
                                    chainEdges.eval_ak(link, node);
                                    link = chainNode.eval_b();
                                    chainNode = link.eval_d();
                                }
                                chainEdges.eval_ak(link, node);
                            }
                        }
                    }
                }
                nodes.imethod_1();
            }
            return chainEdges;
        }

        /// <summary>
        /// One top-down sweep: for each layer from index 1, every node gets the barycenter of its
        /// neighbours' positions through eval_c(), plus its own position divided by three times the
        /// previous layer's size, and the layer is then sorted by that key. Example: position 2,
        /// neighbours at 1 and 4, previous layer of 5: 2.5 + 2/15, about 2.633. Layer i-1 is
        /// already re-sorted when layer i is keyed; layer 0 is never re-sorted.
        /// </summary>
        private int BarycenterSweep() {
            for (int i = 1; i < this.layers.Length; i++) {
                eval_l layer = this.layers[i];
                ICursor cursor = layer.GetIterator();
                while (cursor.imethod_0()) {
                    eval_c4 node = (eval_c4) cursor.eval_as();
                    weights[node.vmethod_5()] = this.Barycenter(node, layer.Count, node.eval_c(), this.layers[i - 1].Count);
                    weights[node.vmethod_5()] += (double) this.positions[node.vmethod_5()] / (double) (this.layers[i - 1].Count * 3);
                    cursor.imethod_1();
                }
                this.SortLayer(layer, this.weightComparer);
            }
            return this.CountCrossings();
        }

        /// <summary>
        /// Averages the positions of the edge ends that are not node. With no edges it scales
        /// node's own position to the previous layer's size, e.g. position 2 in a layer of 4, with
        /// 8 nodes in the previous layer, gives 8*2/4 = 4.0.
        /// </summary>
        private double Barycenter(eval_c4 node, int layerSize, eval_b9 edges, int previousLayerSize) {
            double result = 0.0;
            if (edges.imethod_3() == 0) {
                result = (double) (previousLayerSize * this.positions[node.vmethod_5()]) / (double) layerSize;
            }
            else {
                while (edges.imethod_0()) {
                    eval_dg edge = edges.imethod_4();
                    if ((object) edge.eval_d() == (object) node) {
                        result += (double) this.positions[edge.eval_a().vmethod_5()];
                    } else {
                        result += (double) this.positions[edge.eval_d().vmethod_5()];
                    }
                    edges.imethod_1();
                }
                result /= (double) edges.imethod_3();
            }
            return result;
        }

        private void SavePositions(int[] target) {
            Array.Copy(this.positions, 0, target, 0, target.Length);
        }

        private void RestorePositions(int[] source) {
            Array.Copy(source, 0, this.positions, 0, source.Length);
        }

        private int[] CopyPositions() {
            int[] copy = new int[this.positions.Length];
            this.SavePositions(copy);
            return copy;
        }

        /// <summary>
        /// Numbers each layer list from 0 in list order, so within every layer the positions are
        /// exactly 0 to count-1, as ApplyPositions requires.
        /// </summary>
        private void AssignPositions() {
            for (int i = 0; i < this.layers.Length; i++) {
                ICursor cursor = this.layers[i].GetIterator();
                int position = 0;
                while (cursor.imethod_0()) {
                    this.positions[((eval_c4) cursor.eval_as()).vmethod_5()] = position;
                    cursor.imethod_1();
                    position++;
                }
            }
        }

        /// <summary>
        /// Rewrites each layer list so node order follows positions, reusing the existing list
        /// cells. Positions within a layer must be exactly 0 to count-1: every node is first placed
        /// at nodeBuffer[its position], then the cells take the buffer in order. Example: A,B,C
        /// with positions 2,0,1 becomes B,C,A.
        /// </summary>
        private void ApplyPositions() {
            for (int i = 0; i < this.layers.Length; i++) {
                eval_l layer = this.layers[i];
                for (DLinkNode cell = layer.GetFirstNode(); cell != null; cell = cell.GetNext()) {
                    eval_c4 node = (eval_c4) cell.GetElement();
                    this.nodeBuffer[this.positions[node.vmethod_5()]] = node;
                }
                int position = 0;
                for (DLinkNode cell = layer.GetFirstNode(); cell != null; cell = cell.GetNext()) {
                    cell.SetElement(this.nodeBuffer[position]);
                    position++;
                }
            }
        }

        /// <summary>
        /// Sorts one layer through nodeBuffer and writes back both the list order and the
        /// positions, so the two stay in step; Array.Sort is not stable, so nodes with equal keys
        /// may come out in any order.
        /// </summary>
        private void SortLayer(eval_al layer, IComparer<object> comparer) {
            ICursor cursor = layer.GetIterator();
            int count = 0;
            while (count < layer.Count) {
                this.nodeBuffer[count] = (eval_c4) cursor.eval_as();
                count++;
                cursor.imethod_1();
            }
            Array.Sort(this.nodeBuffer, 0, layer.Count, comparer);
            int position = 0;
            for (DLinkNode cell = layer.GetFirstNode(); cell != null; cell = cell.GetNext()) {
                cell.SetElement(this.nodeBuffer[position]);
                this.positions[this.nodeBuffer[position].vmethod_5()] = position;
                position++;
            }
        }

        /// <summary>
        /// Orders nodes by their weights entry: a higher weight sorts later, and equal weights
        /// compare as 0.
        /// </summary>
        private class WeightComparer : IComparer<object> {
            private eval_ad owner;

            public WeightComparer(eval_ad owner) {
                this.SetOwner(owner);
            }

            private void SetOwner(eval_ad value) {
                this.owner = value;
            }

            public eval_ad Owner() {
                return this.owner;
            }

            public int Compare(object x, object y) {
                double difference = this.Owner().weights[((eval_c4) x).vmethod_5()] - this.Owner().weights[((eval_c4) y).vmethod_5()];
                if (difference > 0.0) {
                    return 1;
                }
                if (difference >= 0.0) {
                    return 0;
                }
                return -1;
            }
        }

        /// <summary>
        /// Compares edges by the weights entry of their eval_a end, truncated to int; ShuffleEdges
        /// fills those entries from Random.Next, which never returns a negative value, so the
        /// subtraction stays within int range.
        /// </summary>
        private class EdgeWeightComparer : IComparer<object> {
            private eval_ad owner;

            public EdgeWeightComparer(eval_ad owner) {
                this.SetOwner(owner);
            }

            private void SetOwner(eval_ad value) {
                this.owner = value;
            }

            public eval_ad Owner() {
                return this.owner;
            }

            public int Compare(object x, object y) {
                return (int) this.Owner().weights[((eval_dg) x).eval_a().vmethod_5()] - (int) this.Owner().weights[((eval_dg) y).eval_a().vmethod_5()];
            }
        }

        /// <summary>
        /// Traversal callback that appends each node it receives to the layer list given by
        /// layerMap, so each list fills in the order the traversal hands nodes over.
        /// </summary>
        private class LayerCollector : eval_b1 {
            private eval_ad owner;

            public LayerCollector(eval_ad owner) {
                this.SetOwner(owner);
            }

            private void SetOwner(eval_ad value) {
                this.owner = value;
            }

            public eval_ad Owner() {
                return this.owner;
            }

            public override void eval_ah(eval_c4 node, int depth) {
                int layer = this.Owner().layerMap.eval_t(node);
                this.Owner().layers[layer].AddLast(node);
            }
        }
    }
}
