/*
 * Builds a horizontal row of image components from the names in the element's "icons.names" style,
 * rebuilding it on each UpdateContent call, and shows it with no pointer and no fill.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using ZalmeNia.Core;

namespace ZalmeNia.Network.UI
{
    /// <summary>
    /// A row of the images that the "icons.names" style names, above the left edge of the
    /// element's UI. Names with no registered image are skipped.
    /// </summary>
    public class IconsAttachment : BasicAttachment
    {
        private readonly StackPanel panel = new StackPanel();

        public IconsAttachment(ElementUI elementUI, bool showInAttachmentCanvas) : base(elementUI, showInAttachmentCanvas)
        {
            this.panel.Orientation = Orientation.Horizontal;
            this.Content = this.panel;
        }

        protected override void UpdateContent()
        {
            // Clearing first drops icons whose names left the style; a null style leaves the row
            // empty.
            this.panel.Children.Clear();
            IList<string> names = this.element.GetStyle<IList<string>>("icons.names");
            if (names == null)
            {
                return;
            }
            // The order of the names sets the order of the icons along the row.
            foreach (string name in names)
            {
                // Each name is looked up on its own, so one missing image does not affect the
                // others.
                IImageAsset imageAsset = Utils.GetImageAsset(name);
                if (imageAsset != null)
                {
                    System.Windows.FrameworkElement component = imageAsset.CreateComponent();
                    // Each component takes its asset's own size.
                    component.Width = imageAsset.Width;
                    component.Height = imageAsset.Height;
                    this.panel.Children.Add(component);
                }
            }
        }

        public override string Position
        {
            get { return Consts.POSITION_TOPLEFT_TOPRIGHT; }
        }

        public override double PointerLength
        {
            get { return 0; }
        }

        public override bool Fill
        {
            get { return false; }
        }
    }
}
