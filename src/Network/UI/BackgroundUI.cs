/*
 * A layout panel, ignored by hit testing, that shows the background image of the network's current
 * view. Invalidate sets a flag and asks this panel and a GraphCanvas parent to measure and arrange
 * again. The next MeasureOverride then refreshes the network's background brush. It reads the
 * image and its alpha from the current subnetwork's style, or from the element box when no
 * subnetwork is open. It sizes itself to the image asset. ArrangeOverride places the image at the
 * origin with that size.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using ZalmeNia.Controls;
using System.Collections.Generic;
using System.Windows.Media.Animation;
using System.Xml.Serialization;
using ZalmeNia.Core;

namespace ZalmeNia.Network.UI
{
    public class BackgroundUI : Panel, IGraph
    {
        private FrameworkElement component;
        private IImageAsset lastImageAsset;
        private readonly Network network;
        private bool invalidateFlag = true;

        public Rect MeasuredRect { get; set; }

        public BackgroundUI(Network network)
        {
            this.network = network;
            this.IsHitTestVisible = false;
        }

        public Network Network
        {
            get
            {
                return network;
            }
        }

        public void Invalidate()
        {
            invalidateFlag = true;
            InvalidateMeasure();
            InvalidateArrange();
            GraphCanvas gc = Parent as GraphCanvas;
            if (gc != null)
            {
                gc.InvalidateMeasure();
                gc.InvalidateArrange();
            }
        }

        protected sealed override Size MeasureOverride(Size availableSize)
        {
            // The image is rebuilt only after Invalidate; every other measure pass reuses
            // MeasuredRect.
            if (invalidateFlag)
            {
                invalidateFlag = false;
                if (component != null)
                {
                    // The old component is detached before rebuilding, so the Add below never
                    // holds it twice.
                    Children.Remove(component);
                }
                network.UpdateBackgroundBrush();
                IStyle style = null;
                if (network.CurrentSubNetwork == null)
                {
                    style = network.ElementBox;
                }
                else
                {
                    style = network.CurrentSubNetwork;
                }
                string image = style.GetStyle<String>("background.image");
                IImageAsset asset = Utils.GetImageAsset(image);
                if (asset != null)
                {
                    // The same asset keeps its existing component; a new one is created only when
                    // the asset changes.
                    if (lastImageAsset != asset)
                    {
                        lastImageAsset = asset;
                        component = asset.CreateComponent();
                    }
                    component.Opacity = style.GetStyle<double>("background.image.alpha");
                    Children.Add(component);
                    MeasuredRect = new Rect(0, 0, asset.Width, asset.Height);
                }
                else
                {
                    // Without an image the panel measures as zero size.
                    MeasuredRect = new Rect(0, 0, 0, 0);
                }
            }
            Size size = new Size(MeasuredRect.Width, MeasuredRect.Height);
            if (component != null)
            {
                component.Measure(size);
            }
            return size;
        }

        protected sealed override Size ArrangeOverride(Size finalSize)
        {
            if (component != null)
            {
                // The size comes from the asset and ignores finalSize, so the image is neither
                // stretched nor clipped to the space offered.
                component.Arrange(new Rect(0, 0, MeasuredRect.Width, MeasuredRect.Height));
            }
            return new Size(MeasuredRect.Width, MeasuredRect.Height);
        }
    }
}
