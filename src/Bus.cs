/*
 * Snaps a bus's points so every segment is horizontal or vertical: when its points change outside
 * deserialization, each point after the first is aligned with the one before it, and then the base
 * class dispatches the change. The constructors set the bus icon and turn off the vector.fill and
 * shapenode.closed styles.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace ZalmeNia
{
    /// <summary>
    /// A bus to connect links
    /// </summary>
    public class Bus : ShapeNode
    {
        public Bus()
            : this(null)
        {
        }

        public Bus(Object userObject)
            : base(userObject)
        {
            Icon = Defaults.ICON_BUS;
            SetStyle("vector.fill", false);
            SetStyle("shapenode.closed", false);
        }

        /// <summary>
        /// Dispatch points change event
        /// </summary>
        public override void DispatchPointsChangeEvent()
        {
            int pointsCount = points.Count;
            // While deserializing, stored points load as they are, and one point or none has no
            // segment to snap.
            if (!Utils.IsDeserializing && pointsCount >= 2)
            {
                Point point;
                Point previousPoint;
                IList<Point> list = new List<Point>(pointsCount);
                previousPoint = points[0];
                list.Add(previousPoint);
                for (int i = 1; i < pointsCount; ++i)
                {
                    point = points[i];
                    // The larger move wins, so previous (0,0) and point (10,3) give (10,0). A tie
                    // snaps X, so (5,5) becomes (0,5).
                    if (Math.Abs(point.X - previousPoint.X) > Math.Abs(point.Y - previousPoint.Y))
                    {
                        point.Y = previousPoint.Y;
                    }
                    else
                    {
                        point.X = previousPoint.X;
                    }
                    // The snapped point, not the raw one, anchors the next segment.
                    previousPoint = point;
                    list.Add(previousPoint);
                }
                points = list;
            }
            base.DispatchPointsChangeEvent();
        }
    }
}
