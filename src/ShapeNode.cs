/*
 * Keeps a node's geometry in an absolute point list and works out Location, Width and Height from
 * the bounding box of those points whenever there is at least one point. With an empty list, these
 * fall back to the base values. Moving the node shifts every point by the same offset, and
 * resizing it scales the points about the left or top edge of the box. The point editors and the
 * size setters report changes through DispatchPointsChangeEvent. Serialization writes the base
 * properties before Points and Segments.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml;

namespace ZalmeNia
{
    /// <summary>
    /// A node drawn as a vector shape through its points. The points are absolute, so the location
    /// and size of the node are the bounds of its points: moving the node moves the points, and
    /// resizing it scales them.
    /// </summary>
    public class ShapeNode : Follower
    {
        /// <summary>
        /// Subclasses can edit this list directly, and such edits raise nothing until
        /// DispatchPointsChangeEvent is called.
        /// </summary>
        protected IList<Point> points = new List<Point>();
        /// <summary>
        /// The list is stored as given, not copied, so a caller that later changes it changes the
        /// segments without any event; null means straight lines.
        /// </summary>
        private IList<string> segments;

        public ShapeNode() : this(null)
        {
        }

        public ShapeNode(object id) : base(id)
        {
            Icon = Defaults.ICON_SHAPENODE;
        }

        public override Type ElementUIClass
        {
            get { return typeof(ZalmeNia.Network.UI.ShapeNodeUI); }
        }

        /// <summary>The points of the shape. Setting them keeps a copy of the list.</summary>
        public IList<Point> Points
        {
            get
            {
                return points;
            }
            set
            {
                // Copying means later edits to the caller's list do not reach the node; null
                // becomes an empty list, which makes Location, Width and Height fall back to the
                // base values.
                points = value == null ? new List<Point>() : new List<Point>(value);
                DispatchPointsChangeEvent();
            }
        }

        /// <summary>
        /// How the points are joined (moveTo, lineTo, quadTo, cubicto, one per segment), or null
        /// for straight lines.
        /// </summary>
        public IList<string> Segments
        {
            get
            {
                return segments;
            }
            set
            {
                IList<string> oldValue = segments;
                segments = value;
                DispatchPropertyChangeEvent("Segments", oldValue, value);
            }
        }

        /// <summary>
        /// On the List held here, Insert accepts any index from 0 to Count, while RemovePointAt and
        /// SetPointAt need 0 to Count-1.
        /// </summary>
        public void AddPointAt(Point point, int index)
        {
            points.Insert(index, point);
            DispatchPointsChangeEvent();
        }

        public void RemovePointAt(int index)
        {
            points.RemoveAt(index);
            DispatchPointsChangeEvent();
        }

        public void SetPointAt(Point point, int index)
        {
            points[index] = point;
            DispatchPointsChangeEvent();
        }

        /// <summary>Tells the listeners that the points have changed.</summary>
        public virtual void DispatchPointsChangeEvent()
        {
            // The old value is always null and the new one is the live list itself, so listeners
            // cannot compare before and after, and they see later edits through the same
            // reference.
            DispatchPropertyChangeEvent("Points", null, points);
        }

        private Rect PointsBounds
        {
            get
            {
                // The edges start inverted so that the first point sets all four. With no points
                // the result means nothing, which is why each caller checks Count first. For
                // example, (2,3), (6,1) and (4,7) give left 2, top 1, width 4 and height 6.
                double left = double.MaxValue, top = double.MaxValue, right = double.MinValue, bottom = double.MinValue;
                foreach (Point point in points)
                {
                    left = Math.Min(left, point.X);
                    top = Math.Min(top, point.Y);
                    right = Math.Max(right, point.X);
                    bottom = Math.Max(bottom, point.Y);
                }
                return new Rect(left, top, right - left, bottom - top);
            }
        }

        public override Point Location
        {
            get
            {
                if (points.Count == 0)
                {
                    return base.Location;
                }
                return PointsBounds.Location;
            }
            set
            {
                if (points.Count > 0)
                {
                    // The offset is taken from the current bounds, not from base.Location. For
                    // example, bounds at (2,1) moved to (10,5) give offset (8,4), so (6,1) becomes
                    // (14,5); base.Location is then set to the same new corner.
                    Point location = Location;
                    Vector offset = value - location;
                    for (int i = 0; i < points.Count; i++)
                    {
                        points[i] = points[i] + offset;
                    }
                }
                base.Location = value;
            }
        }

        public override double Width
        {
            get
            {
                if (points.Count == 0)
                {
                    return base.Width;
                }
                return PointsBounds.Width;
            }
            set
            {
                // Points in one vertical line have no width to scale.
                if (points.Count == 0 || PointsBounds.Width == 0)
                {
                    base.Width = value;
                    return;
                }
                Rect bounds = PointsBounds;
                // Scaling is about the left edge, which stays put. For example, bounds X 2, width
                // 4 and new width 8 give scale 2, so X 6 becomes 2 + 4 * 2 = 10. base.Width is
                // left as it was, because the getter reads the bounds instead.
                double scale = value / bounds.Width;
                for (int i = 0; i < points.Count; i++)
                {
                    points[i] = new Point(bounds.X + (points[i].X - bounds.X) * scale, points[i].Y);
                }
                DispatchPointsChangeEvent();
            }
        }

        public override double Height
        {
            get
            {
                if (points.Count == 0)
                {
                    return base.Height;
                }
                return PointsBounds.Height;
            }
            set
            {
                // As with Width, points in one horizontal line have no height to scale, so the
                // value goes to base.Height.
                if (points.Count == 0 || PointsBounds.Height == 0)
                {
                    base.Height = value;
                    return;
                }
                Rect bounds = PointsBounds;
                // Scaling is about the top edge: each Y keeps its distance from bounds.Y
                // multiplied by the ratio, and X values stay as they are.
                double scale = value / bounds.Height;
                for (int i = 0; i < points.Count; i++)
                {
                    points[i] = new Point(points[i].X, bounds.Y + (points[i].Y - bounds.Y) * scale);
                }
                DispatchPointsChangeEvent();
            }
        }

        public override void SerializeXML<TData>(XMLSerializer<TData> serializer, XmlWriter writer, TData newInstance)
        {
            // The base properties come first, so Points and Segments follow them in the element.
            base.SerializeXML(serializer, writer, newInstance);
            SerializeProperty(serializer, writer, "Points", newInstance);
            SerializeProperty(serializer, writer, "Segments", newInstance);
        }
    }
}
