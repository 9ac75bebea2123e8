using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml;

namespace ZalmeNia
{
    /// <summary>
    /// A link drawn through the points set on it, between its from and to points; the
    /// "shapelink.type" style tells how the points are joined.
    /// </summary>
    public class ShapeLink : Link
    {
        private IList<Point> points = new List<Point>();

        public ShapeLink() : this(null)
        {
        }

        public ShapeLink(object id) : base(id)
        {
            Icon = Defaults.ICON_SHAPELINK;
        }

        public override Type ElementUIClass
        {
            get { return typeof(ZalmeNia.Network.UI.ShapeLinkUI); }
        }

        /// <summary>The points between the ends. Setting them keeps a copy of the list.</summary>
        public IList<Point> Points
        {
            get
            {
                return points;
            }
            set
            {
                IList<Point> oldValue = points;
                points = value == null ? new List<Point>() : new List<Point>(value);
                DispatchPropertyChangeEvent("Points", oldValue, points);
            }
        }

        public void AddPointAt(Point point, int index)
        {
            points.Insert(index, point);
            DispatchPropertyChangeEvent("Points", null, points);
        }

        public void RemovePointAt(int index)
        {
            points.RemoveAt(index);
            DispatchPropertyChangeEvent("Points", null, points);
        }

        public void SetPointAt(Point point, int index)
        {
            points[index] = point;
            DispatchPropertyChangeEvent("Points", null, points);
        }

        public override void SerializeXML<TData>(XMLSerializer<TData> serializer, XmlWriter writer, TData newInstance)
        {
            base.SerializeXML(serializer, writer, newInstance);
            SerializeProperty(serializer, writer, "Points", newInstance);
        }
    }
}
