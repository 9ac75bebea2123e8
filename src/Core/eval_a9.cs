/*
 * Lays out a tree held by an eval_b0 model: once eval_ao accepts the model, eval_ap sorts each
 * node's children with the comparer. ComputeShape then builds a left and right contour for every
 * subtree bottom-up, PlaceNodes sets one coordinate per node top-down, and LayoutLayers sets the
 * other coordinate per depth layer. Subtree shapes live in the shared shapes map, keyed by node,
 * and each child's Offset there is relative to its parent, so ComputeShape must run before
 * PlaceNodes. Links taken from eval_s.eval_b before the layout are drained afterwards, each one
 * passed to eval_ba.eval_a and parent.eval_k.
 */
using eval_a5 = ZalmeNia.Core.INodeMap;
using eval_al = ZalmeNia.Core.LinkedList;
using eval_q = ZalmeNia.Core.INodeCursor;
using System;
using System.Collections;
using System.Collections.Generic;

namespace ZalmeNia.Core
{		
	public class eval_a9  : eval_cj
	{
		private eval_k tree;
		private eval_b0 model;		
		/// <summary>
		/// Smallest space left between the facing contours of two adjacent sibling subtrees, at
		/// every depth they share.
		/// </summary>
		private double siblingGap = 20;
		/// <summary>
		/// Space between the bands of consecutive depth layers.
		/// </summary>
		private double layerGap = 40;
		private IComparer<object> comparer = new eval_b3();
		/// <summary>
		/// Node-to-SubtreeShape map taken from the model; ComputeShape fills it and PlaceChildren
		/// reads each child's Offset from it.
		/// </summary>
		private eval_a5 shapes;
		
		public override bool eval_ao(eval_b0 parent) 
		{
			return eval_s.eval_d(parent);
		}
		
		public override void eval_ap(eval_b0 parent) 
		{
			if (!this.eval_ao(parent)) 
			{
				throw new ArgumentException();
			}
			eval_o links = eval_s.eval_b(parent);
			this.model = parent;
			this.tree = new eval_k(parent);
			eval_ba.eval_b(parent);
			this.shapes = parent.eval_n();
			// When parent.eval_k() is true the positioning steps are skipped, but the link loop
			// below still runs.
			if (!parent.eval_k()) 
			{
				this.SortChildren();
				eval_c4 root = this.tree.vmethod_0();
				this.ComputeShape(root);
				this.PlaceNodes(this.tree);
				this.LayoutLayers(this.tree);
			}
			while (!links.IsEmpty()) 
			{
				eval_dg link = links.eval_b();
				eval_ba.eval_a(parent.eval_h(link));
				parent.eval_k(link);
			}
		}
		
		private void SortChildren() 
		{
			if (this.comparer != null) 
			{
				eval_q nodes = this.model.vmethod_4();
				while (nodes.imethod_0()) 
				{
					nodes.imethod_5().eval_b(this.comparer);
					nodes.imethod_1();
				}
			}
		}
		
		/// <summary>
		/// Each layer gets a band as tall as its tallest node, and nodes are centred in their band.
		/// With heights 10 and 30 and gap 40, y is 10 then 10+40+30=80, so the centres are 5 and
		/// 65.
		/// </summary>
		private void LayoutLayers(eval_k layoutTree) 
		{
			eval_al[] layers = this.BuildLayers(layoutTree);
			double[] heights = new double[layers.Length];
			for (int i = 0; i < layers.Length; i++) 
			{
				eval_al layer = layers[i];
				double height = 0;
				ICursor items = layer.GetIterator();
				while (items.imethod_0()) 
				{
					eval_c4 node = (eval_c4) items.eval_as();
					height = System.Math.Max(height, this.model.eval_bq(node));
					items.imethod_1();
				}
				heights[i] = height;
			}
			{
				double y = -this.layerGap;
				for (int i = 0; i < layers.Length; i++) 
				{
					y += this.layerGap + heights[i];
					eval_al layer = layers[i];
					ICursor items = layer.GetIterator();
					while (items.imethod_0()) 
					{
						eval_c4 node = (eval_c4) items.eval_as();
						this.model.eval_br(node, this.model.eval_bl(node), y - (heights[i] / 2));
						items.imethod_1();
					}
				}
			}
		}
		
		/// <summary>
		/// vmethod_1 counts levels, so a root with only leaf children gives two lists.
		/// </summary>
		private eval_al[] BuildLayers(eval_k layoutTree) 
		{
			eval_al[] layers = new eval_al[layoutTree.vmethod_1()];
			for (int i = 0; i < layers.Length; i++) 
			{
				layers[i] = new eval_al();
			}
			layoutTree.vmethod_0();
			this.CollectLayers(layoutTree.vmethod_0(), 0, layers);
			return layers;
		}
		
		/// <summary>
		/// Preorder walk, so within a layer the nodes follow the sorted child order of their
		/// ancestors.
		/// </summary>
		private void CollectLayers(eval_c4 node, int depth, eval_al[] layers) 
		{
			layers[depth].AddLast(node);
			eval_q children = node.vmethod_7();
			while (children.imethod_0()) 
			{
				this.CollectLayers(children.imethod_5(), depth + 1, layers);
				children.imethod_1();
			}
		}
		
		private void PlaceNodes(eval_k layoutTree) 
		{
			eval_c4 root = layoutTree.vmethod_0();
			// The root sits at 0 on the first coordinate; its second coordinate is written back
			// unchanged.
			this.model.eval_br(root, 0, this.model.eval_bm(root));
			this.PlaceChildren(root);
		}
		
		private void PlaceChildren(eval_c4 parent) 
		{
			eval_q children = parent.vmethod_7();
			while (children.imethod_0()) 
			{
				eval_c4 child = children.imethod_5();
				SubtreeShape shape = (SubtreeShape) this.shapes.eval_s(child);
				// The child's Offset is relative to its parent's centre, so the parent must
				// already be placed.
				this.model.eval_br(child, this.model.eval_bl(parent) + shape.Offset, this.model.eval_bm(child));
				this.PlaceChildren(child);
				children.imethod_1();
			}
		}
		
		/// <summary>
		/// Each contour lists one segment per depth, top first; a segment's Shift is its centre
		/// relative to the segment above it. Leaves get a single segment with half of eval_bp and
		/// shift 0.
		/// </summary>
		private void ComputeShape(eval_c4 node) 
		{
			if (this.tree.vmethod_2(node)) 
			{
				this.shapes.eval_a2(node, new SubtreeShape(this, node));
				return;
			}
			eval_q children = node.vmethod_7();
			eval_c4 child = children.imethod_5();
			children.imethod_1();
			this.ComputeShape(child);
			SubtreeShape childShape = (SubtreeShape) this.shapes.eval_s(child);
			// The parent reuses the first child's contour lists rather than copying them, so every
			// later AddFirst or AddLast also changes those lists.
			SubtreeShape shape = new SubtreeShape(this, childShape.LeftContour, childShape.RightContour, 0);
			// With exactly one child, the child keeps Offset 0 and sits straight under its parent.
			if (!children.imethod_0()) 
			{
				shape.LeftContour.AddFirst(new ContourSegment(this, this.model.eval_bp(node) / 2, 0));
				shape.RightContour.AddFirst(new ContourSegment(this, this.model.eval_bp(node) / 2, 0));
				this.shapes.eval_a2(node, shape);
				return;
			}
			while (children.imethod_0()) 
			{
				child = children.imethod_5();
				children.imethod_1();
				this.ComputeShape(child);
				childShape = (SubtreeShape) this.shapes.eval_s(child);
				ICursor rightSide = shape.RightContour.GetIterator();
				ICursor leftSide = childShape.LeftContour.GetIterator();
				// int.MaxValue as the start value, so the first compared depth always lowers it;
				// both contours hold at least one segment.
				double minDistance = 2147483647;
				double leftShift = 0;
				double rightShift = 0;
				while (rightSide.imethod_0() && leftSide.imethod_0()) 
				{
					ContourSegment right = (ContourSegment) rightSide.eval_as();
					rightSide.imethod_1();
					ContourSegment left = (ContourSegment) leftSide.eval_as();
					leftSide.imethod_1();
					rightShift += right.Shift;
					leftShift += left.Shift;
					// Gap at this depth between the right edge placed so far and the new child's
					// left edge, with both shifts summed from the top.
					minDistance = System.Math.Min(minDistance, leftShift - rightShift - right.HalfWidth - left.HalfWidth);
				}
				// Moves the child so its closest gap equals siblingGap. Two leaves of half-width
				// 10 give a distance of -20, so Offset is 20-(-20)=40 from the first child.
				childShape.Offset = this.siblingGap - minDistance;
				leftShift += childShape.Offset;
				ContourSegment first = (ContourSegment) childShape.RightContour.GetFirst();
				// Storing the offset in the child's top right segment lets the next sibling's
				// comparison read it as rightShift.
				first.Shift = childShape.Offset;
				// The placed subtrees are deeper than this child, so their leftover right segments
				// are appended to the child's right contour. The first appended shift is corrected
				// by the difference in summed shifts, and later ones stay relative.
				if (rightSide.imethod_0() && !leftSide.imethod_0()) 
				{
					double shift = rightShift - this.SumShifts(childShape.RightContour);
					while (rightSide.imethod_0()) 
					{
						ContourSegment segment = (ContourSegment) rightSide.eval_as();
						rightSide.imethod_1();
						childShape.RightContour.AddLast(new ContourSegment(this, segment.HalfWidth, segment.Shift + shift));
						shift = 0;
					}
				}
				else if (!rightSide.imethod_0() && leftSide.imethod_0()) 
				{
					double shift = this.SumShifts(shape.LeftContour);
					shift = leftShift - shift;
					while (leftSide.imethod_0()) 
					{
						ContourSegment segment = (ContourSegment) leftSide.eval_as();
						leftSide.imethod_1();
						shape.LeftContour.AddLast(new ContourSegment(this, segment.HalfWidth, segment.Shift + shift));
						shift = 0;
					}
				}
				shape.RightContour = childShape.RightContour;
			}
			this.shapes.eval_a2(node, shape);
			// Offsets so far are measured from the first child; shifting every child by half the
			// last child's Offset centres the parent between the first and last child. In the
			// example above, the children move to -20 and +20.
			double centerShift = -childShape.Offset / 2;
			eval_q allChildren = node.vmethod_7();
			while (allChildren.imethod_0()) 
			{
				eval_c4 current = allChildren.imethod_5();
				allChildren.imethod_1();
				SubtreeShape currentShape = (SubtreeShape) this.shapes.eval_s(current);
				currentShape.Offset += centerShift;
				ContourSegment segment = (ContourSegment) currentShape.RightContour.GetFirst();
				segment.Shift += centerShift;
				segment = (ContourSegment) currentShape.LeftContour.GetFirst();
				segment.Shift += centerShift;
			}
			shape.LeftContour.AddFirst(new ContourSegment(this, this.model.eval_bp(node) / 2, 0));
			shape.RightContour.AddFirst(new ContourSegment(this, this.model.eval_bp(node) / 2, 0));
		}
		
		/// <summary>
		/// Sum of all shifts: the position of the contour's deepest level relative to its top
		/// segment's reference.
		/// </summary>
		private double SumShifts(eval_al contour) 
		{
			double sum = 0;
			ICursor items = contour.GetIterator();
			while (items.imethod_0()) 
			{
				ContourSegment segment = (ContourSegment) items.eval_as();
				sum += segment.Shift;
				items.imethod_1();
			}
			return sum;
		}
		
		/// <summary>
		/// Contours and Offset of one subtree; after the parent's centring, Offset is the subtree
		/// root's position relative to its parent.
		/// </summary>
		internal class SubtreeShape 
		{
			
			private eval_a9 owner;
			
			private void SetOwner(eval_a9 layouter) 
			{
				this.owner = layouter;
			}
			
			public eval_a9 GetOwner() 
			{
				return this.owner;
			}
			
			internal double Offset;
			
			internal eval_al RightContour;
			
			internal eval_al LeftContour;
			
			internal SubtreeShape(eval_a9 layouter) : this(layouter, new eval_al(), new eval_al(), 0)
			{
			}
			
			/// <summary>
			/// Leaf shape: one segment per side with half of eval_bp and no shift; it reads the
			/// owner's model, so that must already be set.
			/// </summary>
			internal SubtreeShape(eval_a9 layouter, eval_c4 node) : this(layouter)
			{
				ContourSegment segment = new ContourSegment(layouter, this.GetOwner().model.eval_bp(node) / 2, 0);
				this.LeftContour.AddFirst(segment);
				segment = new ContourSegment(layouter, this.GetOwner().model.eval_bp(node) / 2, 0);
				this.RightContour.AddFirst(segment);
			}
			
			internal SubtreeShape(eval_a9 layouter, eval_al leftContour, eval_al rightContour, double offset) 
			{
				this.SetOwner(layouter);
				this.LeftContour = leftContour;
				this.RightContour = rightContour;
				this.Offset = offset;
			}
		}
		
		/// <summary>
		/// One depth of a contour: HalfWidth is the half-extent there, and Shift is the centre
		/// relative to the depth above.
		/// </summary>
		internal class ContourSegment 
		{
			
			private eval_a9 owner;
			
			private void SetOwner(eval_a9 layouter) 
			{
				this.owner = layouter;
			}
			
			public eval_a9 GetOwner() 
			{
				return this.owner;
			}
			
			internal double HalfWidth;
			
			internal double Shift;
			
			internal ContourSegment(eval_a9 layouter, double halfWidth, double shift) 
			{
				this.SetOwner(layouter);
				this.HalfWidth = halfWidth;
				this.Shift = shift;
			}
		}
	}
}
