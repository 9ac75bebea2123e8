using System.Windows.Input;

namespace ZalmeNia.Network.Interaction {
	/// <summary>
	/// The basic interaction handler to handle interaction.
	/// </summary>
	public class BasicInteractionHandler : InteractionHandler {
		/// <summary>
		/// The network.
		/// </summary>
		protected readonly Network network;
		/// <summary>
		/// Creates an interaction handler.
		/// </summary>
		/// <param name="network">The network for this interaction handler.</param>
		public BasicInteractionHandler(Network network) {
			// The network is not checked for null, and it is fixed for the handler's lifetime.
			this.network = network;
		}
		/// <summary>
		/// Returns the network attached to this interaction handler.
		/// </summary>
		public Network Network {
			get {
                return network;
			}
		}
		/// <summary>
		/// Dispatches event throught the kind.
		/// </summary>
		/// <param name="kind">The event kind that describes this event.</param>
		/// <param name="mouseEvent">The mouse event.</param>
		protected void DispatchEvent(string kind, MouseEventArgs mouseEvent) {
			// Overloads fill the missing values with null and -1, meaning no element, no resize
			// direction and no point index.
			this.DispatchEvent(kind, mouseEvent, null, null, -1);
		}
		/// <summary>
		/// Dispatches event throught the kind.
		/// </summary>
		/// <param name="kind">The event kind that describes this event.</param>
		/// <param name="mouseEvent">The mouse event.</param>
		/// <param name="element">The element that the interaction event occurred on.</param>
		protected void DispatchEvent(string kind, MouseEventArgs mouseEvent, IElement element) {
			this.DispatchEvent(kind, mouseEvent, element, null, -1);
		}
		/// <summary>
		/// Dispatches event throught the kind.
		/// </summary>
		/// <param name="kind">The event kind that describes this event.</param>
		/// <param name="mouseEvent">The mouse event.</param>
		/// <param name="element">The element that the interaction event occurred on.</param>
		/// <param name="resizeDirection">The resize direction.</param>
		protected void DispatchEvent(string kind, MouseEventArgs mouseEvent, IElement element, string resizeDirection) {
			this.DispatchEvent(kind, mouseEvent, element, resizeDirection, -1);
		}
		/// <summary>
		/// Dispatches event throught the kind.
		/// </summary>
		/// <param name="kind">The event kind that describes this event.</param>
		/// <param name="mouseEvent">The mouse event.</param>
		/// <param name="element">The element that the interaction event occurred on.</param>
		/// <param name="resizeDirection">The resize direction.</param>
		/// <param name="pointIndex">The point index of the resized element.</param>
		protected void DispatchEvent(string kind, MouseEventArgs mouseEvent, IElement element, string resizeDirection, int pointIndex) {
			// Every overload ends here, so all the events this handler raises carry this handler's
			// network as the source.
			this.network.DispatchInteractionEvent(new InteractionEvent(kind, this.network, element, mouseEvent, resizeDirection, pointIndex));
		}
		/// <summary>
		/// Installs the listeners.
		/// </summary>
		public virtual void InstallListeners() {
		}
		/// <summary>
		/// Uninstalls the listeners.
		/// </summary>
		public virtual void UninstallListeners() {
		}
	}
}
