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
        private readonly IDictionary<Node, Point> fromCenters = new Dictionary<Node, Point>();
        private readonly IDictionary<Node, Point> toCenters = new Dictionary<Node, Point>();

        internal eval_br(IDictionary locations)
        {
            foreach (DictionaryEntry entry in locations)
            {
                Node node = (Node)entry.Key;
                this.fromCenters[node] = node.CenterLocation;
                this.toCenters[node] = (Point)entry.Value;
            }
        }

        public override void UpdatePercent(double rate)
        {
            foreach (KeyValuePair<Node, Point> entry in this.toCenters)
            {
                Point from = this.fromCenters[entry.Key];
                entry.Key.SetCenterLocation(from.X + (entry.Value.X - from.X) * rate, from.Y + (entry.Value.Y - from.Y) * rate);
            }
        }
    }
}
