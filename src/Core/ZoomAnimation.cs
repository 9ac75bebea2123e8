/*
 * Animates the network zoom linearly from its value at construction to the target: a fraction of
 * 0.5 going from 1 to 2 sets 1.5.
 */
using ZalmeNia.Core;

namespace ZalmeNia.Core
{
    public class ZoomAnimation : PercentAnimation
    {
        private Network.Network network;
        private double fromZoom;
        private double toZoom;

        public ZoomAnimation(Network.Network network, double zoom)
        {
            this.network = network;
            this.fromZoom = network.Zoom;
            this.toZoom = zoom;
        }

        public override void UpdatePercent(double fraction)
        {
            this.network.Zoom = this.fromZoom + (this.toZoom - this.fromZoom) * fraction;
        }
    }
}
