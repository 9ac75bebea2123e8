/*
 * Base for handlers that show an Effect that follows the mouse. InstallListeners hooks MouseMove
 * and MouseLeave on the network. On each move within a view that has a size, the subclass's
 * UpdateEffect receives the pointer position divided by the view's width and height, and the
 * Effect is then attached. Leaving the view or uninstalling the handler detaches the Effect.
 */
namespace ZalmeNia.Network.Interaction {
    using System.Windows;
    using System.Windows.Media.Effects;
    using System.Windows.Input;

    public abstract class MapFilterInteractionHandler : BasicInteractionHandler {

        protected abstract void UpdateEffect(double x, double y);

        public MapFilterInteractionHandler(Network network, Effect effect)
            : base(network) {
            Effect = effect;
        }


        /// <summary>
        /// Supplied by the subclass constructor and fixed after that; subclasses cast it back to
        /// their own effect type.
        /// </summary>
        public Effect Effect { get; private set; }

        public override void InstallListeners() {
            network.MouseMove += HandleMouseMove;
            network.MouseLeave += HandleMouseLeave;
        }

        public override void UninstallListeners() {
            // The effect is cleared here so that it does not stay on the view after the handler is
            // removed.
            network.Effect = null;
            network.MouseMove -= HandleMouseMove;
            network.MouseLeave -= HandleMouseLeave;
        }

        void HandleMouseLeave(object sender, MouseEventArgs e) {
            network.Effect = null;
        }

        void HandleMouseMove(object sender, MouseEventArgs e) {
            
            // Guards the divisions below before the view has a size. Example: pointer (200, 150)
            // in an 800×600 view gives (0.25, 0.25).
            if (network.ActualWidth > 0 && network.ActualHeight > 0) {
                this.UpdateEffect(e.GetPosition(network).X / network.ActualWidth, e.GetPosition(network).Y / network.ActualHeight);
                // The effect is reassigned only when it changes, not on every move.
                if (network.Effect != Effect) {
                    network.Effect = Effect;
                }
            }
        }
    }
}
