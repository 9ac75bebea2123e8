/*
 * Draws a rotatable node, turning its component with the node's transform and shifting it so the
 * rotated image's bounds start at the node's position.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ZalmeNia;

namespace ZalmeNia.Network.UI
{
    public class RotatableNodeUI : NodeUI
    {
        protected RotatableNode rotatableNode;
        public RotatableNodeUI(Network network, RotatableNode rotatableNode) : base(network, rotatableNode)
        {
            this.rotatableNode = rotatableNode;
        }

        protected override bool IsEditable()
        {
            return false;
        }
        protected override void DrawDefaultContent()
        {
	    base.DrawDefaultContent();
	    if (component != null)
	    {
	        component.RenderTransform = rotatableNode.RotateTransform;
                IImageAsset imageAsset = Utils.GetImageAsset(Node.Image);
                Rect bodyRect = BodyRect;
                double width = imageAsset == null ? Defaults.NODE_WIDTH : imageAsset.Width;
                double height = imageAsset == null ? Defaults.NODE_HEIGHT : imageAsset.Height;
                // Subtracting the offset of the rotated box's bounds puts their top-left at
                // Node.X, Node.Y. Example: a 40 by 20 image turned 90 degrees about (20, 10) has
                // bounds at (10, -10), so Left is X - 10 and Top is Y + 10.
                Rect transRect = rotatableNode.RotateTransform.TransformBounds(new Rect(0, 0, width, height));          
                component.SetValue(Canvas.LeftProperty, Node.X - transRect.X);
                component.SetValue(Canvas.TopProperty, Node.Y - transRect.Y);
                component.SetValue(FrameworkElement.WidthProperty, width);
                component.SetValue(FrameworkElement.HeightProperty, height);		
	    }
        }
    }
}
