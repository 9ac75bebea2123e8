using System;
using System.Collections.Generic;

namespace ZalmeNia.Core  {

/// <summary>
/// EvenlyDistributedCircleClusterLayouter
/// 
/// 辐射状树布局：以根节点为中心，每棵子树按其凸包所需的扇形角度分布在父节点周围。
/// </summary>
	public class EvenlyDistributedCircleClusterLayouter : PackingLayouter
	{

		private double childAngleRange;

		private double rootAngleRange;

    /// <summary>
    /// 父子节点之间的最小间隔
    /// </summary>
		private double distance;

		private double compactnessFactor;

		private NodeInfo[] nodeInfos;

		protected internal IDataBox databox;

    public virtual int RootAngleRange
    {
      get
      {
        return (int) rootAngleRange;
      }
    }

    public virtual double CompactnessFactor
    {
      get
      {
        return compactnessFactor;
      }
    }

    public EvenlyDistributedCircleClusterLayouter() {
	    childAngleRange = 340;
	    rootAngleRange = 360;
	    distance = 40;
	    compactnessFactor = 0.5;
    }

    public virtual int getChildAngleRange()
    {
      return (int) childAngleRange;
    }

    /// <summary>
    /// Requires a tree; throws ArgumentException otherwise. Links reversed to point away from the
    /// root are restored at the end, so the caller's link directions are unchanged after layout.
    /// </summary>
    public override void doLayout(IDataBox graph)
    {
      if (!TreeTool.isTree(graph))
      {
        throw new ArgumentException();
      }
      this.databox = graph;
      IElement rootElement = selectRoot();
      LinkList reversedLinks = TreeTool.directTree(graph, rootElement);
      LayoutTool.resetPaths(graph);
      // Indexed by element.index(), so indices must be dense below nodeCount().
      nodeInfos = new NodeInfo[graph.nodeCount()];
      IElementCursor elementCursor = graph.elements();
      while (elementCursor.ok())
      {
        IElement element = elementCursor.element();
        if (element != rootElement)
        {
          // A non-root node's starting distance adds the parent's radius, so a child begins clear
          // of its parent's bounding circle.
          setInfo(element, new NodeInfo(distance + getNodeRadius(element.predecessors().element())));
        }
        else
        {
          setInfo(element, new NodeInfo(distance));
        }
        elementCursor.next();
      }
      // Hulls and offsets are built bottom-up relative to each parent; absolute positions are only
      // fixed afterwards by placeChildren starting from the root at the origin.
      arrangeSubtree(rootElement);
      graph.setCenter(rootElement, 0, 0);
      placeChildren(rootElement);
      while (!reversedLinks.isEmpty())
      {
        ILink link = reversedLinks.popLink();
        graph.reverseLink(link);
      }
    }

    public override bool canLayout(IDataBox graph)
    {
      return TreeTool.isTree(graph);
    }

    protected internal virtual NodeInfo getInfo(IElement element)
    {
      return nodeInfos[element.index()];
    }

    protected internal virtual IElement selectRoot()
    {
      return TreeTool.findRoot(databox);
    }

    protected internal virtual void arrangeChildren(IElement element)
    {
      double angleRange = getAngleRange(element);
      double angleSum = calcChildAngles(element);
      // Pushing every child outward by a factor of (1 + compactnessFactor) narrows the wedge each
      // needs, repeating until all fit in the range; with a factor of 0.5 distances grow 1.5x per
      // round.
      while (angleSum > angleRange)
      {
        IElementCursor childCursor = element.successors();
        while (childCursor.ok())
        {
          IElement child = childCursor.element();
          getInfo(child).distance *= 1 + compactnessFactor;
          childCursor.next();
        }
        angleSum = calcChildAngles(element);
      }
      // Leftover angle is split evenly across both sides of every child, e.g. 40 degrees spare
      // over 4 children adds 5 to each upper and lower angle.
      double slack = (angleRange - angleSum) / (2 * element.outDegree());
      IElementCursor cursor = element.successors();
      while (cursor.ok())
      {
        NodeInfo info = getInfo(cursor.element());
        info.upperAngle += slack;
        info.lowerAngle += slack;
        cursor.next();
      }
      sortChildren(element);
    }

    protected internal virtual void sortChildren(IElement element)
    {
      ILink[] links = new ILink[element.outDegree()];
      int index = 0;
      ILinkCursor linkCursor = element.outLinks();
      while (linkCursor.ok())
      {
        links[index] = linkCursor.link();
        linkCursor.next();
        index++;
      }
      // Children are sorted by the total wedge they need, from smallest to largest.
      Array.Sort<object>(links, new AngleComparer(this));
      for (int i = 0; i < links.Length; i++)
      {
        databox.hide(links[i]);
      }
      // Even-indexed links are unhidden first in ascending order, then odd-indexed ones in
      // descending order, so successor order runs small-to-large then back to small, putting the
      // widest subtrees in the middle.
      for (int i = 0; i < links.Length; i += 2)
      {
        databox.unhide(links[i]);
      }
      index = links.Length - 1;
      if (index % 2 == 0)
      {
        index--;
      }
      while (index > 0)
      {
        databox.unhide(links[index]);
        index -= 2;
      }
    }

    protected internal virtual double getAngleRange(IElement element)
    {
      if (element.inDegree() == 0)
      {
        return rootAngleRange;
      }
      // A node with exactly two children is limited to at most 180 degrees.
      if (element.outDegree() == 2)
      {
        return Math.Min(180, childAngleRange);
      }
      return childAngleRange;
    }

    protected internal virtual double calcChildAngles(IElement element)
    {
      double sum = 0;
      ILinkCursor linkCursor = element.outLinks();
      while (linkCursor.ok())
      {
        ILink link = linkCursor.link();
        IElement child = link.target();
        NodeInfo info = getInfo(child);
        // The parent sits at (-distance, offsetY) in the child's hull frame; the angles are
        // measured as tangents from that point to the hull.
        double originX = -info.distance;
        double originY = info.offsetY;
        CellList hull = info.hull;
        double slope = 0;
        double ratio = slope + 1;
        ListCell cell = hull.firstCell();
        Point2D point = (Point2D) cell.getInfo();
        // Walks forward round the hull while the ray to the previous vertex is steeper than the
        // edge, stopping at the upper tangent point.
        while (ratio > slope)
        {
          Point2D previous = point;
          cell = hull.cyclicSucc(cell);
          point = (Point2D) cell.getInfo();
          slope = (point.getY() - previous.getY()) / (point.getX() - previous.getX());
          ratio = (previous.getY() - originY) / (previous.getX() - originX);
        }
        info.upperAngle = -Utils.toDegrees(Math.Atan(ratio));
        slope = 0;
        ratio = slope - 1;
        cell = hull.firstCell();
        point = (Point2D) cell.getInfo();
        // Skips vertices sharing the first vertex's x so the backward walk does not start on a
        // vertical edge, where the slope would divide by zero.
        while (((Point2D) cell.succ().getInfo()).getX() == point.getX())
        {
          cell = cell.succ();
          point = (Point2D) cell.getInfo();
        }
        while (ratio < slope)
        {
          Point2D previous = point;
          cell = hull.cyclicPred(cell);
          point = (Point2D) cell.getInfo();
          slope = (point.getY() - previous.getY()) / (point.getX() - previous.getX());
          ratio = (previous.getY() - originY) / (previous.getX() - originX);
        }
        info.lowerAngle = Utils.toDegrees(Math.Atan(ratio));
        sum += info.upperAngle + info.lowerAngle;
        linkCursor.next();
      }
      return sum;
    }

    internal virtual void setInfo(IElement element, NodeInfo info)
    {
      nodeInfos[element.index()] = info;
    }

    internal virtual void createLeafHull(IElement element)
    {
      NodeInfo info = getInfo(element);
      CellList hull = new CellList();
      // A leaf is a square of side twice its radius, with its centre at (size/2, size/2) in hull
      // coordinates.
      double size = 2 * getNodeRadius(element);
      hull.add(new Point2D(0, 0));
      hull.add(new Point2D(0, size));
      hull.add(new Point2D(size, size));
      hull.add(new Point2D(size, 0));
      info.hull = hull;
      info.offsetX = size / 2;
      info.offsetY = size / 2;
    }

    internal virtual void calcHull(IElement element)
    {
      if (element.outDegree() == 0)
      {
        createLeafHull(element);
        return;
      }
      NodeInfo info = getInfo(element);
      double radius = getNodeRadius(element);
      CellList points = new CellList();
      points.add(new Point2D(-radius, -radius));
      points.add(new Point2D(-radius, radius));
      points.add(new Point2D(radius, -radius));
      points.add(new Point2D(radius, radius));
      IElementCursor childCursor = element.successors();
      while (childCursor.ok())
      {
        NodeInfo childInfo = getInfo(childCursor.element());
        points.addAll(childInfo.hull);
        childCursor.next();
      }
      // Hull points are shifted so the minimum x and y are zero; offsetX/offsetY record where the
      // node centre moved to in that frame.
      CellList hull = GeomTool.convexHull(points);
      double minX = double.MaxValue;
      double minY = double.MaxValue;
      ICursor pointCursor = hull.cursor();
      while (pointCursor.ok())
      {
        Point2D point = (Point2D) pointCursor.current();
        if (point.getX() < minX)
        {
          minX = point.getX();
        }
        if (point.getY() < minY)
        {
          minY = point.getY();
        }
        pointCursor.next();
      }
      CellList shifted = new CellList();
      ICursor shiftCursor = hull.cursor();
      while (shiftCursor.ok())
      {
        Point2D point = (Point2D) shiftCursor.current();
        shifted.add(new Point2D(point.getX() - minX, point.getY() - minY));
        shiftCursor.next();
      }
      info.hull = shifted;
      info.offsetX = -minX;
      info.offsetY = -minY;
    }

    internal virtual void arrangeSubtree(IElement element)
    {
      if (element.outDegree() == 0)
      {
        calcHull(element);
        return;
      }
      IElementCursor childCursor = element.successors();
      while (childCursor.ok())
      {
        arrangeSubtree(childCursor.element());
        childCursor.next();
      }
      arrangeChildren(element);
      double usedAngle = 0;
      IElementCursor cursor = element.successors();
      while (cursor.ok())
      {
        IElement child = cursor.element();
        NodeInfo info = getInfo(child);
        // Child wedges are laid out consecutively, starting at 180 minus half of the unused range,
        // so the used wedge is centred opposite the parent's incoming direction, which is +180
        // degrees in this frame.
        double angle = 180 - (360 - getAngleRange(element)) / 2 - usedAngle - (info.lowerAngle + info.extraAngle);
        usedAngle += info.TotalAngle;
        angle = Utils.toRadians(angle);
        double sin = Math.Sin(angle);
        double cos = Math.Cos(angle);
        for (ListCell cell = info.hull.firstCell(); cell != null; cell = cell.succ())
        {
          Point2D point = (Point2D) cell.getInfo();
          // Shifts the hull by distance along x and centres it on the node's y before rotating it
          // into the parent's frame.
          double x = point.getX() + info.distance;
          double y = point.getY() - info.offsetY;
          Point2D rotated = new Point2D(x * cos - sin * y, x * sin + cos * y);
          cell.setInfo(rotated);
        }
        double offset = info.offsetX + info.distance;
        info.offsetX = offset * cos;
        info.offsetY = offset * sin;
        cursor.next();
      }
      calcHull(element);
    }

    internal virtual void placeChildren(IElement element)
    {
      Point2D center = databox.getCenter(element);
      double rotation = 0;
      if (element.inDegree() > 0)
      {
        IElement parent = element.predecessors().element();
        Point2D parentCenter = databox.getCenter(parent);
        // Child offsets were computed with the parent in the negative x direction; rotating by the
        // actual direction from parent plus pi aligns them.
        rotation = Math.PI + Math.Atan2(parentCenter.getY() - center.getY(), parentCenter.getX() - center.getX());
      }
      IElementCursor childCursor = element.successors();
      while (childCursor.ok())
      {
        IElement child = childCursor.element();
        NodeInfo info = getInfo(child);
        if (rotation != 0)
        {
          double cos = Math.Cos(rotation);
          double sin = Math.Sin(rotation);
          double x = info.offsetX * cos - sin * info.offsetY;
          double y = info.offsetX * sin + cos * info.offsetY;
          info.offsetX = x;
          info.offsetY = y;
        }
        databox.setCenter(child, center.getX() + info.offsetX, center.getY() + info.offsetY);
        placeChildren(child);
        childCursor.next();
      }
    }

    internal virtual double getNodeRadius(IElement element)
    {
      // 1.41 approximates the square root of 2, so the radius covers the corners of a square of
      // the larger side.
      return 1.41 * (Math.Max(databox.getWidth(element), databox.getHeight(element)) / 2);
    }

    internal class AngleComparer : IComparer<object>
    {
            private EvenlyDistributedCircleClusterLayouter layouter;

            public AngleComparer(EvenlyDistributedCircleClusterLayouter layouter)
            {
                InitBlock(layouter);
            }

            private void InitBlock(EvenlyDistributedCircleClusterLayouter layouter)
            {
                this.layouter = layouter;
            }

            public EvenlyDistributedCircleClusterLayouter Layouter
            {
                get
                {
                    return layouter;
                }
            }

      public virtual int Compare(object first, object second)
      {
        IElement firstElement = ((ILink) first).target();
        IElement secondElement = ((ILink) second).target();
        // Compares by TotalAngle; equal angles, and NaN, return 0.
        double difference = Layouter.getInfo(firstElement).TotalAngle - Layouter.getInfo(secondElement).TotalAngle;
        if (difference > 0)
        {
          return 1;
        }
        if (!(difference >= 0))
        {
          return -1;
        }
        return 0;
      }
    }

    public class NodeInfo
    {
      internal CellList hull;

      public double upperAngle;

      public double lowerAngle;

      public double extraAngle;

      public double distance;

      internal double offsetX;

      internal double offsetY;

      public virtual double TotalAngle
      {
        get
        {
          return upperAngle + this.lowerAngle + this.extraAngle;
        }
      }

      internal NodeInfo(double distance)
      {
        this.distance = distance;
        hull = new CellList();
      }
    }
	}
}
