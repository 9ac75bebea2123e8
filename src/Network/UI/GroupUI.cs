namespace ZalmeNia.Network.UI;

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using ZalmeNia.Core;

///
/// <summary>
/// The UI of <seealso cref="Group"/>.
/// </summary>
public class GroupUI : NodeUI
{
	private Rect? shapeRect = null;

	
	public GroupUI(Network network, Group group) : base(network, group)
	{
	}

	// Gets the group element.
	public Group Group
	{
		get
		{
			return element as Group;
		}
	}

	// The group is editable only while it is collapsed.
	protected override bool IsEditable()
	{
		return !Group.IsExpanded;
	}

	// Gets the bounds of its children collection.
	protected IList<Rect> GetChildrenBounds()
	{
		IList<Rect> rects = new List<Rect>();
		foreach (IElement child in element.Children)
		{
			if (child is Node)
			{
				ElementUI elementUI = network.GetElementUI(child);
				if (elementUI != null)
				{
					// A child laid out after the group has not been measured yet.
					elementUI.ValidateNow();
					rects.Add(elementUI.UnionRect);
				}
			}
		}
		return rects;
	}

	// Draws the group style shape except its child nodes. 
	protected override void DrawContent()
	{ 
		Rect r = BodyRect;
		// shapeRect is set only when CreateBodyRect built a group shape. Otherwise the group draws
		// like a plain node.
		if (shapeRect != null && Group.IsExpanded)
		{
			string shape = element.GetStyle<string>("group.shape");
			HotSpot = GeometryUtil.GetCornerPoint(r.X, r.Y, r.Width, r.Height, shape);
			Color? innerColor = null;
			if (element.GetStyle<bool>("group.fill"))
			{
				if (InnerColor != null)
				{
					innerColor = InnerColor;
				}
				else
				{
					innerColor = element.GetStyle<Color>("group.fill.color");
				}
			}
			Path path = Utils.CreateStyleMarker(element, innerColor, ref r, "group", false);
			AddComponent(path);
			AddBodyBounds(r);
		} 
		else
		{
			base.DrawContent();
		}
	}

	// Overwrite this method to draw the shape body for group when it is expanded, otherwise the shape body is same as its super class <seealso cref="NodeUI"/>.
	protected override Rect CreateBodyRect()
	{
		// Reset first so that a collapsed group, or one with no measured children, falls back to
		// the node body.
		shapeRect = null;
		Rect r = Rect.Empty;
		if (Group.IsExpanded)
		{
			IList<Rect> childrenBounds = GetChildrenBounds();
			if (childrenBounds.Count > 0)
			{
				string shape = Group.GetStyle<string>("group.shape");
				if (shape == "rectangle")
				{
					r = GeometryUtil.Union(childrenBounds);
				}
				else if (shape == "oval")
				{
					r = GeometryUtil.GetEllipseBounds(childrenBounds);
				}
				else if (shape == "roundrect")
				{
					r = GeometryUtil.GetInflatedBounds(childrenBounds);
				}
				else if (shape == "star")
				{
					r = GeometryUtil.Union(childrenBounds);
					GeometryUtil.FixUnitAspect(ref r, r.Width, r.Height);
				}
				else if (shape == "triangle")
				{
					// All added height goes above. A 100 by 40 union at (0,0) becomes
					// (-50,-40,200,80).
					r = GeometryUtil.Union(childrenBounds);
					r.X -= r.Width / 2;
					r.Width *= 2;
					r.Y -= r.Height;
					r.Height *= 2;
				}
				else if (shape == "circle")
				{
					r = GeometryUtil.GetCircleBounds(childrenBounds);
				}
				else if (shape == "hexagon")
				{
					// Width doubles around the same center. Height is unchanged.
					r = GeometryUtil.Union(childrenBounds);
					r.X -= r.Width / 2;
					r.Width *= 2;
				}
				else if (shape == "pentagon")
				{
					// Width grows by a third, split evenly on both sides. Height grows by a
					// quarter, all above.
					r = GeometryUtil.Union(childrenBounds);
					r.X -= r.Width / 6;
					r.Width += r.Width / 3;
					r.Y -= r.Height / 4;
					r.Height += r.Height / 4;
				}
				else if (shape == "diamond")
				{
					// Both sides double around the same center. 100 by 40 at (0,0) becomes
					// (-50,-20,200,80).
					r = GeometryUtil.Union(childrenBounds);
					r.X -= r.Width / 2;
					r.Width += r.Width;
					r.Y -= r.Height / 2;
					r.Height += r.Height;
				}
				else
				{
					// An unrecognized shape style throws instead of falling back.
					throw new Exception("Can not resolve group shape '" + shape + "'");
				}
				if (r != Rect.Empty)
				{
					// Padding is applied after the shape-specific enlargement.
					GeometryUtil.ApplyInsets(ref r, element, "group.padding");
					shapeRect = r;
					return r;
				}
			}
		}
		return base.CreateBodyRect();
	}
}
