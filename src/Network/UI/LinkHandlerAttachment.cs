using System.Windows.Controls;
using ZalmeNia.Core;

namespace ZalmeNia.Network.UI
{
    /// <summary>
    /// Shows Network.GetLinkHandlerLabel (the link count of a collapsed bundle) on the hot spot
    /// of the link that stands for the bundle.
    /// </summary>
    public class LinkHandlerAttachment : BasicAttachment
    {
        private readonly TextBlock textBlock = new TextBlock();

        public LinkHandlerAttachment(LinkUI linkUI) : base(linkUI, false)
        {
            this.Content = this.textBlock;
        }

        protected override void UpdateContent()
        {
            eval_a4.eval_a(this.textBlock, this.Network.GetLinkHandlerLabel(((LinkUI)this.elementUI).Link), this.textBlock.FontFamily, Consts.COLOR_BLACK);
        }

        public override string Position
        {
            get { return Consts.POSITION_HOTSPOT; }
        }

        public override double PointerLength
        {
            get { return 0; }
        }
    }
}
