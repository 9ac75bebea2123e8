using System;
using System.Windows;
using System.Windows.Controls;
using ZalmeNia.Controls;
using ZalmeNia.Core;

namespace ZalmeNia.Network.UI
{
    /// <summary>
    /// Panel in logical coordinates. A child that measures itself (element UI, attachment,
    /// background) sits at its MeasuredRect, any other child at its Canvas.Left and Canvas.Top;
    /// the panel's desired size reaches the far edges of its visible children.
    /// </summary>
    public class GraphCanvas : Panel
    {
        protected override Size MeasureOverride(Size availableSize)
        {
            double width = 0;
            double height = 0;
            foreach (UIElement child in this.InternalChildren)
            {
                child.Measure(Consts.INFINITY_SIZE);
                if (child.Visibility == Visibility.Collapsed)
                {
                    continue;
                }
                Rect rect = GetChildRect(child);
                width = Math.Max(width, rect.Right);
                height = Math.Max(height, rect.Bottom);
            }
            return new Size(width, height);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            foreach (UIElement child in this.InternalChildren)
            {
                child.Arrange(GetChildRect(child));
            }
            return finalSize;
        }

        private static Rect GetChildRect(UIElement child)
        {
            IGraph graph = child as IGraph;
            Rect rect = graph == null ? eval_a4.eval_a(child) : graph.MeasuredRect;
            return rect.IsEmpty ? new Rect() : rect;
        }
    }
}
