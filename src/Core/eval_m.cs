/*
 * Splits a graph into its connected components, runs the base layout on each component alone, and
 * packs the resulting bounding boxes next to each other. The component map from eval_bk is created
 * and disposed by the graph; edges and nodes are taken out up front, and each component is then
 * restored, handled and taken out again in turn. After the loop everything is restored: all nodes
 * first, then all edges. That order puts every endpoint back before the edges that join them.
 */
using eval_a5 = ZalmeNia.Core.INodeMap;
using eval_ax = ZalmeNia.Core.Vector2d;
using eval_b9 = ZalmeNia.Core.IEdgeCursor;
using eval_c7 = ZalmeNia.Core.ICursor;
using eval_l = ZalmeNia.Core.YValuesLinkedList;
using eval_q = ZalmeNia.Core.INodeCursor;
using System.Collections.Generic;

namespace ZalmeNia.Core {
    /// <summary>
    /// Lays out each connected component of a graph on its own and then
    /// packs the components next to each other.
    /// </summary>
    public class eval_m : eval_bq {
        /// <summary>
        /// Only the ratio layoutWidth/layoutHeight is used, as the aspect ratio for packing; with
        /// the defaults it is 1.0.
        /// </summary>
        private double layoutWidth;
        private double layoutHeight;
        /// <summary>
        /// Grid spacing for component placement; a value of zero or less turns grid snapping off.
        /// </summary>
        private double gridSize;
        /// <summary>
        /// Extra space added to each component's box width and height before packing, so
        /// neighbouring components keep this gap.
        /// </summary>
        private double componentSpacing;

        /// <summary>
        /// Creates the layouter with its default spacing and aspect ratio.
        /// </summary>
        public eval_m() {
            // With these defaults the packed components aim at a square overall layout with 45
            // units between them.
            componentSpacing = 45.0;
            layoutWidth = 400.0;
            layoutHeight = 400.0;
        }

        /// <summary>
        /// Checks whether every connected component of the graph can be laid out.
        /// </summary>
        /// <param name="graph">The graph.</param>
        public override bool eval_y( eval_b0 graph) {
            // Without a core layouter from eval_a7 there is nothing to check, so the method
            // reports true.
            if( eval_a7() != null) {
                bool canLayout = true;
                eval_a5 componentMap=graph.eval_n();
                // Fills componentMap with component numbers from 0 to componentCount-1, which
                // index the arrays below.
                int componentCount=eval_bk.eval_a(graph,componentMap);
                eval_l[] componentNodes=new eval_l[componentCount];
                eval_o[] componentEdges=new eval_o[componentCount];
                int index;
                for(index=0;index<componentCount;index++) {
                    componentNodes[index]=new eval_l();
                    componentEdges[index]=new eval_o();
                }
                eval_q nodes;
                // Edges are filed under their source node's component, which is also the target's
                // component because they are connected.
                eval_b9 edges=graph.vmethod_5();
                while(edges.imethod_0()) {
                    eval_dg edge=edges.imethod_4();
                    componentEdges[componentMap.eval_t(edge.eval_d())].Add(edge);
                    graph.vmethod_0(edge);
                    edges.imethod_1();
                }
                nodes=graph.vmethod_4();
                while(nodes.imethod_0()) {
                    eval_c4 node=nodes.imethod_5();
                    componentNodes[componentMap.eval_t(node)].Add(node);
                    graph.vmethod_1(nodes.imethod_5());
                    nodes.imethod_1();
                }
                // Restores only this component's nodes, then its edges, so eval_i judges a graph
                // made of one component.
                for(index=0;index<componentCount;index++) {
                    nodes=componentNodes[index].GetValuesIterator();
                    while(nodes.imethod_0()) {
                        graph.eval_m(nodes.imethod_5());
                        nodes.imethod_1();
                    }
                    edges=componentEdges[index].vmethod_9();
                    while(edges.imethod_0()) {
                        graph.eval_p(edges.imethod_4());
                        edges.imethod_1();
                    }
                    // canLayout holds only the latest component's answer; the break below ensures
                    // a false answer is returned.
                    canLayout=eval_i(graph);
                    edges=componentEdges[index].vmethod_9();
                    while(edges.imethod_0()) {
                        graph.vmethod_0(edges.imethod_4());
                        edges.imethod_1();
                    }
                    nodes=componentNodes[index].GetValuesIterator();
                    while(nodes.imethod_0()) {
                        graph.vmethod_1(nodes.imethod_5());
                        nodes.imethod_1();
                    }
                    // Stops at the first component that fails; the component was already taken out
                    // again, so the restore loops below stay consistent.
                    if(!canLayout) {
                        break;
                    }
                }
                for(index=0;index<componentCount;index++) {
                    nodes=componentNodes[index].GetValuesIterator();
                    while(nodes.imethod_0()) {
                        graph.eval_m(nodes.imethod_5());
                        nodes.imethod_1();
                    }
                }
                for(index=0;index<componentCount;index++) {
                    edges=componentEdges[index].vmethod_9();
                    while(edges.imethod_0()) {
                        graph.eval_p(edges.imethod_4());
                        edges.imethod_1();
                    }
                }
                // Gives the component map back to the graph; it must not be used after this call.
                graph.eval_a(componentMap);
                return canLayout;
            }
            return true;
        }

        /// <summary>
        /// Lays out each component and then places the components in a grid.
        /// </summary>
        /// <param name="graph">The graph.</param>
        public override void eval_z( eval_b0 graph) {
            // When eval_k reports true, nothing is laid out or moved.
            if( graph.eval_k()) {
                return;
            }
            eval_a5 componentMap=graph.eval_n();
            int componentCount=eval_bk.eval_a(graph,componentMap);
            eval_l[] componentNodes=new eval_l[componentCount];
            eval_o[] componentEdges=new eval_o[componentCount];
            // bounds keeps each component's true extent after its layout, while boxes holds the
            // padded size that gets packed and repositioned.
            eval_bd[] bounds=new eval_bd[componentCount];
            eval_a8[] boxes=new eval_a8[componentCount];
            int index;
            for(index=0;index<componentCount;index++) {
                componentNodes[index]=new eval_l();
                componentEdges[index]=new eval_o();
            }
            eval_q nodes;
            eval_b9 edges=graph.vmethod_5();
            while(edges.imethod_0()) {
                eval_dg edge=edges.imethod_4();
                componentEdges[componentMap.eval_t(edge.eval_d())].Add(edge);
                graph.vmethod_0(edge);
                edges.imethod_1();
            }
            nodes=graph.vmethod_4();
            while(nodes.imethod_0()) {
                eval_c4 node=nodes.imethod_5();
                componentNodes[componentMap.eval_t(node)].Add(node);
                graph.vmethod_1(nodes.imethod_5());
                nodes.imethod_1();
            }
            for(index=0;index<componentCount;index++) {
                nodes=componentNodes[index].GetValuesIterator();
                while(nodes.imethod_0()) {
                    graph.eval_m(nodes.imethod_5());
                    nodes.imethod_1();
                }
                edges=componentEdges[index].vmethod_9();
                while(edges.imethod_0()) {
                    graph.eval_p(edges.imethod_4());
                    edges.imethod_1();
                }
                // Lays out just the restored component; eval_bb then reads its bounding box.
                eval_j(graph);
                eval_a8 box=graph.eval_bb();
                bounds[index]=new eval_bd(box.method_0(),box.method_2(),box.eval_c(),box.eval_g());
                boxes[index]=new eval_a8();
                if(gridSize>0.0) {
                    // Rounds the size up to whole grid cells before adding the spacing; for
                    // example width 23 with gridSize 10 gives ceil(24/10)*10 = 30, plus 45 = 75.
                    double width=componentSpacing+System.Math.Ceiling((box.eval_c()+1)/gridSize)*gridSize;
                    double height=componentSpacing+System.Math.Ceiling((box.eval_g()+1)/gridSize)*gridSize;
                    boxes[index].method_1((float)box.method_0());
                    boxes[index].method_3((float)box.method_2());
                    boxes[index].eval_b((double)(float)width);
                    boxes[index].eval_a((double)(float)height);
                } else {
                    // Without a grid the box is simply widened and heightened by componentSpacing,
                    // e.g. width 23 becomes 68.
                    boxes[index].method_1((float)box.method_0());
                    boxes[index].method_3((float)box.method_2());
                    boxes[index].eval_b((double)(float)(box.eval_c()+componentSpacing));
                    boxes[index].eval_a((double)(float)(box.eval_g()+componentSpacing));
                }
                edges=componentEdges[index].vmethod_9();
                while(edges.imethod_0()) {
                    graph.vmethod_0(edges.imethod_4());
                    edges.imethod_1();
                }
                nodes=componentNodes[index].GetValuesIterator();
                while(nodes.imethod_0()) {
                    graph.vmethod_1(nodes.imethod_5());
                    nodes.imethod_1();
                }
            }
            for(index=0;index<componentCount;index++) {
                nodes=componentNodes[index].GetValuesIterator();
                while(nodes.imethod_0()) {
                    graph.eval_m(nodes.imethod_5());
                    nodes.imethod_1();
                }
            }
            for(index=0;index<componentCount;index++) {
                edges=componentEdges[index].vmethod_9();
                while(edges.imethod_0()) {
                    graph.eval_p(edges.imethod_4());
                    edges.imethod_1();
                }
            }
            // The packing call sets the x and y of every box and fills layoutBox; the row count it
            // returns is not used here.
            eval_a8 layoutBox=ZalmeNia.Core.eval_a8.eval_a();
            eval_ba.eval_b(boxes,ref layoutBox,layoutWidth/layoutHeight);
            // Without a grid each component's bounds move straight to its packed box corner.
            if(gridSize<=0.0) {
                for(index=0;index<boxes.Length;index++) {
                    eval_ax position=new eval_ax(boxes[index].method_0(),boxes[index].method_2());
                    eval_a(graph,componentNodes[index],componentEdges[index],position,bounds[index]);
                }
            } else {
                for(index=0;index<boxes.Length;index++) {
                    // The shift is rounded down to a multiple of gridSize, so nodes already on the
                    // grid stay on it; e.g. bounds x 13, packed x 75, grid 10 gives
                    // floor(62/10)*10 = 60 and a new x of 73.
                    double offsetX=System.Math.Floor((boxes[index].method_0()-bounds[index].vmethod_0())/gridSize)*gridSize;
                    double offsetY=System.Math.Floor((boxes[index].method_2()-bounds[index].vmethod_1())/gridSize)*gridSize;
                    eval_ax position=new eval_ax(bounds[index].vmethod_0()+offsetX,bounds[index].vmethod_1()+offsetY);
                    eval_a(graph,componentNodes[index],componentEdges[index],position,bounds[index]);
                }
            }
            // Disposes the component map taken from the graph at the start.
            graph.eval_a(componentMap);
        }

        /// <summary>
        /// Moves the nodes and edges of a component so that its bounds start at the given position.
        /// </summary>
        /// <param name="graph">The graph.</param>
        /// <param name="nodes">The nodes of the component.</param>
        /// <param name="edges">The edges of the component.</param>
        /// <param name="position">The new top left corner of the component.</param>
        /// <param name="bounds">The current bounds of the component.</param>
        protected internal virtual void eval_a( eval_b0 graph, eval_l nodes, eval_o edges, eval_ax position, eval_bd bounds) {
            // The same offset moves every node and every edge point, so the component keeps its
            // shape and its bounds' top-left corner lands on position.
            double offsetX=-bounds.vmethod_0()+position.GetX();
            double offsetY=-bounds.vmethod_1()+position.GetY();
            INodeCursor q=nodes.GetValuesIterator();
            while(q.imethod_0()) {
                eval_c4 node=q.imethod_5();
                // Reads the node's current point, then writes it back shifted by the offset.
                eval_ax c=graph.eval_c(node);
                graph.eval_b(node, new Vector2d(c.GetX()+offsetX, c.GetY()+offsetY));
                q.imethod_1();
            }
            eval_b9 b=edges.vmethod_9();
            while(b.imethod_0()) {
                eval_dg edge=b.imethod_4();
                // Each edge gets a fresh list of shifted points; 10 is just the initial capacity
                // and longer paths still fit.
                List<object> buf=new List<object>(10);
                eval_c7 epoints=graph.eval_g(edge).eval_a();
                while(epoints.imethod_0()) {
                    eval_ax curPos=(eval_ax)epoints.eval_as();
                    buf.Add(new Vector2d(curPos.GetX()+offsetX, curPos.GetY()+offsetY));
                    epoints.imethod_1();
                }
                // Replaces the edge's points with the shifted copies; an edge without points gets
                // an empty list.
                graph.eval_a(edge, new eval_cg(buf));
                b.imethod_1();
            }
        }
    }
}
