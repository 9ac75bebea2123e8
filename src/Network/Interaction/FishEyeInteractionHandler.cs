/*
 * Fisheye magnifier over the network view. The base handler calls UpdateEffect on each mouse move,
 * passing the pointer position as fractions of the view's width and height. This class then feeds
 * eval_a1 the scale, two pixel radii divided by the longer side of the view, and the pointer
 * position.
 */
namespace ZalmeNia.Network.Interaction {
    using System.Windows;

    public class FishEyeInteractionHandler : MapFilterInteractionHandler {

        /// <summary>
        /// The same object as Effect, held with its eval_a1 type so that UpdateEffect can call its
        /// setters.
        /// </summary>
        private ZalmeNia.Core.eval_a1 smoothMagnifyEffect;
       
        public FishEyeInteractionHandler(Network network)
            : this(network, 2.0d, 80.0d, 160.0d) {
        }

        public FishEyeInteractionHandler(Network network, double scale)
            : this(network, scale, 80.0d, 160.0d) {
        }

        /// <summary>
        /// These initial values are replaced in the constructor through the property setters.
        /// </summary>
        private double scale = 1.0d;
        private double innerRadius = 80.0d;
        private double outerRadius = 160.0d;

        public FishEyeInteractionHandler(Network network, double scale, double innerRadius, double outerRadius)
            : base(network, new ZalmeNia.Core.eval_a1()) {
            
            // Assigning through the properties applies their clamps to the constructor arguments
            // as well.
            Scale = scale;
            InnerRadius = innerRadius;
            OuterRadius = outerRadius;
            this.smoothMagnifyEffect = this.Effect as ZalmeNia.Core.eval_a1;
          
        }

        protected override void UpdateEffect(double x, double y) {
            
            // The base handler only calls this when the width and height are both above zero, so
            // num is positive. Example: in an 800×600 view, radii of 80 and 160 become 0.1 and
            // 0.2.
            double num = network.ActualWidth > network.ActualHeight ? network.ActualWidth : network.ActualHeight;
            
            this.smoothMagnifyEffect.eval_b(this.innerRadius / num);
            this.smoothMagnifyEffect.eval_c(this.outerRadius / num);
            this.smoothMagnifyEffect.eval_a(this.scale);
            this.smoothMagnifyEffect.eval_a(new Point(x, y));
        }

        public double Scale {
            get {
                return this.scale;
            }
            set {
                this.scale = value;
                // Scales below 1 are raised to 1; for example, 0.5 becomes 1.
                if (this.scale < 1.0d) {
                    this.scale = 1.0d;
                }
            }
        }

        public double InnerRadius {
            get {
                return this.innerRadius;
            }
            set {
                this.innerRadius = value;
                // A zero or negative radius becomes 100, not the constructor default of 80.
                if (this.innerRadius <= 0d) {
                    this.innerRadius = 100d;
                }
            }
        }

        public double OuterRadius {
            get {
                return this.outerRadius;
            }
            set {
                this.outerRadius = value;
                if (this.outerRadius <= 0d) {
                    // A zero or negative outer radius becomes 100, not the constructor default of
                    // 160.
                    this.outerRadius = 100d;
                }
            }
        }
    }
}
