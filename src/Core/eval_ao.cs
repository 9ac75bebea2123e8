/*
 * Orders a graph's nodes along a path. vmethod_0 takes nodes off a degree queue one at a time. For
 * each one it joins that node's neighbors with pair edges, using real edges found among them and
 * dummy edges added until there are degree − 1 of them. It then reads an order off the longest
 * path that eval_cd finds once those pair edges are taken out. vmethod_1 inserts any node missing
 * from that path next to a neighbor already placed. eval_n_0 carries the graph between these
 * methods, so imethod_0 must set it before vmethod_0 runs.
 */
using eval_a5 = ZalmeNia.Core.INodeMap;
using eval_ag = ZalmeNia.Core.ICreator;
using eval_am = ZalmeNia.Core.IEdgeMap;
using eval_b9 = ZalmeNia.Core.IEdgeCursor;
using eval_cf = ZalmeNia.Core.IValueReader;
using eval_h = ZalmeNia.Core.ValueConverterAdapter;
using eval_cx = ZalmeNia.Core.DLinkNode;
using eval_l = ZalmeNia.Core.YValuesLinkedList;
using eval_q = ZalmeNia.Core.INodeCursor;
using System;
using System.Runtime.CompilerServices;
namespace ZalmeNia.Core
{
   internal class eval_ao:eval_ag
   {
      /// <summary>
      /// The graph being ordered. imethod_0 sets it, and the other methods read it and add, hide,
      /// delete and restore edges on it.
      /// </summary>
      internal al eval_n_0;
      public virtual eval_q imethod_0(al graph)
      {
         this.eval_n_0 = graph;
         eval_o hiddenEdges;
         eval_q result;
         hiddenEdges=new eval_o();
         hiddenEdges=eval_bk.eval_b(graph);
         hiddenEdges.Concat((LinkedList)eval_bk.eval_a(graph));
         // vmethod_0 runs while the edges from eval_bk are still in the graph, so they count
         // toward degrees and can lie on the path.
         eval_l order=this.vmethod_0();
         // Every edge that eval_bk added above is removed after the order is computed, so the
         // caller gets its graph back with the same edges.
         while (!hiddenEdges.IsEmpty())
         {
            graph.eval_l(hiddenEdges.eval_b());
         }
         // The caller gets only a values cursor over the order, not the list itself.
         result = order.GetValuesIterator();
         return result;
      }
      /// <summary>
      /// For fewer than 3 nodes, every node is returned in the graph's own order and the graph is
      /// left unchanged. Otherwise one node is popped per round while more than 3 remain, so n
      /// nodes give n − 3 rounds and the last 3 nodes are never popped.
      /// </summary>
      internal virtual eval_l vmethod_0()
      {
         if (this.eval_n_0.eval_i() < 3)
         {
            return new eval_l(this.eval_n_0.vmethod_4());
         }
         eval_q cursor;
         eval_b9 edgeCursor;
         eval_a5 layerMap = this.eval_n_0.eval_n();
         eval_a5 coveredMap = this.eval_n_0.eval_n();
         // Marks the edges created with eval_bi in this method, so they are deleted at the end
         // instead of being restored.
         eval_am dummyMap = this.eval_n_0.eval_h();
         // Keys start as degrees through eval_b, with buckets from 0 to the maximum degree from
         // vmethod_2. After that the loop moves keys by hand as nodes are hidden and dummy edges
         // appear.
         eval_ar queue = new eval_ar(this.eval_n_0, (eval_cf)new eval_ao.eval_b(), 0, this.vmethod_2(this.eval_n_0));
         eval_o allPairEdges = new eval_o();
         eval_o pairEdges = new eval_o();
         // Hides each popped node together with its edges, so later rounds see the smaller graph.
         // eval_c puts everything back after the loop.
         eval_bz hider = new eval_bz(this.eval_n_0);
         for (int remaining = this.eval_n_0.eval_i(); remaining > 3; remaining--)
         {
            // eval_a pops from the lowest non-empty bucket, so this is a node of smallest tracked
            // degree.
            eval_c4 removed = queue.eval_a();
            int layer = remaining;
            cursor = removed.eval_d();
            while (cursor.imethod_0())
            {
               //标识层数
               layerMap.eval_a2(cursor.imethod_5(), layer);//关联上层数
               coveredMap.eval_a3(cursor.imethod_5(), false);//全部设置false
               cursor.imethod_1();
            }
            //相同层之间的节点
            cursor = removed.eval_d();
            while (cursor.imethod_0())
            {
               // Only edges whose eval_a end is also a neighbor in this round count as pair edges.
               eval_c4 neighbor = cursor.imethod_5();
               edgeCursor = neighbor.eval_n();
               while (edgeCursor.imethod_0())
               {
                  eval_dg edge = edgeCursor.imethod_4();
                  // remaining drops by one every round, so a layer value stored in an earlier
                  // round can never equal it, and layerMap needs no clearing between rounds.
                  if (layerMap.eval_t(edge.eval_a()) == remaining)
                  {
                     pairEdges.Add(edge);
                     // Both ends are marked, so the dummy step below pairs up only neighbors that
                     // no real pair edge touches.
                     coveredMap.eval_a3(edge.eval_d(), true);
                     coveredMap.eval_a3(edge.eval_a(), true);
                  }
                  edgeCursor.imethod_1();
               }
               cursor.imethod_1();
            }
            //相同层之间没有关联边的节点，用虚构边补全。
            if (pairEdges.Count < removed.eval_j() - 1)
            {
               // pending holds an uncovered neighbor that is waiting for a partner, and pairs are
               // formed in cursor order. With uncovered x, y, z: x and y get a dummy edge, then z
               // is left pending and is joined below to x, giving 2 = 3 − 1 edges.
               eval_c4 pending = null;
               cursor = removed.eval_d();
               while (cursor.imethod_0())
               {
                  eval_c4 neighbor = cursor.imethod_5();
                  if (layerMap.eval_t(neighbor) == remaining && !coveredMap.eval_v(neighbor))
                  {
                     if (pending == null)
                     {
                        pending = neighbor;
                     }
                     else
                     {
                        eval_dg dummyEdge = this.eval_n_0.eval_bi(pending, neighbor);
                        dummyMap.eval_an(dummyEdge, true);
                        pairEdges.Add(dummyEdge);
                        pending = null;
                     }
                  }
                  cursor.imethod_1();
               }
               // A leftover neighbor is joined to the first other neighbor it has no edge with. If
               // it is already adjacent to every other neighbor, nothing is added.
               if (pending != null)
               {
                  eval_c4 partner = null;
                  cursor = removed.eval_d();
                  while (cursor.imethod_0())
                  {
                     eval_c4 candidate = cursor.imethod_5();
                     // eval_b returning null means there is no edge between the two nodes, so no
                     // second edge is made between a pair.
                     if ((object)candidate != (object)pending && candidate.eval_b(pending) == null)
                     {
                        partner = candidate;
                        break;
                     }
                     cursor.imethod_1();
                  }
                  if (partner != null)
                  {
                     eval_dg dummyEdge = this.eval_n_0.eval_bi(pending, partner);
                     dummyMap.eval_an(dummyEdge, true);
                     pairEdges.Add(dummyEdge);
                  }
               }
               // If the count is still short, the neighbor of smallest degree becomes a hub. It is
               // joined to each neighbor it is not adjacent to, stopping as soon as degree − 1
               // edges exist or the neighbors run out.
               if (pairEdges.Count < removed.eval_j() - 1)
               {
                  int minDegree = int.MaxValue;
                  eval_c4 hub = null;
                  cursor = removed.eval_d();
                  while (cursor.imethod_0())
                  {
                     eval_c4 candidate = cursor.imethod_5();
                     if (candidate.eval_j() < minDegree)
                     {
                        hub = candidate;
                        minDegree = candidate.eval_j();
                     }
                     cursor.imethod_1();
                  }
                  cursor = removed.eval_d();
                  while (cursor.imethod_0())
                  {
                     eval_c4 other = cursor.imethod_5();
                     if (hub.eval_b(other) == null && (object)hub != (object)other)
                     {
                        eval_dg dummyEdge = this.eval_n_0.eval_bi(hub, other);
                        dummyMap.eval_an(dummyEdge, true);
                        pairEdges.Add(dummyEdge);
                        if (pairEdges.Count >= removed.eval_j() - 1)
                        {
                           break;
                        }
                     }
                     cursor.imethod_1();
                  }
               }
            }
            // Each neighbor loses its edge to removed once that node is hidden, so its key moves
            // down one bucket.
            cursor = removed.eval_d();
            while (cursor.imethod_0())
            {
               queue.eval_b(cursor.imethod_5());
               cursor.imethod_1();
            }
            // A dummy edge adds one to the degree at both of its ends, so both ends move up one
            // bucket.
            edgeCursor = pairEdges.vmethod_9();
            while (edgeCursor.imethod_0())
            {
               eval_dg edge = edgeCursor.imethod_4();
               if (dummyMap.eval_v(edge))
               {
                  queue.eval_a(edge.eval_d());
                  queue.eval_a(edge.eval_a());
               }
               edgeCursor.imethod_1();
            }
            allPairEdges.Concat((LinkedList)pairEdges);
            // Hiding comes last because the steps above still need removed's degree and its
            // neighbor cursor.
            hider.vmethod_0(removed);
         }
         hider.eval_c();
         queue.eval_d();
         // With every node back, the pair edges are taken out so the path search runs without
         // them. Dummy edges go through eval_l, and real ones are hidden through vmethod_0 and put
         // back below. An edge whose eval_c() is null is skipped here, and the same test picks out
         // the hidden real edges afterwards.
         edgeCursor = allPairEdges.vmethod_9();
         while (edgeCursor.imethod_0())
         {
            eval_dg edge = edgeCursor.imethod_4();
            if (edge.eval_c() != null)
            {
               if (dummyMap.eval_v(edge))
               {
                  this.eval_n_0.eval_l(edge);
               }
               else
               {
                  this.eval_n_0.vmethod_0(edge);
               }
            }
            edgeCursor.imethod_1();
         }
         // path is an edge list running from one end of the longest path to the other.
         eval_o path = eval_cd.eval_a(this.eval_n_0);
         eval_l order = new eval_l();
         eval_dg firstEdge = (eval_dg)path.Get(0);
         eval_dg secondEdge = (eval_dg)path.Get(1);
         eval_c4 current = null;
         // The walk starts at the end of the first edge that the second edge does not touch. For
         // path edges (a,b) then (b,c), a is not shared, so the walk starts at a and steps to b,
         // then c.
         if ((object)firstEdge.eval_d() == (object)secondEdge.eval_d() || (object)firstEdge.eval_d() == (object)secondEdge.eval_a())
         {
            current = firstEdge.eval_a();
         }
         else
         {
            current = firstEdge.eval_d();
         }
         order.Add(current);
         edgeCursor = path.vmethod_9();
         while (edgeCursor.imethod_0())
         {
            eval_dg pathEdge = edgeCursor.imethod_4();
            // Each step moves to the opposite end of the next edge from the current node.
            current = pathEdge.eval_a(current);
            order.Add(current);
            edgeCursor.imethod_1();
         }
         // The hidden real pair edges are re-inserted, so the caller's graph keeps them. Dummy
         // edges stay deleted.
         edgeCursor = allPairEdges.vmethod_9();
         while (edgeCursor.imethod_0())
         {
            eval_dg edge = edgeCursor.imethod_4();
            if (!dummyMap.eval_v(edge) && edge.eval_c() == null)
            {
               this.eval_n_0.eval_p(edge);
            }
            edgeCursor.imethod_1();
         }
         this.eval_n_0.eval_a(coveredMap);
         this.eval_n_0.eval_a(dummyMap);
         this.eval_n_0.eval_a(layerMap);
         // Nodes not on the path are added to order in place.
         this.vmethod_1(order);
         return order;
      }
      /// <summary>
      /// Inserts each node absent from order next to a neighbor that is already in it. Nothing
      /// happens when the path already holds every node.
      /// </summary>
      internal virtual void vmethod_1(eval_l order)
      {
         if (order.Count < this.eval_n_0.eval_i())
         {
            eval_a5 cellMap = this.eval_n_0.eval_n();
            eval_cx cell;
            eval_q cursor;
            eval_ar queue;
            for (cell = order.GetFirstNode(); cell != null; cell = cell.GetNext())
            {
               eval_c4 placedNode = (eval_c4)cell.GetElement();
               // A non-null entry in cellMap means the node is placed, and the entry is its list
               // cell, so a new node can be inserted directly beside it.
               cellMap.eval_a2(placedNode, cell);
            }
            // Only unplaced nodes enter the queue, keyed by how many placed neighbors they have.
            // That count can never exceed order.Count, the top key.
            queue = new eval_ar(this.eval_n_0, (eval_cf)new eval_ao.eval_a(this, cellMap), 0, order.Count, (eval_cf)new eval_ao.eval_a(this, cellMap));
            while (!queue.eval_c())
            {
               // eval_b pops from the highest bucket, so the node with the most placed neighbors
               // goes first.
               eval_c4 node = queue.eval_b();
               eval_c4 placedNeighbor = null;
               cursor = node.eval_d();
               while (cursor.imethod_0())
               {
                  if (cellMap.eval_s(cursor.imethod_5()) != null)
                  {
                     placedNeighbor = cursor.imethod_5();
                     break;
                  }
                  cursor.imethod_1();
               }
               if (placedNeighbor != null)
               {
                  eval_cx neighborCell = (eval_cx)cellMap.eval_s(placedNeighbor);
                  // nextNode is the node just before the neighbor in the order. For order a, b, c
                  // with b as the placed neighbor: if x is also adjacent to a it becomes a, x, b,
                  // c, otherwise it becomes a, b, x, c.
                  eval_c4 nextNode = (eval_c4)order.GetPreviousNode(neighborCell).GetElement();
                  eval_cx newCell = null;
                  if (node.eval_b(nextNode) != null)
                  {
                     newCell = order.InsertBefore((object)node, neighborCell);
                  }
                  else
                  {
                     newCell = order.InsertAfter((object)node, neighborCell);
                  }
                  cellMap.eval_a2(node, newCell);
               }
               // Each neighbor that is still unplaced now has one more placed neighbor, so its key
               // moves up one bucket.
               cursor = node.eval_d();
               while (cursor.imethod_0())
               {
                  eval_c4 neighbor = cursor.imethod_5();
                  if (cellMap.eval_s(neighbor) == null)
                  {
                     queue.eval_a(neighbor);
                  }
                  cursor.imethod_1();
               }
            }
            this.eval_n_0.eval_a(cellMap);
            queue.eval_d();
         }
      }
      /// <summary>
      /// Returns the largest degree of any node, or 0 for a graph with no nodes. It is the top key
      /// of the degree queue.
      /// </summary>
      internal virtual int vmethod_2(al graph)
      {
         int maxDegree = 0;
         eval_q cursor = graph.vmethod_4();
         while (cursor.imethod_0())
         {
            maxDegree = System.Math.Max(maxDegree, cursor.imethod_5().eval_j());
            cursor.imethod_1();
         }
         return maxDegree;
      }
      /// <summary>
      /// Key function for the degree queue: a node's current degree.
      /// </summary>
      internal class eval_b:eval_h
      {
         public override int eval_t(object node)
         {
            return ((eval_c4)node).eval_j();
         }
      }
      /// <summary>
      /// Key and filter for vmethod_1's queue. eval_t counts the neighbors that have a cell in
      /// eval_a5_0, and eval_v admits only nodes that have none.
      /// </summary>
      internal class eval_a:eval_h
      {
         private eval_ao owner;
         /// <summary>
         /// The queue reads this map only while it is being built. Later placements are tracked by
         /// the queue's own eval_a calls.
         /// </summary>
         internal eval_a5 eval_a5_0;
         private void SetOwner(eval_ao value)
         {
            this.owner = value;
         }
         [System.Runtime.CompilerServices.SpecialName]
         public eval_ao kv()
         {
            return this.owner;
         }
         public override int eval_t(object node)
         {
            int result = 0;
            eval_q cursor = ((eval_c4)node).eval_d();
            while (cursor.imethod_0())
            {
               if (this.eval_a5_0.eval_s(cursor.imethod_5()) != null)
               {
                  result++;
               }
               cursor.imethod_1();
            }
            return result;
         }
         public override bool eval_v(object node)
         {
            return this.eval_a5_0.eval_s((eval_c4)node) == null;
         }
         internal eval_a(eval_ao outer, eval_a5 cellMap)
         {
            this.SetOwner(outer);
            this.eval_a5_0 = cellMap;
         }
      }
   }
}
