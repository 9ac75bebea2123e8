/*
 * Keeps a text block shown as the top child of a Network. The constructor calls Show at once, and
 * Show may be called again at any time: it sets the canvas and text block back to Visible and full
 * opacity, re-adds the canvas to the network if it was removed, and raises it to the top z-index.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZalmeNia.Network;
using ZalmeNia;
namespace ZalmeNia.Core
{
    internal class WatermarkCanvas : Canvas
    {
        private Network.Network network;
        internal TextBlock textBlock;

        public WatermarkCanvas(Network.Network network, TextBlock textBlock)
        {
            this.network = network;
            this.textBlock = textBlock;
            this.Show();
        }

        public void Show()
        {
            if (base.Visibility != Visibility.Visible)
            {
                base.Visibility = Visibility.Visible;
            }
            if (this.textBlock.Visibility != Visibility.Visible)
            {
                this.textBlock.Visibility = Visibility.Visible;
            }
            if (base.Opacity != 1.0)
            {
                base.Opacity = 1.0;
            }
            if (this.textBlock.Opacity != 1.0)
            {
                this.textBlock.Opacity = 1.0;
            }
            if (!this.network.Children.Contains(this))
            {
                this.network.Children.Add(this);
            }
            // The z-index is the last child position, so with 5 network children it becomes 4; it
            // is reset on every call because children may have been added since.
            base.SetValue(Panel.ZIndexProperty, this.network.Children.Count - 1);
            if (!base.Children.Contains(this.textBlock))
            {
                base.Children.Add(this.textBlock);
            }
        }
    }
}
