/*
 * Magnifier over the network view. On each mouse move the base handler calls UpdateEffect, which
 * passes eval_av the inverse of the scale, the x and y radii as fractions of the view's width and
 * height, and the pointer position.
 */
namespace ZalmeNia.Network.Interaction {
    using System.Windows;
    
    public class MagnifyInteractionHandler : MapFilterInteractionHandler {

        /// <summary>
        /// The same object as Effect, held with its eval_av type so that UpdateEffect can call its
        /// setters.
        /// </summary>
        private ZalmeNia.Core.eval_av magnifyEffect;

        public MagnifyInteractionHandler(Network network)
            : this(network, 2.0d, 100.0d, 100.0d) {
        }

        public MagnifyInteractionHandler(Network network, double scale)
            : this(network, scale, 100.0d, 100.0d) {
        }

        /// <summary>
        /// These initial values are replaced in the constructor through the property setters.
        /// </summary>
        private double scale = 1.0d;
        private double xRadius = 100.0d;
        private double yRadius = 100.0d;

        public MagnifyInteractionHandler(Network network, double scale, double xRadius, double yRadius)
            : base(network, new ZalmeNia.Core.eval_av()) {
            
            // Assigning through the properties applies their clamps to the constructor arguments
            // as well.
            Scale = scale;
            XRadius = xRadius;
            YRadius = yRadius;

            this.magnifyEffect = this.Effect as ZalmeNia.Core.eval_av;
        }

        protected override void UpdateEffect(double x, double y) {
            
            // The effect receives 1/scale; a scale of 2 gives 0.5.
            this.magnifyEffect.eval_a(1.0d / this.scale);
            // Each radius is divided by its own axis. Example: XRadius 100 and YRadius 100 in a
            // 1000×500 view give Size(0.1, 0.2).
            this.magnifyEffect.eval_a(new Size(this.XRadius / this.network.ActualWidth, this.YRadius / this.network.ActualHeight));
            this.magnifyEffect.eval_a(new Point(x, y));
        }

        public double Scale {
            get {
                return this.scale;
            }
            set {
                this.scale = value;
                // Negative scales become 0.1, while a scale of zero is kept.
                if (this.scale < 0d) {
                    this.scale = 0.1d;
                }
            }
        }

        public double XRadius {
            get {
                return this.xRadius;
            }
            set {
                this.xRadius = value;
                if (this.xRadius <= 0d) {
                    this.xRadius = 100d;
                }
            }
        }

        public double YRadius {
            get {
                return this.yRadius;
            }
            set {
                this.yRadius = value;
                if (this.yRadius <= 0d) {
                    this.yRadius = 100d;
                }
            }
        }
    }
}
