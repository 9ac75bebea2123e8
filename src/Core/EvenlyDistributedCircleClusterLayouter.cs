/*
 * Lays out a graph as a radial tree in which each child subtree gets an angular sector around its
 * parent, sized from the convex hull of that subtree. eval_ap fills nodeInfos with one NodeInfo
 * per element. arrangeSubtree then works bottom-up: it sizes each child's sector, pushes children
 * outward until the sectors fit, rotates child hulls into the parent's frame and merges them. The
 * root is then set at (0,0), and placeChildren works top-down, turning the stored offsets away
 * from each parent to position every element.
 */
using System;
using System.Collections.Generic;

namespace ZalmeNia.Core  {
	using CellList = LinkedList;
	using IDataBox = eval_b0;
	using IElement = eval_c4;
	using IElementCursor = INodeCursor;
	using ILink = eval_dg;
	using ILinkCursor = IEdgeCursor;
	using LinkList = eval_o;
	using ListCell = DLinkNode;
	using PackingLayouter = eval_cj;

/// <summary>
/// EvenlyDistributedCircleClusterLayouter
/// 
/// 辐射状树布局：以根节点为中心，每棵子树按其凸包所需的扇形角度分布在父节点周围。
/// </summary>
	public class EvenlyDistributedCircleClusterLayouter : PackingLayouter
	{

		/// <summary>
		/// This is the sector in degrees shared by the children of a non-root element, 340 by
		/// default. getAngleRange caps it at 180 when the element's eval_k() is 2.
		/// </summary>
		private double childAngleRange;

		private double rootAngleRange;

    /// <summary>
    /// 父子节点之间的最小间隔
    /// </summary>
		private double distance;

		/// <summary>
		/// On each round where the sectors overflow, every child distance is multiplied by 1 + this
		/// factor, so 0.5 scales it by 1.5.
		/// </summary>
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

    public override void eval_ap(IDataBox graph)
    {
      // A graph that fails eval_s.eval_d is rejected here; this is the same test that eval_ao
      // reports.
      if (!eval_s.eval_d(graph))
      {
        throw new ArgumentException();
      }
      this.databox = graph;
      IElement rootElement = selectRoot();
      LinkList reversedLinks = eval_s.eval_a(graph, rootElement);
      eval_ba.eval_b(graph);
      nodeInfos = new NodeInfo[graph.eval_i()];
      IElementCursor elementCursor = graph.vmethod_4();
      while (elementCursor.imethod_0())
      {
        IElement element = elementCursor.imethod_5();
        if (element != rootElement)
        {
          // A non-root gap adds the radius of the element that eval_m() returns first, so with
          // distance 40 and a radius of 28.2 the gap is 68.2.
          setInfo(element, new NodeInfo(distance + getNodeRadius(element.eval_m().imethod_5())));
        }
        else
        {
          setInfo(element, new NodeInfo(distance));
        }
        elementCursor.imethod_1();
      }
      // Hulls and offsets must exist before placeChildren reads them, and the root pinned at (0,0)
      // is the anchor that every other position is added to.
      arrangeSubtree(rootElement);
      graph.eval_br(rootElement, 0, 0);
      placeChildren(rootElement);
      // Each link recorded by eval_s.eval_a at the start goes back through graph.eval_k, one at a
      // time, until the list is empty.
      while (!reversedLinks.IsEmpty())
      {
        ILink link = reversedLinks.eval_b();
        graph.eval_k(link);
      }
    }

    public override bool eval_ao(IDataBox graph)
    {
      return eval_s.eval_d(graph);
    }

    protected internal virtual NodeInfo getInfo(IElement element)
    {
      return nodeInfos[element.vmethod_5()];
    }

    protected internal virtual IElement selectRoot()
    {
      return eval_s.eval_c(databox);
    }

    protected internal virtual void arrangeChildren(IElement element)
    {
      double angleRange = getAngleRange(element);
      double angleSum = calcChildAngles(element);
      // Moving children farther out narrows the sector each hull needs, so distances grow and the
      // sectors are recomputed until their sum fits the range.
      while (angleSum > angleRange)
      {
        IElementCursor childCursor = element.vmethod_7();
        while (childCursor.imethod_0())
        {
          IElement child = childCursor.imethod_5();
          getInfo(child).distance *= 1 + compactnessFactor;
          childCursor.imethod_1();
        }
        angleSum = calcChildAngles(element);
      }
      // The leftover angle is split evenly on both sides of every child. This is only reached with
      // eval_k() above 0, because arrangeSubtree returns early for leaves. With range 340, sum 280
      // and three children, each side gains 10 degrees and the sectors total 340.
      double slack = (angleRange - angleSum) / (2 * element.eval_k());
      IElementCursor cursor = element.vmethod_7();
      while (cursor.imethod_0())
      {
        NodeInfo info = getInfo(cursor.imethod_5());
        info.upperAngle += slack;
        info.lowerAngle += slack;
        cursor.imethod_1();
      }
      sortChildren(element);
    }

    protected internal virtual void sortChildren(IElement element)
    {
      ILink[] links = new ILink[element.eval_k()];
      int index = 0;
      ILinkCursor linkCursor = element.eval_n();
      while (linkCursor.imethod_0())
      {
        links[index] = linkCursor.imethod_4();
        linkCursor.imethod_1();
        index++;
      }
      // Links are ordered by the TotalAngle of their targets, smallest first, and each then goes
      // to databox.vmethod_0 before any eval_p call.
      Array.Sort<object>(links, new AngleComparer(this));
      for (int i = 0; i < links.Length; i++)
      {
        databox.vmethod_0(links[i]);
      }
      for (int i = 0; i < links.Length; i += 2)
      {
        databox.eval_p(links[i]);
      }
      // eval_p gets the even positions in ascending order, then the odd positions in descending
      // order from the largest odd index. For five links the order is 0, 2, 4, 3, 1, and for four
      // links it is 0, 2, 3, 1.
      index = links.Length - 1;
      if (index % 2 == 0)
      {
        index--;
      }
      while (index > 0)
      {
        databox.eval_p(links[index]);
        index -= 2;
      }
    }

    protected internal virtual double getAngleRange(IElement element)
    {
      if (element.eval_a() == 0)
      {
        return rootAngleRange;
      }
      if (element.eval_k() == 2)
      {
        return Math.Min(180, childAngleRange);
      }
      return childAngleRange;
    }

    protected internal virtual double calcChildAngles(IElement element)
    {
      double sum = 0;
      ILinkCursor linkCursor = element.eval_n();
      while (linkCursor.imethod_0())
      {
        ILink link = linkCursor.imethod_4();
        IElement child = link.eval_a();
        NodeInfo info = getInfo(child);
        // In the child's hull frame, which starts at x = 0, the parent center sits distance units
        // to the left, at the height offsetY of the child center.
        double originX = -info.distance;
        double originY = info.offsetY;
        CellList hull = info.hull;
        double slope = 0;
        double ratio = slope + 1;
        ListCell cell = hull.GetFirstNode();
        Vector2d point = (Vector2d) cell.GetElement();
        // The walk goes forward from the first vertex until the line from the parent center to a
        // vertex is no longer steeper than the next hull edge. That vertex is the upper tangent
        // point.
        while (ratio > slope)
        {
          Vector2d previous = point;
          cell = hull.GetNextNode(cell);
          point = (Vector2d) cell.GetElement();
          slope = (point.GetY() - previous.GetY()) / (point.GetX() - previous.GetX());
          ratio = (previous.GetY() - originY) / (previous.GetX() - originX);
        }
        // upperAngle and lowerAngle are the two halves of the child's sector in degrees. For a
        // leaf square of side 20 at distance 40, each half is atan(10/40), about 14.04 degrees,
        // giving about 28.07 degrees in total.
        info.upperAngle = -(Math.Atan(ratio) * 180 / Math.PI);
        slope = 0;
        ratio = slope - 1;
        cell = hull.GetFirstNode();
        point = (Vector2d) cell.GetElement();
        // Vertices that share the first vertex's x are skipped, so the backward walk starts from
        // the last vertex of that vertical edge.
        while (((Vector2d) cell.GetNext().GetElement()).GetX() == point.GetX())
        {
          cell = cell.GetNext();
          point = (Vector2d) cell.GetElement();
        }
        while (ratio < slope)
        {
          Vector2d previous = point;
          cell = hull.GetPreviousNode(cell);
          point = (Vector2d) cell.GetElement();
          slope = (point.GetY() - previous.GetY()) / (point.GetX() - previous.GetX());
          ratio = (previous.GetY() - originY) / (previous.GetX() - originX);
        }
        info.lowerAngle = Math.Atan(ratio) * 180 / Math.PI;
        sum += info.upperAngle + info.lowerAngle;
        linkCursor.imethod_1();
      }
      return sum;
    }

    internal virtual void setInfo(IElement element, NodeInfo info)
    {
      nodeInfos[element.vmethod_5()] = info;
    }

    internal virtual void createLeafHull(IElement element)
    {
      NodeInfo info = getInfo(element);
      CellList hull = new CellList();
      double size = 2 * getNodeRadius(element);
      hull.Add(new Vector2d(0, 0));
      hull.Add(new Vector2d(0, size));
      hull.Add(new Vector2d(size, size));
      hull.Add(new Vector2d(size, 0));
      info.hull = hull;
      info.offsetX = size / 2;
      info.offsetY = size / 2;
    }

    internal virtual void calcHull(IElement element)
    {
      if (element.eval_k() == 0)
      {
        createLeafHull(element);
        return;
      }
      NodeInfo info = getInfo(element);
      double radius = getNodeRadius(element);
      CellList points = new CellList();
      // The element's own square around its center is joined with the child hulls, which
      // arrangeSubtree has already moved into this element's frame.
      points.Add(new Vector2d(-radius, -radius));
      points.Add(new Vector2d(-radius, radius));
      points.Add(new Vector2d(radius, -radius));
      points.Add(new Vector2d(radius, radius));
      IElementCursor childCursor = element.vmethod_7();
      while (childCursor.imethod_0())
      {
        NodeInfo childInfo = getInfo(childCursor.imethod_5());
        points.AddAll(childInfo.hull);
        childCursor.imethod_1();
      }
      CellList hull = eval_bg.eval_b(points);
      // The merged hull is shifted so its smallest x and y become 0, and the offsets record where
      // the element's center ended up. For example, minX -30 and minY -12 put the center at (30,
      // 12).
      double minX = double.MaxValue;
      double minY = double.MaxValue;
      ICursor pointCursor = hull.GetIterator();
      while (pointCursor.imethod_0())
      {
        Vector2d point = (Vector2d) pointCursor.eval_as();
        if (point.GetX() < minX)
        {
          minX = point.GetX();
        }
        if (point.GetY() < minY)
        {
          minY = point.GetY();
        }
        pointCursor.imethod_1();
      }
      CellList shifted = new CellList();
      ICursor shiftCursor = hull.GetIterator();
      while (shiftCursor.imethod_0())
      {
        Vector2d point = (Vector2d) shiftCursor.eval_as();
        shifted.Add(new Vector2d(point.GetX() - minX, point.GetY() - minY));
        shiftCursor.imethod_1();
      }
      info.hull = shifted;
      info.offsetX = -minX;
      info.offsetY = -minY;
    }

    internal virtual void arrangeSubtree(IElement element)
    {
      if (element.eval_k() == 0)
      {
        calcHull(element);
        return;
      }
      IElementCursor childCursor = element.vmethod_7();
      while (childCursor.imethod_0())
      {
        arrangeSubtree(childCursor.imethod_5());
        childCursor.imethod_1();
      }
      arrangeChildren(element);
      double usedAngle = 0;
      IElementCursor cursor = element.vmethod_7();
      while (cursor.imethod_0())
      {
        IElement child = cursor.imethod_5();
        NodeInfo info = getInfo(child);
        // Sectors are laid out in decreasing angle from 180 minus half the unused range. Each
        // child's axis sits its lowerAngle plus extraAngle past the end of the previous sectors.
        // With range 340, a first child with lowerAngle 20 points at 150 degrees.
        double angle = 180 - (360 - getAngleRange(element)) / 2 - usedAngle - (info.lowerAngle + info.extraAngle);
        usedAngle += info.TotalAngle;
        angle = angle * Math.PI / 180;
        double sin = Math.Sin(angle);
        double cos = Math.Cos(angle);
        for (ListCell cell = info.hull.GetFirstNode(); cell != null; cell = cell.GetNext())
        {
          Vector2d point = (Vector2d) cell.GetElement();
          // Shifting by distance and offsetY puts the parent center at the origin and the child
          // center on the positive x axis before the rotation is applied.
          double x = point.GetX() + info.distance;
          double y = point.GetY() - info.offsetY;
          Vector2d rotated = new Vector2d(x * cos - sin * y, x * sin + cos * y);
          cell.SetElement(rotated);
        }
        // The child center lay at (offsetX + distance, 0), so after rotation the offsets hold its
        // position relative to this element's center.
        double offset = info.offsetX + info.distance;
        info.offsetX = offset * cos;
        info.offsetY = offset * sin;
        cursor.imethod_1();
      }
      calcHull(element);
    }

    internal virtual void placeChildren(IElement element)
    {
      Vector2d center = databox.eval_d(element);
      double rotation = 0;
      if (element.eval_a() > 0)
      {
        IElement parent = element.eval_m().imethod_5();
        Vector2d parentCenter = databox.eval_d(parent);
        // Children were arranged with the unused gap around 180 degrees, so turning them by the
        // parent-to-element direction points the layout away from the parent. For a parent at
        // (0,0) and this element at (0,100), the rotation is pi/2. A child offset of (50,0) then
        // becomes (0,50), which places the child at (0,150).
        rotation = Math.PI + Math.Atan2(parentCenter.GetY() - center.GetY(), parentCenter.GetX() - center.GetX());
      }
      IElementCursor childCursor = element.vmethod_7();
      while (childCursor.imethod_0())
      {
        IElement child = childCursor.imethod_5();
        NodeInfo info = getInfo(child);
        // The offsets are overwritten with the rotated values, so each layout depends on eval_ap
        // building fresh NodeInfo objects.
        if (rotation != 0)
        {
          double cos = Math.Cos(rotation);
          double sin = Math.Sin(rotation);
          double x = info.offsetX * cos - sin * info.offsetY;
          double y = info.offsetX * sin + cos * info.offsetY;
          info.offsetX = x;
          info.offsetY = y;
        }
        databox.eval_br(child, center.GetX() + info.offsetX, center.GetY() + info.offsetY);
        placeChildren(child);
        childCursor.imethod_1();
      }
    }

    internal virtual double getNodeRadius(IElement element)
    {
      // With the two measures 40 and 20, the radius is 1.41 × 20 = 28.2.
      return 1.41 * (Math.Max(databox.eval_bp(element), databox.eval_bq(element)) / 2);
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
        IElement firstElement = ((ILink) first).eval_a();
        IElement secondElement = ((ILink) second).eval_a();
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

      /// <summary>
      /// offsetX and offsetY first locate the element's center inside its own hull. After
      /// arrangeSubtree, they hold the center relative to the parent's center.
      /// </summary>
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
