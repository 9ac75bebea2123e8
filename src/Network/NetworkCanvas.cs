/*
 * Panel that lays out the network's root canvas and any other children, with deferred updates to
 * element visibility and z-order. InvalidateElementVisibility and InvalidateElementIndex only set
 * a flag and request a new measure; MeasureOverride consumes those flags, then measures every
 * child with unlimited space. Both layout passes report the root canvas's desired size times the
 * zoom, enlarged to cover every other child's rectangle; arranging also enlarges it to at least
 * the network's actual size.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalmeNia.Network.UI;
namespace ZalmeNia.Network
{
    /// <summary>
    /// 包含ElementUI元素的容器．用于展示Element．
    /// </summary>
    public class NetworkCanvas : Panel
    {
        /// <summary>
        /// The owner whose root canvas, zoom, element box and UI maps drive every layout pass.
        /// </summary>
        private readonly Network network;
        
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="network">所属的拓扑图组件</param>
        public NetworkCanvas(Network network)
        {
            this.network = network;
            this.Margin = new Thickness(0);
            this.SetValue(Panel.BackgroundProperty, Utils.CreateSolidColorBrush(0xffffff));
        }

        /// <summary>
        /// 标记元素可见性需在下次测量时重新计算
        /// </summary>
        private bool invalidateElementVisibilityFlag;
        /// <summary>
        /// 标记元素索引需在下次测量时重新计算
        /// </summary>
        private bool invalidateElementIndexFlag;
        /// <summary>
        /// 标记元素索引无效，以便重新计算各元素的层次顺序
        /// </summary>
        public void InvalidateElementIndex()
        {
            // Only the first call before the next measure pass requests a measure; MeasureOverride
            // clears the flag when it rebuilds the z-order.
            if (!this.invalidateElementIndexFlag)
            {
                this.invalidateElementIndexFlag = true;
                this.InvalidateMeasure();
            }
        }

       /// <summary>
       ///  标记当前对象可见性无效
       /// </summary>
        public void InvalidateElementVisibility()
        {
            // Works like InvalidateElementIndex, but for the visibility pass in MeasureOverride.
            if (!this.invalidateElementVisibilityFlag)
            {
                this.invalidateElementVisibilityFlag = true;
                this.InvalidateMeasure();
            }
        }

        /// <summary>
        /// 标记背景无效
        /// </summary>
        public void InvalidateBackground()
        {
            // A current sub-network that is no longer in the element box is cleared instead of
            // drawing a background for it; otherwise only the background UI is invalidated.
            if ((network.CurrentSubNetwork != null) && !network.ElementBox.Contains(network.CurrentSubNetwork))
            {
                network.CurrentSubNetwork = null;
            }
            else
            {
                network.BackgroundUI.Invalidate();
            }
        }

        /// <summary>
        /// 排列根画布及其他子元素，结果大小不小于组件的实际大小
        /// </summary>
        /// <param name="finalSize">父元素提供的大小</param>
        /// <returns>排列后所需的大小</returns>
        protected sealed override Size ArrangeOverride(Size finalSize)
        {
            // The root canvas is arranged at its unscaled desired size; zoom affects only the size
            // reported back.
            network.RootCanvas.Arrange(new Rect(new Point(0, 0), network.RootCanvas.DesiredSize));

            Size result = network.RootCanvas.DesiredSize;
            // Example: a desired size of 400×300 at zoom 2 gives 800×600, and a network 1000 wide
            // then raises the width to 1000, so the panel fills the visible area.
            result.Width *= network.Zoom;
            result.Height *= network.Zoom;
            if (result.Width < network.ActualWidth)
            {
                result.Width = network.ActualWidth;
            }
            if (result.Height < network.ActualHeight)
            {
                result.Height = network.ActualHeight;
            }
            foreach (UIElement curr in this.Children)
            {
                if (curr != network.RootCanvas)
                {
                    // Each other child is arranged at the rectangle eval_a4.eval_a returns for it,
                    // and the result grows to reach that rectangle's right and bottom edges.
                    Rect newRect = Core.eval_a4.eval_a(curr);
                    curr.Arrange(newRect);
                    if (result.Width < newRect.X + newRect.Width)
                    {
                        result.Width = newRect.X + newRect.Width;
                    }
                    if (result.Height < newRect.Y + newRect.Height)
                    {
                        result.Height = newRect.Y + newRect.Height;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 按需更新元素可见性与层次索引，然后测量根画布及其他子元素
        /// </summary>
        /// <param name="availableSize">父元素提供的可用空间</param>
        /// <returns>计算得到的所需大小</returns>
        protected sealed override Size MeasureOverride(Size availableSize)
        {
            Size desiredSize;
            if (this.invalidateElementVisibilityFlag)
            {
                this.invalidateElementVisibilityFlag = false;
                foreach (ElementUI trav in this.network.ElementUIMap.Values)
                {
                    // Each ElementUI's visibility is recomputed from the network's rule for its
                    // element.
                    trav.SetVisible(this.network.IsVisible(trav.Element));
                }
            }
            if (this.invalidateElementIndexFlag)
            {
                this.invalidateElementIndexFlag = false;
                int attachementIndex = 0;
                // Layers are walked depth-first; the element index restarts at 0 for each layer,
                // while the attachment index keeps counting across layers because the numbered
                // attachments share one canvas. Example: layer A with a1 and a2 and layer B with
                // b1 gives a1=0, a2=1, b1=0, and one attachment each gets 0, 1, 2.
                this.network.ElementBox.LayerBox.ForEachByDepthFirst(delegate(ILayer layer)
                {
                    var layerUI = this.network.LayerMap[layer];
                    int index = 0;
                    this.network.ElementBox.ForEachByLayer(delegate(IElement element)
                    {
                        ElementUI ui;
                        this.network.ElementUIMap.TryGetValue(element, out ui);
                        // Elements with no UI are skipped and take no index.
                        if (ui != null)
                        {
                            Panel.SetZIndex(ui, index++);
                            foreach (Attachment trav in ui.Attachments)
                            {
                                // Only attachments placed on the shared attachment canvas are
                                // ordered here.
                                if (trav.Parent == this.network.AttachmentCanvas)
                                {
                                    Panel.SetZIndex(trav, attachementIndex++);
                                }
                            }
                        }
                    }, layer);
                });
            }
            // Unlimited space lets the root canvas report its full content extent instead of a
            // clipped size.
            this.network.RootCanvas.Measure(Consts.INFINITY_SIZE);

            desiredSize = this.network.RootCanvas.DesiredSize;
            desiredSize.Width *= this.network.Zoom;
            desiredSize.Height *= this.network.Zoom;

            // Matches the growth step in ArrangeOverride, but without the minimum of the network's
            // actual size, which applies only when arranging.
            foreach (UIElement trav in this.Children)
            {
                if (trav != this.network.RootCanvas)
                {
                    trav.Measure(Consts.INFINITY_SIZE);
                    Rect rect = Core.eval_a4.eval_a(trav);
                    if (desiredSize.Width < rect.X + rect.Width)
                    {
                        desiredSize.Width = rect.X + rect.Width;
                    }
                    if (desiredSize.Height < rect.Y + rect.Height)
                    {
                        desiredSize.Height = rect.Y + rect.Height;
                    }
                }
            }
            return desiredSize;
        }
    }
}
