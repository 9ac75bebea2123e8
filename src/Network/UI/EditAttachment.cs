/*
 * Rebuilds, on each measure, one white square handle per edit point of the element, and sets the
 * attachment rect to the union of those squares. The points come from exactly one case: a node, a
 * shape link, or a link UI with a control point.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Shapes;
using ZalmeNia.Core;

namespace ZalmeNia.Network.UI
{
    /// <summary>
    /// The handles the edit interaction handler hits: the points of a shape node or shape link,
    /// the eight resize handles of a node, and the control point of an adjustable link. Each is
    /// a square of side 2 * Network.EditPointSize centred on its point.
    /// </summary>
    public class EditAttachment : Attachment
    {
        public EditAttachment(ElementUI elementUI) : base(elementUI, false)
        {
        }

        public override void UpdateMeasure()
        {
            // Old handles are dropped first, so each measure shows the current points instead of
            // piling up.
            this.attachmentComponent.Children.Clear();
            IList<Point> points = new List<Point>();
            Node node = this.element as Node;
            if (node != null)
            {
                if (node is ShapeNode)
                {
                    foreach (Point point in ((ShapeNode)node).Points)
                    {
                        points.Add(point);
                    }
                }
                // Eight handles follow any shape points: the corners and edge midpoints. For x 10,
                // y 20, width 40, height 30 they are (10,20), (30,20), (50,20), (10,35), (50,35),
                // (10,50), (30,50), (50,50).
                double x = node.X, y = node.Y, width = node.Width, height = node.Height;
                points.Add(new Point(x, y));
                points.Add(new Point(x + width / 2, y));
                points.Add(new Point(x + width, y));
                points.Add(new Point(x, y + height / 2));
                points.Add(new Point(x + width, y + height / 2));
                points.Add(new Point(x, y + height));
                points.Add(new Point(x + width / 2, y + height));
                points.Add(new Point(x + width, y + height));
            }
            else if (this.element is ShapeLink)
            {
                foreach (Point point in ((ShapeLink)this.element).Points)
                {
                    points.Add(point);
                }
            }
            else if (this.elementUI is LinkUI && ((LinkUI)this.elementUI).ControlPoint != null)
            {
                points.Add(((LinkUI)this.elementUI).ControlPoint.Value);
            }
            double size = this.Network.EditPointSize;
            Rect bounds = Rect.Empty;
            foreach (Point point in points)
            {
                // With size 3, point (10,20) gives the square from (7,17) to (13,23).
                Rect rect = new Rect(point.X - size, point.Y - size, size * 2, size * 2);
                Rectangle handle = new Rectangle();
                handle.Fill = eval_a4.eval_c(Consts.COLOR_WHITE);
                handle.Stroke = eval_a4.eval_c(this.Network.EditLineColor);
                handle.StrokeThickness = this.Network.EditLineWidth;
                Utils.SetValueToControlRect(handle, rect);
                this.attachmentComponent.Children.Add(handle);
                bounds.Union(rect);
            }
            // With no points the union stays empty, so the rect falls back to a zero-size rect at
            // the hot spot.
            if (bounds.IsEmpty)
            {
                bounds = new Rect(this.elementUI.HotSpot, new Size(0, 0));
            }
            this.AttachmentRect = bounds;
        }
    }
}
