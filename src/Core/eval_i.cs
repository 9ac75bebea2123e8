using System.Windows;

namespace ZalmeNia.Core
{
    /// <summary>
    /// A point on a path together with the direction of the path there, in radians.
    /// </summary>
    internal sealed class eval_i
    {
        private Point point;
        private double angle;

        internal eval_i(Point point, double angle)
        {
            this.point = point;
            this.angle = angle;
        }

        internal Point eval_a()
        {
            return this.point;
        }

        internal double eval_b()
        {
            return this.angle;
        }

        internal void eval_a(double angle)
        {
            this.angle = angle;
        }
    }
}
