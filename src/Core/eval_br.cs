using System.Collections;
using System.Collections.Generic;
using System.Windows;

namespace ZalmeNia.Core
{
    /// <summary>
    /// Moves the centre of each node (key) from where it is at construction to the point (value)
    /// given.
    /// </summary>
    internal class eval_br : PercentAnimation
    {
        private readonly IDictionary<Node, Point> fromPoints = new Dictionary<Node, Point>();
        private readonly IDictionary<Node, Point> toPoints = new Dictionary<Node, Point>();

        internal eval_br(IDictionary locations)
        {
            foreach (DictionaryEntry entry in locations)
            {
                Node node = (Node)entry.Key;
                this.fromPoints[node] = this.GetPoint(node);
                this.toPoints[node] = (Point)entry.Value;
            }
        }

        /// <summary>The point of the node that moves.</summary>
        protected virtual Point GetPoint(Node node)
        {
            return node.CenterLocation;
        }

        protected virtual void SetPoint(Node node, Point point)
        {
            node.CenterLocation = point;
        }

        public override void UpdatePercent(double rate)
        {
            foreach (KeyValuePair<Node, Point> entry in this.toPoints)
            {
                Point from = this.fromPoints[entry.Key];
                this.SetPoint(entry.Key, new Point(from.X + (entry.Value.X - from.X) * rate, from.Y + (entry.Value.Y - from.Y) * rate));
            }
        }
    }
}
