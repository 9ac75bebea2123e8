using System.Collections;
using System.Windows;

namespace ZalmeNia.Core
{
    /// <summary>
    /// Moves each node (key) from its location at construction to the location (value) given.
    /// </summary>
    internal class eval_de : eval_br
    {
        internal eval_de(IDictionary locations) : base(locations)
        {
        }

        protected override Point GetPoint(Node node)
        {
            return node.Location;
        }

        protected override void SetPoint(Node node, Point point)
        {
            node.Location = point;
        }
    }
}
