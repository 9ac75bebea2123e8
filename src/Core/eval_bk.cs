using eval_a5 = ZalmeNia.Core.INodeMap;
using eval_am = ZalmeNia.Core.IEdgeMap;
using eval_b9 = ZalmeNia.Core.IEdgeCursor;
using eval_l = ZalmeNia.Core.YValuesLinkedList;
using eval_q = ZalmeNia.Core.INodeCursor;
using System;

namespace ZalmeNia.Core {
    /// <summary>
    /// Implements connected and biconnected components algorithms for graphs,
    /// treating the edges as undirected.
    /// </summary>
    public class eval_bk {
        /// <summary>
        /// Compute all connected components of the given graph.
        /// </summary>
        /// <param name="graph">The graph.</param>
        /// <returns>An array holding the nodes of each component.</returns>
        public static eval_l[] eval_c( al graph) {
            // The node map is backed by an array with one slot per node.
            eval_a5 map=eval_b7.eval_b(new int[graph.vmethod_2()]);
            return eval_a(graph,map,eval_a(graph,map));
        }

        /// <summary>
        /// Computes the number of components in the given graph.
        /// </summary>
        /// <param name="graph">The graph.</param>
        /// <param name="componentMap">Receives the component number of each node.</param>
        public static int eval_a( al graph, eval_a5 componentMap) {
            eval_q q=graph.vmethod_4();
            while(q.imethod_0()) {
                // -1 marks a node that no component has claimed yet. MarkComponent relies on this
                // value.
                componentMap.imethod_0(q.imethod_5(),-1);
                q.imethod_1();
            }
            int componentCount;
            componentCount=0;
            // An explicit stack keeps deep graphs from running into recursion depth limits.
            eval_aw stack=new eval_aw(graph.vmethod_2());
            q=graph.vmethod_4();
            while(q.imethod_0()) {
                eval_c4 node=q.imethod_5();
                // Components are numbered 0, 1, 2 and so on, in node iteration order. The
                // post-increment hands out the current number.
                if(componentMap.eval_t(node)==-1) MarkComponent(node,stack,componentMap,componentCount++);
                q.imethod_1();
            }
            return componentCount;
        }

        /// <summary>
        /// Connects each connected component of the given graph with the next one by a new edge.
        /// </summary>
        /// <param name="graph">The graph.</param>
        /// <returns>The created edges.</returns>
        public static eval_o eval_b( al graph) {
            eval_o retval=new eval_o();
            eval_l[] components = eval_c(graph);
            // k components get k - 1 new edges, which chain the last node of each component to the
            // first node of the next. With zero or one component, no edge is made.
            for(int i=0; i<components.Length - 1; i++) {
                eval_dg edge=graph.eval_bi(components[i].GetFirstValue(), components[i + 1].GetLastValue());
                retval.Add(edge);
            }
            return retval;
        }

        /// <summary>
        /// Create an array of node lists, one for each component, containing
        /// all the nodes of the component.
        /// </summary>
        /// <param name="graph">The graph.</param>
        /// <param name="componentMap">The component number of each node.</param>
        /// <param name="componentCount">The number of components.</param>
        public static eval_l[] eval_a( al graph, eval_a5 componentMap, int componentCount) {
            eval_l[] @list=new eval_l[componentCount];
            int i;
            for(i=0;i<componentCount;i++) @list[i]=new eval_l();
            eval_q q=graph.vmethod_4();
            while(q.imethod_0()) {
                eval_c4 node;
                node=q.imethod_5();
                // The numbers in the map must lie within [0, componentCount), or the array index
                // fails.
                @list[componentMap.eval_t(node)].AddLast(node);
                q.imethod_1();
            }
            return @list;
        }

        /// <summary>
        /// Computes the component for one node and marks it accordingly.
        /// </summary>
        /// <param name="root">The root of the component.</param>
        /// <param name="stack">Holds the nodes which have to be visited in the future.</param>
        /// <param name="componentMap">Holds the components which have already been visited.</param>
        /// <param name="component">The component number.</param>
        private static void MarkComponent( eval_c4 root, eval_aw stack, eval_a5 componentMap, int component) {
            // A node is marked when it is pushed, not when it is popped. So no node enters the
            // stack twice.
            stack.vmethod_2(root);
            componentMap.imethod_0(root,component);
            while(!stack.eval_b()) {
                root=(eval_c4)stack.vmethod_1();
                eval_dg edge;
                // Outgoing edges lead to targets.
                for(edge=root.eval_h();edge!=null;edge=edge.eval_b()) {
                    eval_c4 target;
                    target=edge.eval_a();
                    if(componentMap.eval_t(target)==-1) {
                        componentMap.imethod_0(target,component);
                        stack.vmethod_2(target);
                    }
                }
                // Incoming edges lead to sources. Following both directions makes the search
                // undirected.
                for(edge=root.eval_b();edge!=null;edge=edge.vmethod_6()) {
                    eval_c4 source;
                    source=edge.eval_d();
                    if(componentMap.eval_t(source)==-1) {
                        componentMap.imethod_0(source,component);
                        stack.vmethod_2(source);
                    }
                }
            }
        }

        /// <summary>
        /// Computes the number of biconnected components in the given graph.
        /// </summary>
        /// <param name="graph">The graph.</param>
        /// <param name="edgeComponents">Receives the biconnected component number of each edge.</param>
        /// <param name="articulationPoints">Receives true for each articulation point.</param>
        /// <returns>the number of biconnected components.</returns>
        public static int eval_a( al graph, eval_am edgeComponents, eval_a5 articulationPoints) {
            BiconnectedVisitor visitor=new BiconnectedVisitor(edgeComponents,articulationPoints);
            visitor.vmethod_0(graph);
            return visitor.componentCount;
        }

        /// <summary>
        /// Groups the edges of the given graph by their biconnected component.
        /// </summary>
        /// <param name="graph">The graph.</param>
        /// <param name="edgeComponents">The biconnected component number of each edge.</param>
        /// <param name="componentCount">The number of biconnected components.</param>
        /// <returns>An array holding the edges of each biconnected component.</returns>
        public static eval_o[] eval_a( al graph, eval_am edgeComponents, int componentCount) {
            eval_o[] @list=new eval_o[componentCount];
            int i;
            for(i=0;i<componentCount;i++)
                @list[i]=new eval_o();
            eval_b9 b=graph.vmethod_5();
            while(b.imethod_0()) {
                eval_dg edge=b.imethod_4();
                @list[edgeComponents.eval_t(edge)].Add(edge);
                b.imethod_1();
            }
            return @list;
        }

        /// <summary>
        /// Links the biconnected components of the given graph in a chain by new edges.
        /// For each component a node which is not an articulation point is chosen
        /// where possible, and consecutive chosen nodes are connected.
        /// </summary>
        /// <param name="graph">The graph.</param>
        /// <returns>The created edges.</returns>
        public static eval_o eval_a( al graph) {
            eval_o result=new eval_o();
            // map1 receives true for each articulation point. tag2id receives each edge's
            // biconnected component number.
            eval_a5 map1=eval_b7.eval_b(new bool[graph.vmethod_2()]);
            eval_am tag2id=eval_b7.eval_a(new int[graph.vmethod_3()]);
            int count=eval_a(graph,tag2id,map1);
            eval_o[] lists=eval_a(graph,tag2id,count);
            // With one biconnected component or none, nothing is linked and the empty result is
            // returned.
            if(lists.Length>1) {
                eval_l bag=new eval_l();
                for(int i=0;i<lists.Length;i++) {
                    eval_o edges=lists[i];
                    eval_c4 root=null;
                    // A single-edge component takes the endpoint for which eval_j() is 1. If
                    // neither endpoint qualifies, no node is chosen.
                    if(edges.Count==1) {
                        eval_dg edge=edges.eval_d();
                        if(edge.eval_d().eval_j()==1)
                            root=edge.eval_d();
                        else if(edge.eval_a().eval_j()==1)
                            root=edge.eval_a();
                    } else {
                        eval_b9 edgee=edges.vmethod_9();
                        while(edgee.imethod_0()) {
                            eval_dg edge=edgee.imethod_4();
                            // Looks for articulation points in the component. A second, different
                            // one rules the component out, so root becomes null.
                            if(map1.eval_v(edge.eval_d())) {
                                if(root==null)
                                    root=edge.eval_d();
                                else if(root!=edge.eval_d()) {
                                    root=null;
                                    break;
                                }
                            }
                            if(map1.eval_v(edge.eval_a())) {
                                if(root==null)
                                    root=edge.eval_a();
                                else if(root!=edge.eval_a()) {
                                    root=null;
                                    break;
                                }
                            }
                            edgee.imethod_1();
                        }
                        // With exactly one articulation point, the chosen node is an endpoint of
                        // the first edge. It is the end opposite the articulation point when that
                        // edge touches it, and the source otherwise.
                        if(root!=null) {
                            eval_dg edge=edges.eval_d();
                            if(edge.eval_d()==root)
                                root=edge.eval_a();
                            else root=edge.eval_d();
                        }
                    }
                    if(root!=null) bag.Add(root);
                }
                // The chosen nodes are taken out one at a time, and each is joined to the previous
                // one, forming a chain.
                eval_c4 prev=bag.RemoveFirstValue();
                while(!bag.IsEmpty()) {
                    eval_c4 next=bag.RemoveFirstValue();
                    result.Push(graph.eval_bi(prev,next));
                    prev=next;
                }
            }
            return result;
        }

        /// <summary>
        /// Used to compute the biconnected components of a graph.
        /// </summary>
        internal class BiconnectedVisitor:eval_b1 {
            public override void vmethod_0(al graph) {
                // These arrays are indexed by vmethod_5() of a node, so they are sized by
                // eval_i().
                lowPoints=new int[graph.eval_i()];
                dfsNumbers=new int[graph.eval_i()];
                edgeStack=new eval_aw(graph.vmethod_3());
                base.vmethod_0(graph);
            }

            public override void eval_ah(eval_c4 node, int number) {
                // A node's low point starts at its own DFS number.
                dfsNumbers[node.vmethod_5()]=lowPoints[node.vmethod_5()]=number;
            }

            protected internal override void eval_ai(eval_dg edge, eval_c4 node, bool treeEdge) {
                // Every edge is pushed, so one biconnected component can later be popped off as a
                // block.
                edgeStack.vmethod_2(edge);
                if(!treeEdge) {
                    eval_c4 opposite=edge.eval_a(node);
                    // A non-tree edge lowers the low point of the node it reaches to the DFS
                    // number of node.
                    lowPoints[opposite.vmethod_5()]=Math.Min(lowPoints[opposite.vmethod_5()],dfsNumbers[node.vmethod_5()]);
                }
            }

            protected internal override void eval_aj(eval_c4 node) {
                // rootVisited is reset for each new DFS tree, so the root rule applies once per
                // tree.
                rootVisited=false;
            }
            
            protected internal override void eval_x(eval_dg edge, eval_c4 node) {
                eval_c4 opposite;
                opposite=edge.eval_a(node);
                // When node cannot reach above opposite, the edges down to and including this tree
                // edge form one biconnected component.
                if(lowPoints[node.vmethod_5()]>=dfsNumbers[opposite.vmethod_5()]) {
                    while(edgeStack.vmethod_0()!=edge)
                        edgeComponents.imethod_0(edgeStack.vmethod_1(),componentCount);
                    edgeComponents.imethod_0(edgeStack.vmethod_1(),componentCount);
                    componentCount++;
                    // An empty stack means opposite is the DFS root. The root is an articulation
                    // point only if a second component closes there.
                    if(edgeStack.eval_b()) {
                        if(rootVisited)
                            articulationPoints.eval_a3(opposite,true);
                        else
                            rootVisited=true;
                    } else
                        articulationPoints.eval_a3(opposite,true);
                }
                // Passes the child's low point up to its parent.
                lowPoints[opposite.vmethod_5()]=Math.Min(lowPoints[opposite.vmethod_5()],lowPoints[node.vmethod_5()]);
            }

            internal BiconnectedVisitor(eval_am edgeComponentMap, eval_a5 articulationPointMap) {
                articulationPoints = articulationPointMap;
                edgeComponents = edgeComponentMap;
                rootVisited = false;
            }

            internal int[] lowPoints, dfsNumbers;
            internal eval_aw edgeStack;
            internal eval_am edgeComponents;
            internal eval_a5 articulationPoints;
            internal bool rootVisited;
            internal int componentCount;
        }
    }
}
