using System;
using System.Windows.Input;
using System.Windows;




namespace ZalmeNia.Network.Interaction
{
    /// <summary>
    /// Creates an element at each left-button press, either of a given type or through a supplied
    /// function.
    /// </summary>
    public class CreateElementInteractionHandler : BasicInteractionHandler
    {
        /// <summary>
        /// Initializes a new instance of CreateElementInteractionHandler class.
        /// The Type of element to create is Node.
        /// </summary>
        /// <param name="network">the network</param>
        public CreateElementInteractionHandler(Network network)
            : this(network, typeof(Node))
        {
        }

        /// <summary>
        /// Initializes a new instance of CreateElementInteractionHandler class.
        /// </summary>
        /// <param name="network">the network</param>
        /// <param name="type">the type of element to create</param>
        public CreateElementInteractionHandler(Network network, Type type)
            : base(network)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }
            // Each press builds a fresh instance of the given type, which must have a
            // parameterless constructor and implement IElement or the cast fails.
            this.elementFunction = (point) =>
            {
                IElement element = (IElement)Activator.CreateInstance(type);

                // Only a Node has its center placed at the pressed point; other element types keep
                // the position set by their constructor.
                Node node = element as Node;
                if (node != null)
                {
                    node.CenterLocation = point;
                }
                return element;
            };
        }


        /// <summary>
        /// A function to create element.
        /// A Point parameter will be passed in this function.
        /// It is the logical point where the mouse was pressed.
        /// In this function, you may do nothing or create an element.
        /// If you return an element, it will be added into the Network.
        /// </summary>
        protected readonly Func<Point, IElement> elementFunction;

        /// <summary>
        /// Initializes a new instance of CreateElementInteractionHandler class.
        /// </summary>
        /// <param name="network">the network</param>
        /// <param name="elementFunction">a function to create element</param>
        public CreateElementInteractionHandler(Network network, Func<Point, IElement> elementFunction)
            : base(network)
        {
            // A null function is rejected here so that every mouse press can call it without a
            // check.
            if (elementFunction == null)
            {
                throw new ArgumentNullException("elementFunction");
            }
            this.elementFunction = elementFunction;
        }

        public override void InstallListeners()
        {
            network.NetworkCanvas.MouseLeftButtonDown += HandleMouseLeftButtonDown;
        }


        public override void UninstallListeners()
        {
            network.NetworkCanvas.MouseLeftButtonDown -= HandleMouseLeftButtonDown;
        }


        protected virtual void HandleMouseLeftButtonDown(Object sender, MouseButtonEventArgs e)
        {
            // The pressed location is converted to logical coordinates first, so the new element
            // lands under the cursor whatever the pan or zoom.
            IElement element = this.elementFunction(network.GetLogicalPoint(e));
            // A null result means nothing is created, which lets a custom function decline
            // individual presses.
            if (element != null)
            {
                network.AddElementByInteraction(element);
            }
        }
    }
}
