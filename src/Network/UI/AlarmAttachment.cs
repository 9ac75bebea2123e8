/*
 * Shows the element's alarm label in a text block at the UI's hot spot, on a fill taken from the
 * most severe severity that has new alarms. UpdateContent works out that colour and stores it, and
 * FillColor only returns the stored value, so it reports the colour from the last UpdateContent
 * call.
 */
using System.Windows.Controls;
using System.Windows.Media;
using ZalmeNia.Core;

namespace ZalmeNia.Network.UI
{
    /// <summary>
    /// A balloon pointing at the hot spot of the element's UI, showing Network.GetAlarmLabel on
    /// the colour of the element's highest new alarm.
    /// </summary>
    public class AlarmAttachment : BasicAttachment
    {
        private readonly TextBlock textBlock = new TextBlock();
        /// <summary>
        /// Holds the default fill until UpdateContent picks an alarm colour.
        /// </summary>
        private Color fillColor = Defaults.ATTACHMENT_FILL_COLOR;

        public AlarmAttachment(ElementUI elementUI, bool showInAttachmentCanvas) : base(elementUI, showInAttachmentCanvas)
        {
            this.Content = this.textBlock;
        }

        protected override void UpdateContent()
        {
            // Starts at null and stays null when no severity has any new alarm.
            AlarmSeverity highest = null;
            foreach (AlarmSeverity severity in AlarmSeverity.Severities)
            {
                if (this.element.AlarmState.GetNewAlarmCount(severity) > 0 && AlarmSeverity.Compare(severity, highest) > 0)
                {
                    highest = severity;
                }
            }
            Color? color = Network.GetAlarmColor(highest);
            this.fillColor = color == null ? Defaults.ATTACHMENT_FILL_COLOR : color.Value;
            eval_a4.eval_a(this.textBlock, this.Network.GetAlarmLabel(this.element), this.textBlock.FontFamily, Consts.COLOR_BLACK);
        }

        public override string Position
        {
            get { return Consts.POSITION_HOTSPOT; }
        }

        public override Color FillColor
        {
            get { return this.fillColor; }
        }
    }
}
