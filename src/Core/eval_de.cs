using System.Collections;
using System.Collections.Generic;
using System.Windows;

namespace ZalmeNia.Core
{
    /// <summary>
    /// Moves each node (key) from its location at construction to the location (value) given.
    /// </summary>
    internal class eval_de : PercentAnimation
    {
        private readonly IDictionary<Node, Point> fromLocations = new Dictionary<Node, Point>();
        private readonly IDictionary<Node, Point> toLocations = new Dictionary<Node, Point>();

        internal eval_de(IDictionary locations)
        {
            foreach (DictionaryEntry entry in locations)
            {
                Node node = (Node)entry.Key;
                this.fromLocations[node] = new Point(node.X, node.Y);
                this.toLocations[node] = (Point)entry.Value;
            }
        }

        public override void UpdatePercent(double rate)
        {
            foreach (KeyValuePair<Node, Point> entry in this.toLocations)
            {
                Point from = this.fromLocations[entry.Key];
                entry.Key.SetLocation(from.X + (entry.Value.X - from.X) * rate, from.Y + (entry.Value.Y - from.Y) * rate);
            }
        }
    }
}
