using eval_al = ZalmeNia.Core.LinkedList;
using eval_ax = ZalmeNia.Core.Vector2d;
using eval_b9 = ZalmeNia.Core.IEdgeCursor;
using eval_bu = ZalmeNia.Core.IEdgeLayout;
using eval_c7 = ZalmeNia.Core.ICursor;
using System;
using System.Collections.Generic;
using System.Windows;

namespace ZalmeNia.Core {
    /// <summary>
    /// Helpers for edge paths and for packing rectangles in rows or a grid.
    /// </summary>
    public class eval_ba {
        /// <summary>
        /// Reverses the given edge path: the bends are put in opposite order and
        /// the source and target points are exchanged.
        /// </summary>
        /// <param name="path">The path to reverse.</param>
        public static void eval_a( eval_bu path) {
            // With no bends, only the end points are exchanged.
            if( path.eval_n() > 0) {
                List<object> oldbends=new List<object>( path.eval_n());
                for( int i=path.eval_n() - 1; i >= 0; i--) {
                    oldbends.Add( path.eval_m( i));
                }
                // All bends are cleared and re-added in reversed order.
                path.eval_q();
                for( int i_0=0; i_0 < oldbends.Count; i_0++) {
                    eval_ax point=( eval_ax)oldbends[ i_0];
                    path.eval_p( point.GetX(), point.GetY());
                }
            }
            eval_ax oldSource=path.eval_i();
            path.eval_j( path.eval_k());
            path.eval_l( oldSource);
        }

        /// <summary>
        /// Resets the end points and the bends of all edges.
        /// </summary>
        /// <param name="graph">The graph.</param>
        public static void eval_b( eval_b0 graph) {
            eval_a(graph,true);
        }

        /// <summary>
        /// Resets the bends of all edges.
        /// </summary>
        /// <param name="graph">The graph.</param>
        /// <param name="resetEndPoints">True to also reset the source and target
        /// points of the edges. False to remove only the bends.</param>
        public static void eval_a( eval_b0 graph, bool resetEndPoints) {
            // Both branches clear the bends. Only the true branch also resets the source and
            // target points to eval_bg.eval_ax_1.
            if( resetEndPoints) {
                eval_b9 nodes=graph.vmethod_5();
                while( nodes.imethod_0()) {
                    eval_dg node=nodes.imethod_4();
                    graph.eval_b(node, eval_bg.eval_ax_1);
                    graph.eval_c(node, eval_bg.eval_ax_1);
                    graph.eval_a( node,eval_bg.eval_cg_0);
                    nodes.imethod_1();
                }
            } else {
                eval_b9 edges=graph.vmethod_5();
                while( edges.imethod_0()) {
                    eval_dg edge=edges.imethod_4();
                    graph.eval_a(edge, eval_bg.eval_cg_0);
                    edges.imethod_1();
                }
            }
        }
        
        /// <summary>
        /// Sets the source and target points of all edges to the origin.
        /// </summary>
        /// <param name="graph">The graph.</param>
        public static void eval_a( eval_b0 graph) {
            eval_ax newLoc=new eval_ax(0.0, 0.0);
            eval_b9 nodes=graph.vmethod_5();
            while( nodes.imethod_0()) {
                eval_dg node=nodes.imethod_4();
                graph.eval_b(node, newLoc);
                graph.eval_c(node, newLoc);
                nodes.imethod_1();
            }
        }

        /// <summary>
        /// Routes an edge parallel to the path of a reference edge at the given distance.
        /// </summary>
        /// <param name="graph">The graph holding the layout.</param>
        /// <param name="reference">The edge whose path is followed.</param>
        /// <param name="edge">The edge to route. If its source differs from the source of
        /// the reference edge, the path is used in reverse.</param>
        /// <param name="distance">The desired distance of the edges.</param>
        public static void eval_a( eval_b0 graph, eval_dg reference, eval_dg edge, double distance) {
            int c=graph.eval_e(reference).eval_c();
            eval_ax[] @points=new eval_ax[c];
            int i=0;
            eval_c7 pathPoints=graph.eval_e(reference).eval_a();
            while(pathPoints.imethod_0()) {
                eval_ax point;
                point=(eval_ax)pathPoints.eval_as();
                // Consecutive equal points are dropped, so no segment has zero length.
                if(i<=0||!point.Equals(@points[i-1])) {
                    @points[i]=new Vector2d(point.GetX(),point.GetY());
                    i++;
                }
                pathPoints.imethod_1();
            }
            c=i;
            // With fewer than 2 distinct points there is no segment to follow, and the edge is
            // left unchanged.
            if(c<2)
                return;
            List<object> tips=new List<object>(c);
            // Each segment is shifted by a vector derived from its direction and scaled to the
            // distance. The sign of the distance picks the side.
            Vector2dDouble v=new Vector2dDouble(@points[1],@points[0]);
            Vector2dDouble init=Vector2dDouble.GetNormal(v);
            init.Scale(distance);
            Vector2d first=Vector2dDouble.Translate(@points[0],init);
            Vector2d last=Vector2dDouble.Translate(@points[1],init);
            eval_c2 v1=new eval_c2(first,last);
            for(int j=1;j<c-1;j++) {
                eval_c2 v2=v1;
                Vector2dDouble to=new Vector2dDouble(@points[j+1],@points[j]);
                to=Vector2dDouble.GetNormal(to);
                to.Scale(distance);
                Vector2d from=Vector2dDouble.Translate(@points[j],to);
                Vector2d to2=Vector2dDouble.Translate(@points[j+1],to);
                v1=new eval_c2(from,to2);
                // A bend is the crossing of two consecutive shifted segments. When the crossing is
                // null, no bend is added for that joint.
                eval_ax inter=eval_c2.eval_a(v2,v1);
                if(inter!=null) tips.Add(new Vector2d(inter.GetX(),inter.GetY()));
            }
            Vector2dDouble v3=new Vector2dDouble(@points[c-1],@points[c-2]);
            v3=Vector2dDouble.GetNormal(v3);
            v3.Scale(distance);
            Vector2d last2=Vector2dDouble.Translate(@points[c-1],v3);
            eval_cg newBends=new eval_cg(tips);
            // If the sources differ, the bends and end points are used in reverse, so the route
            // runs from the edge's own source.
            if(reference.eval_d().Equals(edge.eval_d())) {
                graph.eval_a(edge,newBends);
                graph.eval_a(edge, first,last2);
            } else {
                graph.eval_a(edge, newBends.eval_d());
                graph.eval_a(edge, last2, first);
            }
        }

        /// <summary>
        /// Routes each of the given edges parallel to a reference edge, alternating
        /// the side and growing the distance.
        /// </summary>
        /// <param name="graph">The graph holding the layout.</param>
        /// <param name="reference">The edge whose path is followed.</param>
        /// <param name="edges">The edges to route.</param>
        /// <param name="distance">The distance between neighbouring edges.</param>
        public static void eval_a( eval_b0 graph, eval_dg reference, eval_o edges, double distance) {
            double maxd=distance;
            eval_b9 to=edges.vmethod_9();
            while(to.imethod_0()) {
                eval_dg e=to.imethod_4();
                eval_a(graph, reference, e, maxd);
                // The distances run d, -d, 2d, -2d, 3d and so on, so the edges alternate sides and
                // move farther out.
                if(maxd<0) maxd-=distance;
                maxd=-maxd;
                to.imethod_1();
            }
        }
        
        /// <summary>
        /// Packs the sizes in rows.
        /// </summary>
        /// <param name="sizes">The sizes to adopt.</param>
        /// <param name="bounds">The layout size.</param>
        /// <param name="aspectRatio">The aspect ratio (width/height) of the layout.</param>
        public static int eval_b( eval_a8[] sizes, ref eval_a8 bounds, double aspectRatio) {
            return eval_a(sizes, ref bounds, aspectRatio, 1);
        }

        /// <summary>
        /// Places the sizes in cells of a regular grid whose cells are as large as the largest size.
        /// </summary>
        /// <param name="sizes">The sizes to adopt.</param>
        /// <param name="bounds">The layout size.</param>
        /// <param name="aspectRatio">The aspect ratio (width/height) of the layout.</param>
        public static Size eval_a( eval_a8[] sizes, ref eval_a8 bounds, double aspectRatio) {
            if( ((sizes != null) && (sizes.Length >= 1))) {
                double maxw=0.0;
                double maxh=0.0;
                for( int i=0; i < sizes.Length; i++) {
                    eval_a8 e_0=sizes[i];
                    maxw=Math.Max( maxw, (double)e_0.eval_c());
                    maxh=Math.Max( maxh, (double)e_0.eval_g());
                }
                // The layout is sized for sizes.Length cells of the largest width and height,
                // shaped to the aspect ratio.
                double sum=maxw * maxh * sizes.Length;
                double desWidth=Math.Sqrt( sum / aspectRatio);
                double desHeight=sum / desWidth;
                int pkgms=Math.Max(1,(int)Math.Floor( desHeight / maxw));
                int pkgns=GeometryUtil.CeilingToInt( desHeight / maxw);
                int rowms=GeometryUtil.CeilingToInt((double)(sizes.Length) / pkgms);
                int rowns=GeometryUtil.CeilingToInt((double)(sizes.Length) / pkgns);
                int pkg_m;
                int pkg_n;
                // Takes the candidate whose cell count, columns times rows, is smaller.
                if( pkgms * rowms < pkgns * rowns) {
                    pkg_m=pkgms;
                    pkg_n=rowms;
                } else {
                    pkg_m=pkgns;
                    pkg_n=rowns;
                }
                int row=0;
                int column=0;
                double initW=0.0;
                double initH=0.0;
                // Wide cells fill row by row with pkg_m per row. Tall cells fill column by column
                // with pkg_n per column.
                if( maxw > maxh) {
                    int i;
                    for( i=0; i < sizes.Length; i++) {
                        sizes[i].method_1((float)(column * maxw));
                        sizes[i].method_3((float)(row * maxh));
                        sizes[i].eval_b((double)(float)sizes[i].eval_c());
                        sizes[i].eval_a((double)(float)sizes[i].eval_g());
                        initW=Math.Max(initW,(double)(sizes[i].method_0()+sizes[i].eval_c()));
                        initH=Math.Max(initH,(double)(sizes[i].method_2()+sizes[i].eval_g()));
                        if( ++column >= pkg_m) {
                            row++;
                            column=0;
                        }
                    }
                } else {
                    int i;
                    for( i=0; i < sizes.Length; i++) {
                        sizes[i].method_1((float)(column * maxw));
                        sizes[i].method_3((float)(row * maxh));
                        sizes[i].eval_b((double)(float)sizes[i].eval_c());
                        sizes[i].eval_a((double)(float)sizes[i].eval_g());
                        initW=Math.Max(initW,(double)(sizes[i].method_0()+sizes[i].eval_c()));
                        initH=Math.Max(initH,(double)(sizes[i].method_2()+sizes[i].eval_g()));
                        if( ++row >= pkg_n) {
                            column++;
                            row=0;
                        }
                    }
                }
                // The bounds are written only while they are still empty, per eval_h. Bounds the
                // caller has already set are kept.
                if( !bounds.eval_h()) {
                    bounds.method_1(0);
                    bounds.method_3(0);
                    bounds.eval_b((double)(float)initW);
                    bounds.eval_a((double)(float)initH);
                }
                // Size(pkg_n, pkg_m): Width holds pkg_n, which is the value eval_a returns for the
                // grid case.
                return new Size(pkg_n, pkg_m);
            }
            if( !bounds.eval_h()) {
                bounds.method_1(0);
                bounds.method_3(0);
                bounds.eval_b(0);
                bounds.eval_a(0);
            }
            return new Size(0, 0);
        }

        /// <summary>
        /// Packs the sizes in rows, sorted by descending height. Sizes of nearly
        /// equal width and height are placed in a regular grid instead.
        /// </summary>
        /// <param name="sizes">The vector of sizes to adopt.</param>
        /// <param name="bounds">The size of the resulting layout.</param>
        /// <param name="aspectRatio">The aspect resulting layout should have.</param>
        /// <returns>the number of rows, or the value computed by the grid placement.
        /// 0 if there are no sizes.</returns>
        public static int eval_a( eval_a8[] sizes, ref eval_a8 bounds, double aspectRatio, int minimumCount) {
            if( ((sizes != null) && (sizes.Length >= 1))) {
                int area=0;
                double min=(double)sizes[0].eval_c();
                double max=(double)sizes[0].eval_c();
                int i;
                for( i=1; i < sizes.Length; i++) {
                    double csize=(double)sizes[i].eval_c();
                    min=Math.Min(min,csize);
                    max=Math.Max(max,csize);
                }
                double relation=min/max;
                double rheight=(double)sizes[0].eval_g();
                double rwidth=rheight;
                for( i=1; i < sizes.Length; i++) {
                    double rsize=(double)sizes[i].eval_g();
                    rheight=Math.Min(rheight,rsize);
                    rwidth=Math.Max(rwidth,rsize);
                }
                double rrelation=rheight/rwidth;
                // When all widths and all heights are within 5% of each other, a regular grid is
                // used instead of rows.
                if( rrelation > 0.95 && relation > 0.95) {
                    Size pkgsize=eval_a(sizes,ref bounds,aspectRatio);
                    return (int)(pkgsize.Width);
                }
                eval_al mlist=new eval_al();
                for( i=0; i < sizes.Length; i++) {
                    eval_a8 item=sizes[i];
                    mlist.Add(item);
                    // The area is truncated to int at each step.
                    area=(int)(area+(double)item.eval_c()*(double)item.eval_g());
                }
                // Sorted by descending height, so the first item of each row is its tallest.
                mlist.Sort(new SizeComparer());
                double maxWidth=0.0;
                double restHeight=0.0;
                // The start width is the side of a rectangle with the total area and the given
                // aspect ratio. For example, an area of 40000 with ratio 1 gives 200.
                int colwidth=(int)(aspectRatio*Math.Sqrt(area/aspectRatio));
                int width=colwidth;
                int oldrowwidth=0;
                eval_al rows=new eval_al();
                while( true) {
                    eval_al row=new eval_al();
                    rows.Add(row);
                    int curWidth=0;
                    int rowwidth=0;
                    int rowheight=0;
                    ICursor iter=mlist.GetIterator();
                    while( iter.imethod_0()) {
                        eval_a8 size00=(eval_a8)iter.eval_as();
                        // An item that overflows starts a new row. The check on row.Count means a
                        // row always takes at least one item, even one wider than the limit.
                        if( curWidth+(double)size00.eval_c() > width&&row.Count > 0) {
                            rowwidth=Math.Max(rowwidth,curWidth);
                            row=new eval_al();
                            row.Add(size00);
                            rows.Add(row);
                            curWidth=(int)size00.eval_c();
                        } else {
                            row.Add(size00);
                            curWidth=(int)(curWidth+(double)size00.eval_c());
                        }
                        // Only the first item of each row adds to the height. The sort makes it
                        // the tallest.
                        if( row.Count == 1) {
                            rowheight=(int)(rowheight+(double)((eval_a8)row.GetFirst()).eval_g());
                        }
                        iter.imethod_1();
                    }
                    rowwidth=Math.Max(rowwidth,curWidth);
                    // When the rows come out too tall for the aspect ratio, they are dropped and
                    // the width grows by 10%. oldrowwidth stops the retries once the widest row no
                    // longer changes.
                    if( aspectRatio * rowheight > rowwidth && oldrowwidth != rowwidth) {
                        rows.Clear();
                        width=(int)(width*1.1);
                        oldrowwidth=rowwidth;
                    }
                    if( !rows.IsEmpty()) {
                        break;
                    }
                }
                double currentH=0.0;
                ICursor rowIter=rows.GetIterator();
                while( rowIter.imethod_0()) {
                    double currentW=0.0;
                    eval_al rowlist=(eval_al)rowIter.eval_as();
                    ICursor iter2=rowlist.GetIterator();
                    while( iter2.imethod_0()) {
                        eval_a8 size00=(eval_a8)iter2.eval_as();
                        size00.method_1((float)currentW);
                        size00.method_3((float)currentH);
                        size00.eval_b((double)(float)size00.eval_c());
                        size00.eval_a((double)(float)size00.eval_g());
                        currentW+=(double)size00.eval_c();
                        iter2.imethod_1();
                    }
                    maxWidth=Math.Max(maxWidth,currentW);
                    // A row is as tall as its tallest item.
                    currentH+=GetRowHeight(rowlist);
                    restHeight=Math.Max(restHeight,currentH);
                    rowIter.imethod_1();
                }
                if( !bounds.eval_h()) {
                    bounds.method_1(0);
                    bounds.method_3(0);
                    bounds.eval_b((double)(float)maxWidth);
                    bounds.eval_a((double)(float)restHeight);
                }
                return rows.Count;
            }
            if( !bounds.eval_h()) {
                bounds.method_1(0);
                bounds.method_3(0);
                bounds.eval_b(0);
                bounds.eval_a(0);
            }
            return 0;
        }
        
        /// <summary>
        /// Orders sizes by descending height, then by descending width.
        /// </summary>
        private class SizeComparer:IComparer<object> {
            public virtual int Compare( object first, object second) {
                eval_a8 size1=(eval_a8)first;
                eval_a8 size2=(eval_a8)second;
                // Heights and widths are truncated to int, so sizes that differ by less than 1 can
                // compare as equal.
                int res=((int)size2.eval_g())-((int)size1.eval_g());
                if( res == 0)
                    return ((int)size2.eval_c())-((int)size1.eval_c());
                return res;
            }
        }
        
        private static double GetRowHeight(eval_al row) {
            double res=0.0;
            ICursor iter=row.GetIterator();
            while(iter.imethod_0()) {
                eval_a8 size=(eval_a8)iter.eval_as();
                res=Math.Max((double)size.eval_g(),res);
                iter.imethod_1();
            }
            return res;
        }
    }
}
