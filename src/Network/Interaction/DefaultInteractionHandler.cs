/*
 * Handles the network's default keyboard and left-click behavior: select-all and delete of the
 * selection from the keyboard, a Ctrl+Shift+L dialog showing license text, and telling single
 * clicks from double-clicks on the background or on an element. InstallListeners and
 * UninstallListeners add and remove the same two handlers, so they should be called in pairs.
 * Double-clicks are detected from the time of the previous press kept in lastTime. Each recognized
 * action is reported through DispatchEvent under a string name.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;




namespace ZalmeNia.Network.Interaction
{
	public class DefaultInteractionHandler : BasicInteractionHandler
	{
        /// <summary>
        /// Initializes a new instance of the DefaultInteractionHandler class.
        /// </summary>
        /// <param name="network">the network</param>
        public DefaultInteractionHandler(Network network)
			: base(network)
		{
		}



		public override void InstallListeners()
		{
            network.KeyDown += HandleKeyDown;

            network.NetworkCanvas.MouseLeftButtonDown += HandleMouseLeftButtonDown;
		}



		public override void UninstallListeners()
		{
            network.KeyDown -= HandleKeyDown;

            network.NetworkCanvas.MouseLeftButtonDown -= HandleMouseLeftButtonDown;
		}



        private void HandleKeyDown(Object sender, KeyEventArgs e)
        {
            // Select-all fires on A with no modifier test here, and only when eval_a4.eval_c()
            // returns true and KeyboardSelectEnabled is set; selectAll is dispatched only if
            // SelectAll returned at least one element.
            if(e.Key == Key.A && ZalmeNia.Core.eval_a4.eval_c() && network.KeyboardSelectEnabled)
            {
                IList<IElement> elements = network.SelectAll();
                if(elements != null && elements.Count > 0)
                {
                    DispatchEvent("selectAll", null);
                }
            }
            else if(e.Key == Key.Delete && network.KeyboardRemoveEnabled)
            {
                // Delete removes the current selection, and removeElement is dispatched only when
                // at least one removed element comes back; a null or empty result dispatches
                // nothing.
                IList<IElement> elements = network.RemoveSelection();
                if(elements != null && elements.Count > 0)
                {
                    DispatchEvent("removeElement", null);
                }
            }
            else if(e.Key == Key.L && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
            {
                MessageBox.Show(ZalmeNia.Core.LicenseManager.GetLicenseText(), "ZalmeNia .Net " + Utils.VERSION + " License Information", MessageBoxButton.OK);
            }
        }



        /// <summary>
        /// Time of the last press that did not complete a double-click; null means the next press
        /// cannot complete one.
        /// </summary>
        private DateTime? lastTime = null;
		private void HandleMouseLeftButtonDown(Object sender, MouseButtonEventArgs e)
		{
            Boolean isDoubleClick;
            if(this.lastTime != null)
            {
                // A press counts as a double-click when it comes within
                // Defaults.DOUBLE_CLICK_MILLISECONDS of the stored press, with both sides compared
                // in ticks.
                isDoubleClick = DateTime.Now.Ticks - this.lastTime.Value.Ticks < Defaults.DOUBLE_CLICK_MILLISECONDS * TimeSpan.TicksPerMillisecond;
            }
            else
            {
                isDoubleClick = false;
            }

            if(isDoubleClick)
            {
                // Clearing after a double-click makes a third quick press count as a new single
                // click instead of a second double-click.
                this.lastTime = null;
            }
            else
            {
                this.lastTime = DateTime.Now;
            }

			IElement element = network.GetElement(e);
			if(element == null)
			{
                if(isDoubleClick)
                {
                    DispatchEvent("doubleClickBackground", e);

                    if(network.DoubleClickToUpSubNetwork)
                    {
                        // The upSubNetwork event is dispatched from the callback handed to
                        // UpSubNetwork, not straight after the call.
                        network.UpSubNetwork(network.SubNetworkAnimate, () =>
                        {
                            DispatchEvent("upSubNetwork", e);
                        });
                    }
                }
                else
                {
                    DispatchEvent("clickBackground", e);
                }
			}
			else
			{
                if(isDoubleClick)
                {
                	DispatchEvent("doubleClickElement", e, element);

                    // A Link that also implements ISubNetwork enters its subnetwork only when
                    // eval_a4.eval_c() returns false; otherwise its bundle is toggled. If it would
                    // enter but has no children and DoubleClickToEmptySubNetwork is off, nothing
                    // further happens, and the bundle is not toggled either.
                    if(element is Link && network.DoubleClickToLinkBundle)
                    {
                        if(element is ISubNetwork && network.DoubleClickToSubNetwork && !ZalmeNia.Core.eval_a4.eval_c())
                        {
                            if(network.DoubleClickToEmptySubNetwork || element.ChildrenCount != 0)
                            {
                                network.SetCurrentSubNetwork((ISubNetwork)element, network.SubNetworkAnimate, () => DispatchEvent("enterSubNetwork", e, element));
                            }
                        }
                        else
                        {
                            Link link = element as Link;
                            // bundleLink is dispatched only when ReverseBundleExpanded returns
                            // true.
                            if(link.ReverseBundleExpanded())
                            {
                                DispatchEvent("bundleLink", e, element);
                            }
                        }
                    }
                    else if(element is ISubNetwork && network.DoubleClickToSubNetwork)
                    {
                        if(network.DoubleClickToEmptySubNetwork || element.ChildrenCount != 0)
                        {
                            // enterSubNetwork is dispatched from the callback given to
                            // SetCurrentSubNetwork, not straight after the call.
                            network.SetCurrentSubNetwork((ISubNetwork) element, network.SubNetworkAnimate, () => DispatchEvent("enterSubNetwork", e, element));
                        }
                    }
                    else if(element is Group && network.DoubleClickToGroupExpand)
                    {
                        ((Group)element).ReverseExpanded();

                        DispatchEvent("expandGroup", e, element);
                    }
                }
                else
                {
                	DispatchEvent("clickElement", e, element);
                }
			}
		}
	}
}
