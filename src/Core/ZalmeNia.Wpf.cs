/*
 * Computes horizontal coordinates for nodes that are already split into ordered layers, and
 * supplies a simple graph whose nodes and edges carry their own box and edge data. eval_dh runs
 * one alignment-and-compaction pass four times. Between passes it mirrors the layers left to right
 * and top to bottom, then merges the four results into one x per node. All of its per-node state
 * lives in arrays indexed by vmethod_5() and is freed at the end. eval_cm, eval_bx, eval_cb and
 * eval_cp give the layout node sizes, positions and edge data through casts to those concrete
 * types.
 */
using ae = ZalmeNia.Core.eval_as;
using eval_a5 = ZalmeNia.Core.INodeMap;
using eval_am = ZalmeNia.Core.IEdgeMap;
using eval_ax = ZalmeNia.Core.Vector2d;
using eval_az = ZalmeNia.Core.INodeLayout;
using eval_b9 = ZalmeNia.Core.IEdgeCursor;
using eval_bu = ZalmeNia.Core.IEdgeLayout;
using eval_cf = ZalmeNia.Core.IValueReader;
using eval_l = ZalmeNia.Core.YValuesLinkedList;
using eval_q = ZalmeNia.Core.INodeCursor;
namespace ZalmeNia.Core{public class eval_dh:eval_cw
{
#region 字段
/// <summary>
/// Indexed by each node's vmethod_5() value, which must lie below the graph's node count.
/// layerPositions holds the 0-based slot within the node's layer. predecessors and successors hold
/// the in-layer neighbours, with null at either end.
/// </summary>
int[]layerPositions;eval_c4[]predecessors;eval_c4[]successors;
/// <summary>
/// markedEdges is indexed by edge index, and true keeps an edge out of alignment. aligns links each
/// block as a cycle: every member points to the next one below it and the last points back to the
/// root. coordinates keeps one x array per pass.
/// </summary>
bool[]markedEdges;eval_c4[]roots;eval_c4[]aligns;double[][]coordinates;
/// <summary>
/// shifts and sinks are kept per class, read through the class's sink node. double.MaxValue in
/// shifts means no shift yet. The offsets hold the X of each edge's attachment points, so blocks
/// can bend to line up ports.
/// </summary>
double[]shifts;eval_c4[]sinks;bool[]visited;double[]targetOffsets;double[]sourceOffsets;
/// <summary>
/// Spacing providers for the two sides of a node. They are swapped on every horizontal mirror so
/// they stay tied to the same visual side.
/// </summary>
eval_cf leadingSpacing;eval_cf trailingSpacing;
#endregion
#region 分层布局核心算法
protected internal override void eval_b0(eval_l[]layers,eval_cf provider)
{eval_b0 graph=eval_b0_0;this.leadingSpacing=((al)graph).eval_b(eval_dk.eval_a);
trailingSpacing=((al)graph).eval_b(eval_dk.eval_b);
((eval_cw)this).eval_a(graph,layers);vmethod_3(graph,layers);eval_a(layers,eval_b7.eval_a(markedEdges),eval_e,layerPositions);
// Pass 0 runs on the layers as given. Each pass resets the blocks, aligns to medians and compacts
// into its own coordinates array.
eval_a((al)graph,coordinates[0]);eval_a(layers);eval_a(graph,coordinates[0],layers);
// Pass 1 runs horizontally mirrored, and the mirror is undone right after it.
vmethod_1(layers);eval_a((al)graph,coordinates[1]);eval_a(layers);eval_a(graph,coordinates[1],layers);
// Negating pass 1 brings it back into the unmirrored direction. vmethod_2 then turns the graph
// upside down for passes 2 and 3.
vmethod_1(layers);vmethod_0(coordinates[1]);vmethod_2(layers);eval_a((al)graph,coordinates[2]);
eval_a(layers);eval_a(graph,coordinates[2],layers);vmethod_1(layers);eval_a((al)graph,coordinates[3]);eval_a(layers);
// Pass 3 is mirrored both ways and is negated like pass 1. The second vmethod_2 restores the
// vertical order, then the four results are merged and the work arrays released.
eval_a(graph,coordinates[3],layers);vmethod_1(layers);vmethod_0(coordinates[3]);vmethod_2(layers);eval_a(graph);eval_a();}
/// <summary>
/// Flips the sign of an x array computed while mirrored, e.g. 40 becomes -40, so all four passes
/// share one direction before they are merged.
/// </summary>
internal virtual void vmethod_0(double[]values){for(int i=0;i<values.Length;i++){values[i]=-values[i];}}
/// <summary>
/// Mirrors left to right. It reverses each layer and rebuilds positions and neighbour links from
/// the new order, so position 0 is now the old last node.
/// </summary>
internal virtual void vmethod_1(eval_l[]layers)
{for(int i=0;i<layers.Length;i++){YValuesLinkedList layer=layers[i];layer.Reverse();}
for(int i=0;i<layers.Length;i++){int position=0;eval_c4 previous=null;
INodeCursor cursor=layers[i].GetValuesIterator();while(cursor.imethod_0()){eval_c4 node=cursor.imethod_5();int index=node.vmethod_5();layerPositions[index]=position++;
predecessors[index]=previous;successors[index]=null;if(previous!=null){successors[previous.vmethod_5()]=node;}previous=node;cursor.imethod_1();}}
eval_cf swap=this.leadingSpacing;this.leadingSpacing=trailingSpacing;trailingSpacing=swap;
// Negates the X of both attachment points of every edge, so port offsets keep their meaning in the
// mirrored frame.
eval_b9 edges=eval_b0_0.vmethod_5();while(edges.imethod_0()){eval_dg edge=edges.imethod_4();eval_ax source=eval_b0_0.eval_f(edge);
eval_b0_0.eval_b(edge,new Vector2d(-source.GetX(),source.GetY()));Vector2d target=eval_b0_0.eval_c(edge);
eval_b0_0.eval_c(edge,new Vector2d(-target.GetX(),target.GetY()));edges.imethod_1();}
// The positions have changed, so the graph gets new comparers ordering edges by the layer position
// of the eval_d and eval_a endpoints. The median walk in alignment relies on this order.
eval_ah.eval_a bySource=new eval_ah.eval_a(layerPositions,true);eval_ah.eval_a byTarget=new eval_ah.eval_a(layerPositions,false);
((al)eval_b0_0).eval_a((System.Collections.Generic.IComparer<object>)bySource,(System.Collections.Generic.IComparer<object>)byTarget);}
/// <summary>
/// Turns the graph upside down. Every edge is passed to eval_k and has its two attachment points
/// swapped, and the layer array is reversed.
/// </summary>
internal virtual void vmethod_2(eval_l[]layers)
{eval_b9 edges=eval_b0_0.vmethod_5();
while(edges.imethod_0()){eval_dg edge=edges.imethod_4();eval_b0_0.eval_k(edge);
eval_ax source=eval_b0_0.eval_f(edge),target=eval_b0_0.eval_c(edge);
eval_b0_0.eval_c(edge,source);eval_b0_0.eval_b(edge,target);edges.imethod_1();}
// Popping the last element into slot 0, 1, 2 and so on reverses the array: layers A, B, C become
// C, B, A. Order within each layer is unchanged, so layerPositions stays valid.
LinkedList reversed=new LinkedList((object[])layers);
for(int i=0;i<layers.Length;i++)
{layers[i]=(YValuesLinkedList)reversed.RemoveLast();}
eval_ah.eval_a bySource=new eval_ah.eval_a(layerPositions,true),byTarget=new eval_ah.eval_a(layerPositions,false);
((al)eval_b0_0).eval_a((System.Collections.Generic.IComparer<object>)bySource,(System.Collections.Generic.IComparer<object>)byTarget);}
/// <summary>
/// Allocates every work array for this graph size, then fills positions and in-layer links from the
/// initial layer order.
/// </summary>
protected internal virtual void vmethod_3(al graph,eval_l[]layers)
{int nodeCount=graph.eval_i(),edgeCount=graph.eval_f();layerPositions=new int[nodeCount];predecessors=new eval_c4[nodeCount];successors=new eval_c4[nodeCount];roots=new eval_c4[nodeCount];
aligns=new eval_c4[nodeCount];sinks=new eval_c4[nodeCount];coordinates=new double[4][];for(int k=0;k<4;k++){coordinates[k]=new double[nodeCount];}
shifts=new double[nodeCount];targetOffsets=new double[nodeCount];sourceOffsets=new double[nodeCount];visited=new bool[nodeCount];markedEdges=new bool[edgeCount];
for(int i=0;i<layers.Length;i++)
{int position=0;eval_c4 previous=null;
INodeCursor cursor=layers[i].GetValuesIterator();while(cursor.imethod_0()){eval_c4 node=cursor.imethod_5();int index=node.vmethod_5();
layerPositions[index]=position++;predecessors[index]=previous;successors[index]=null;if(previous!=null){successors[previous.vmethod_5()]=node;}
previous=node;cursor.imethod_1();}}
eval_ah.eval_a bySource=new eval_ah.eval_a(layerPositions,true);eval_ah.eval_a byTarget=new eval_ah.eval_a(layerPositions,false);
graph.eval_a((System.Collections.Generic.IComparer<object>)bySource,(System.Collections.Generic.IComparer<object>)byTarget);}
/// <summary>
/// Turns every node into a block of its own, in which it is its own root, align and sink. MaxValue
/// in x marks a block that is not yet placed, which eval_b tests for.
/// </summary>
protected internal virtual void eval_a(al graph,double[]x)
{eval_q nodes=graph.vmethod_4();
while(nodes.imethod_0()){eval_c4 node=nodes.imethod_5();
int index=node.vmethod_5();roots[index]=node;aligns[index]=node;x[index]=double.MaxValue;sinks[index]=node;
shifts[index]=double.MaxValue;visited[index]=false;sourceOffsets[index]=targetOffsets[index]=0d;nodes.imethod_1();}}
/// <summary>
/// Marks edges that cross an inner segment, meaning an edge between two nodes that are both found
/// in the dummies map. Only layers with indices 2 through Count-2 are scanned.
/// </summary>
public static void eval_a(eval_l[]layers,eval_am marked,eval_a5 dummies,int[]positions)
{for(int count=layers.Length,i=2;i<count-1;i++)
{int previousBound=-1;int first=0;int current=0;
INodeCursor pending=layers[i].GetValuesIterator();INodeCursor cursor=layers[i].GetValuesIterator();while(cursor.imethod_0()){eval_c4 node=cursor.imethod_5();
// A node counts as inner only when it has exactly one edge from eval_b and both it and that
// neighbour are in the dummies map.
bool inner=false;eval_c4 upper=null;if(node.eval_a()==1){upper=node.eval_b().eval_d();if(dummies.eval_s(upper)!=null&&dummies.eval_s(node)!=null)
{inner=true;}}if(current==layers[i].Count-1||inner){int bound=inner?positions[upper.vmethod_5()]:layers[i-1].Count;
for(;first<=current;first++){eval_c4 scanned=pending.imethod_5();eval_b9 edges=scanned.eval_c();while(edges.imethod_0()){eval_dg edge=edges.imethod_4();
// For instance, with bounds -1 and 3, an edge from this run reaching upper position 5 is marked,
// because it would cross the inner segment at 3.
int position=positions[edge.eval_d().vmethod_5()];if(position<previousBound||position>bound){marked.eval_an(edges.imethod_4(),true);}edges.imethod_1();}pending.imethod_1();}
previousBound=bound;}current++;cursor.imethod_1();}}}
public virtual void eval_a(eval_l[]layers)
{for(int i=1;i<layers.Length;i++){int lastPosition=-1;
for(DLinkNode cell=layers[i].GetFirstNode();cell!=null;cell=cell.GetNext()){
// The degree picks the one or two median edges. Degree 3 gives 2 and 2, the single middle edge.
// Degree 4 gives 2 and 3, both middle edges, tried in that order.
eval_c4 node=(eval_c4)cell.GetElement();int index=node.vmethod_5();int degree=node.eval_a();if(degree!=0){int lowerMedian=(int)System.Math.Floor((degree+1d)/2d);
int upperMedian=GeometryUtil.CeilingToInt((degree+1d)/2d);int m=1;eval_dg edge=node.eval_b();while(m<lowerMedian){m++;edge=edge.vmethod_6();}
bool aligned=false;for(;m<=upperMedian;m++){if(aligned){break;}eval_bu edgeData=eval_b0_0.eval_h(edge);
eval_c4 neighbor=edge.eval_d();int neighborIndex=neighbor.vmethod_5();
// A node joins at most one block. The edge must be unmarked, and the neighbour must lie right of
// the last neighbour used in this layer, so block links never cross.
if((object)aligns[index]==(object)node&&!markedEdges[edge.vmethod_5()]&&lastPosition<layerPositions[neighborIndex])
{lastPosition=layerPositions[neighborIndex];aligns[neighborIndex]=node;roots[index]=roots[neighborIndex];aligns[index]=roots[index];aligned=true;
// Stores the X of the edge's two attachment points, which block placement uses to offset members
// within the block.
sourceOffsets[neighborIndex]=edgeData.eval_i().GetX();targetOffsets[index]=edgeData.eval_k().GetX();}edge=edge.vmethod_6();}}}}}
/// <summary>
/// Places every block relative to its root and collects class shifts starting from each layer's
/// first node. It then adds each node's class shift unless that shift is still unset.
/// </summary>
protected internal virtual void eval_a(eval_b0 graph,double[]x,eval_l[]layers)
{eval_q nodes=graph.vmethod_4();
while(nodes.imethod_0()){eval_c4 node=nodes.imethod_5();int index=node.vmethod_5();if((object)roots[index]==(object)node)
{this.eval_b(graph,node,x);}nodes.imethod_1();}
for(int i=0;i<layers.Length;i++){INodeCursor cursor=layers[i].GetValuesIterator();
// A fresh iterator is used here only to read the layer's first node.
if(cursor.imethod_0()){eval_c4 first=layers[i].GetValuesIterator().imethod_5();int firstIndex=first.vmethod_5();
if((object)sinks[roots[firstIndex].vmethod_5()]==(object)first){this.eval_a(graph,first,x);}}}
eval_q all=graph.vmethod_4();while(all.imethod_0()){eval_c4 node=all.imethod_5();int index=node.vmethod_5();
double shift=shifts[sinks[roots[index].vmethod_5()].vmethod_5()];if(shift<double.MaxValue){x[index]+=shift;}
all.imethod_1();}}
/// <summary>
/// Places a block once, recursively placing the block to its left first. The block's x is the
/// largest value that keeps every member clear of its left neighbour, when both are in the same
/// class.
/// </summary>
protected internal virtual void eval_b(eval_b0 graph,eval_c4 root,double[]x)
{int rootIndex=root.vmethod_5();if(x[rootIndex]==double.MaxValue){x[rootIndex]=0d;eval_c4 current=root;
double offset=0d;
// offset is the x of the current member relative to the root, built from port offsets: minus the
// member's target offset, plus the source offset above it.
do{int index=current.vmethod_5();if(index!=rootIndex){offset-=targetOffsets[index];}
if(layerPositions[index]>0){eval_c4 previous=predecessors[index];
eval_c4 previousRoot=roots[predecessors[index].vmethod_5()];int previousRootIndex=previousRoot.vmethod_5();this.eval_b(graph,previousRoot,x);
// A block that still sinks into itself joins the class of its left neighbour's block.
if((object)sinks[rootIndex]==(object)root){sinks[rootIndex]=sinks[previousRootIndex];}
if((object)sinks[rootIndex]==(object)sinks[previousRootIndex])
{x[rootIndex]=System.Math.Max(x[rootIndex],x[previous.vmethod_5()]
+this.eval_a(graph,previous,current)-offset);}}
offset+=sourceOffsets[index];current=aligns[index];}while((object)current!=(object)root);
offset=0d;current=root;
do{int index=current.vmethod_5();if(index!=rootIndex){offset-=targetOffsets[index];}
// Second walk: writes each member's x as the root's x plus its offset.
x[index]=x[rootIndex]+offset;offset+=sourceOffsets[index];current=aligns[index];}while((object)current!=(object)root);}}
/// <summary>
/// Walks a block's right neighbours. Within the same class it recurses. Across classes it records
/// in shifts the smallest gap to the class on the right.
/// </summary>
protected internal virtual void eval_a(eval_b0 graph,eval_c4 root,double[]x)
{int rootIndex=root.vmethod_5();if(visited[rootIndex]){return;}visited[rootIndex]=true;
eval_c4 current=root;
do{int index=current.vmethod_5();eval_c4 next=successors[index];
if(next!=null){int nextIndex=next.vmethod_5();eval_c4 nextSink=sinks[roots[nextIndex].vmethod_5()];
if((object)nextSink!=(object)sinks[rootIndex])
{double shift=x[nextIndex]-x[index]-this.eval_a(graph,current,next);if(shifts[nextSink.vmethod_5()]!=double.MaxValue)
{shift+=shifts[nextSink.vmethod_5()];}
shifts[sinks[rootIndex].vmethod_5()]=System.Math.Min(shifts[sinks[rootIndex].vmethod_5()],shift);}
else{this.eval_a(graph,roots[nextIndex],x);}}
current=aligns[index];}while((object)current!=(object)root);}
/// <summary>
/// Centres each pass on its mean x. Each node then gets the average of its two middle results,
/// which keeps Y and drops both extremes.
/// </summary>
protected internal virtual void eval_a(eval_b0 graph)
{double[]offsets=new double[4],means=new double[4];eval_q nodes=graph.vmethod_4();
while(nodes.imethod_0()){eval_c4 node=nodes.imethod_5();int index=node.vmethod_5();means[0]+=coordinates[0][index];
means[1]+=coordinates[1][index];means[2]+=coordinates[2][index];means[3]+=coordinates[3][index];nodes.imethod_1();}
means[0]/=graph.vmethod_2();means[1]/=graph.vmethod_2();means[2]/=graph.vmethod_2();
means[3]/=graph.vmethod_2();eval_q cursor=graph.vmethod_4();while(cursor.imethod_0()){eval_c4 node=cursor.imethod_5();
int index=node.vmethod_5();eval_ax location=graph.eval_d(node);offsets[0]=coordinates[0][index]-means[0];
offsets[1]=coordinates[1][index]-means[1];offsets[2]=coordinates[2][index]-means[2];offsets[3]=coordinates[3][index]-means[3];
System.Array.Sort<double>(offsets);
// For example, offsets -4, 2, 6 and 10 give (2+6)/2 = 4.
double center=(offsets[1]+offsets[2])/2d;graph.eval_a(node,new Vector2d(center,location.GetY()));cursor.imethod_1();}}
/// <summary>
/// Minimum centre distance between two adjacent nodes in one layer. It is a base spacing plus half
/// of each width plus the side spacing values.
/// </summary>
protected internal virtual double eval_a(eval_b0 graph,eval_c4 left,eval_c4 right)
{double leftWidth=graph.eval_bp(left);double rightWidth=graph.eval_bp(right);double distance;
// lg is used only when both widths exceed 1. For example, with lg 20 and two 30-wide nodes, the
// distance is 20 + 30 = 50.
if(leftWidth>1d&&rightWidth>1d){distance=lg+(leftWidth+rightWidth)/2d;}else{distance=this.eval_c+(leftWidth+rightWidth)/2d;}
// The node with the higher position gets the leading value and the lower one gets the trailing
// value.
if(layerPositions[left.vmethod_5()]<layerPositions[right.vmethod_5()]){if(this.leadingSpacing!=null){distance+=this.leadingSpacing.eval_u(right);}
if(trailingSpacing!=null){distance+=trailingSpacing.eval_u(left);}}
else{if(this.leadingSpacing!=null){distance+=this.leadingSpacing.eval_u(left);}
if(trailingSpacing!=null){distance+=trailingSpacing.eval_u(right);}}return distance;}
/// <summary>
/// Drops all work arrays once the coordinates have been written into the graph.
/// </summary>
protected internal virtual void eval_a()
{layerPositions=null;predecessors=null;successors=null;markedEdges=null;roots=null;aligns=null;coordinates=null;shifts=null;sinks=null;visited=null;
sourceOffsets=null;targetOffsets=null;}
#endregion
}
}
namespace ZalmeNia.Core{public struct eval_dk{static eval_dk(){eval_a=new object();eval_b=new object();}
public static readonly object eval_a,eval_b;}
}
namespace ZalmeNia.Core{using System.Collections.Generic;public class eval_ah{
/// <summary>
/// Orders edges by the layer position of one endpoint: the eval_d endpoint when bool_0 is set,
/// otherwise the eval_a endpoint. The subtraction cannot overflow because positions are small
/// non-negative slots.
/// </summary>
internal class eval_a:IComparer<object>
{internal bool bool_0;internal int[]int_0;
public virtual int Compare(object first,object second){if(bool_0){int firstSource=int_0[((eval_dg)first).eval_d().vmethod_5()];int secondSource=int_0[((eval_dg)second).eval_d().vmethod_5()];return firstSource-secondSource;}int firstTarget=int_0[((eval_dg)first).eval_a().vmethod_5()];int secondTarget=int_0[((eval_dg)second).eval_a().vmethod_5()];return firstTarget-secondTarget;}
internal eval_a(int[]positions,bool bySource){int_0=positions;bool_0=bySource;}}}
}
namespace ZalmeNia.Core{internal class eval_cb:eval_dg
{internal ae eval_b_0;
protected internal eval_cb(eval_cm graph,eval_c4 source,eval_dg sourceReference,eval_c4 target,eval_dg targetReference,int sourceMode,int targetMode,ae edgeData):base(graph,source,sourceReference,target,targetReference,sourceMode,targetMode)
{if(edgeData!=null){eval_b_0=edgeData;}}
protected internal override void eval_bf(){base.eval_bf();}}}
namespace ZalmeNia.Core{public class eval_cm:eval_b0
{
/// <summary>
/// Templates used when nodes and edges are created without explicit data.
/// </summary>
private eval_cp nodeTemplate;private ae edgeTemplate;
[System.Runtime.CompilerServices.SpecialName]
public override eval_a8 eval_bb()
{eval_a8 bounds=new eval_a8(0d,0d,0d,0d);eval_q nodes=vmethod_4();while(nodes.imethod_0()){vmethod_12(nodes.imethod_5()).eval_a(ref bounds);nodes.imethod_1();}
// The casts truncate toward zero, e.g. -3.7 becomes -3 and 12.9 becomes 12.
return new eval_a8((double)(int)bounds.method_0(),(double)(int)bounds.method_2(),(double)(int)bounds.eval_c(),(double)(int)bounds.eval_g());}
public eval_cm():this(new eval_cp(),new ae()){}
eval_cm(eval_cp nodeData,ae edgeData)
{nodeTemplate=nodeData;edgeTemplate=edgeData;}
public override eval_dg eval_bi(eval_c4 source,eval_c4 target){return this.eval_a(source,target,edgeTemplate.eval_g());}
public virtual eval_dg eval_a(eval_c4 source,eval_c4 target,ae edgeData){return this.eval_a(source,(eval_dg)null,target,(eval_dg)null,0,0,edgeData);}
public override eval_dg eval_bj(eval_c4 source,eval_dg sourceReference,eval_c4 target,eval_dg targetReference,int sourceMode,int targetMode)
{return this.eval_a(source,sourceReference,target,targetReference,sourceMode,targetMode,edgeTemplate.eval_g());}
public virtual eval_dg eval_a(eval_c4 source,eval_dg sourceReference,eval_c4 target,eval_dg targetReference,int sourceMode,int targetMode,ae edgeData)
{eval_cb edge=new eval_cb(this,source,sourceReference,target,targetReference,sourceMode,targetMode,edgeData);return edge;}
/// <summary>
/// nodeTemplate.eval_c() yields a new default eval_cp, a 30 by 30 box centred at the origin, rather
/// than a copy of the template.
/// </summary>
public override eval_c4 eval_bk(){return this.eval_a(nodeTemplate.eval_c());}
public virtual eval_c4 eval_a(eval_cp nodeData){return new eval_bx(this,nodeData);}
/// <summary>
/// Every node and edge passed in must have been created by this graph, because other types fail the
/// cast.
/// </summary>
public virtual eval_cp vmethod_12(eval_c4 node){return((eval_bx)(object)node).eval_cp_0;}
public virtual ae vmethod_13(eval_dg edge){return((eval_cb)(object)edge).eval_b_0;}
public override eval_az eval_g(eval_c4 node){return vmethod_12(node);}
public override eval_bu eval_h(eval_dg edge){return vmethod_13(edge);}
public override double eval_bl(eval_c4 node){return vmethod_12(node).eval_a();}
public override double eval_bm(eval_c4 node){return vmethod_12(node).eval_b();}
public override double vmethod_10(eval_c4 node){return vmethod_12(node).imethod_0();}
public override double vmethod_11(eval_c4 node){return vmethod_12(node).imethod_1();}
public override double eval_bp(eval_c4 node){return vmethod_12(node).eval_ab();}
public override double eval_bq(eval_c4 node){return vmethod_12(node).eval_aa();}
public override void eval_br(eval_c4 node,double x,double y){vmethod_12(node).eval_a(x,y);}
public override void eval_bs(eval_c4 node,double width,double height){vmethod_12(node).eval_af(width,height);}
public override void eval_bt(eval_c4 node,double x,double y){vmethod_12(node).eval_ae(x,y);}}
}
namespace ZalmeNia.Core{public class eval_cp:eval_az
{private bool flag;
protected internal double double_0,double_1,double_2,eval_e;//double_0,double_1左上角,x,y;double_2,eval_e宽高
[System.Runtime.CompilerServices.SpecialName]
public virtual double eval_a(){return double_0+double_2/2d;}
[System.Runtime.CompilerServices.SpecialName]
public virtual double eval_b(){return double_1+this.eval_e/2d;}
[System.Runtime.CompilerServices.SpecialName]
public virtual double imethod_0(){return double_0;}[System.Runtime.CompilerServices.SpecialName]
public virtual double imethod_1(){return double_1;}[System.Runtime.CompilerServices.SpecialName]
public virtual double eval_ab(){return double_2;}[System.Runtime.CompilerServices.SpecialName]
public virtual double eval_aa(){return this.eval_e;}
public eval_cp():this(0d,0d){}
public eval_cp(double centerX,double centerY)
{flag=false;double_2=30d;this.eval_e=30d;double_0=centerX-double_2/2d;double_1=centerY-this.eval_e/2d;}
public eval_cp(eval_cp other)
{flag=other.flag;double_2=other.double_2;this.eval_e=other.eval_e;double_0=other.double_0;double_1=other.double_1;}
public virtual eval_cp eval_c(){return this.eval_a(this);}
/// <summary>
/// Ignores its argument and returns a default box.
/// </summary>
public virtual eval_cp eval_a(eval_cp template){return new eval_cp();}
public virtual void eval_a(double centerX,double centerY)
{double_0=centerX-double_2/2d;double_1=centerY-this.eval_e/2d;}
public virtual void eval_ae(double x,double y)
{double_0=x;double_1=y;}
/// <summary>
/// Resizes around the fixed centre. Growing width 30 to 50 gives dx = -10, so the left edge moves
/// 10 to the left.
/// </summary>
public virtual void eval_af(double width,double height)
{double dx=(double_2-width)/2d;double dy=(this.eval_e-height)/2d;double_0+=dx;double_1+=dy;
double_2=width;this.eval_e=height;}
/// <summary>
/// Grows bounds to include this box. A bounds width of zero or less counts as empty and is replaced
/// by this box outright.
/// </summary>
public virtual void eval_a(ref eval_a8 bounds)//包围区域
{double left,right,top,bottom;if((double)bounds.eval_c()<=0d){left=this.double_0;right=this.double_0+this.double_2;
top=this.double_1;bottom=this.double_1+this.eval_e;}
else{left=System.Math.Min(this.double_0,(double)bounds.method_0());right=System.Math.Max(this.double_0+this.double_2,(double)bounds.method_0()+(double)bounds.eval_c());
top=System.Math.Min(this.double_1,(double)bounds.method_2());bottom=System.Math.Max(this.double_1+this.eval_e,(double)bounds.method_2()+(double)bounds.eval_g());}
bounds.method_1(left);bounds.method_3(top);bounds.eval_b(right-left);bounds.eval_a(bottom-top);}}
}
namespace ZalmeNia.Core{internal class eval_bx:eval_c4
{internal eval_cp eval_cp_0;
protected internal eval_bx(eval_cm graph,eval_cp nodeData):base(graph)
{if(nodeData!=null)
{eval_cp_0=nodeData;}}}
}
