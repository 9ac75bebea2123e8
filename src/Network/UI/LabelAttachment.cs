/*
 * Shows the element's label text in a text block, placed by its label position style, with no
 * pointer and no fill.
 */
using System.Windows.Controls;
using System.Windows.Media;
using ZalmeNia.Core;

namespace ZalmeNia.Network.UI
{
    /// <summary>
    /// Shows the element's label (Network.GetLabel) at the "label.position" of its UI, in the
    /// "label.font" and "label.color" styles.
    /// </summary>
    public class LabelAttachment : BasicAttachment
    {
        private readonly TextBlock textBlock = new TextBlock();

        public LabelAttachment(ElementUI elementUI, bool showInAttachmentCanvas) : base(elementUI, showInAttachmentCanvas)
        {
            this.Content = this.textBlock;
        }

        protected override void UpdateContent()
        {
            // The font and colour styles are fetched again on each update.
            eval_a4.eval_a(this.textBlock, this.Network.GetLabel(this.element), this.element.GetStyle<FontFamily>("label.font"), this.element.GetStyle<Color>("label.color"));
        }

        public override string Position
        {
            // Read from the style on every access, so the position follows the current style
            // value.
            get { return this.element.GetStyle<string>("label.position"); }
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
