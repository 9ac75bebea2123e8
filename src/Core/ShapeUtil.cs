using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using ZalmeNia.Network.UI;

namespace ZalmeNia.Core
{
    /// <summary>
    /// Builds the vector shapes of nodes, groups and shape nodes from their styles.
    /// </summary>
    internal static class ShapeUtil
    {
        /// <summary>
        /// The path through the points, cut into segments as the segment names say ("moveTo",
        /// "lineTo", "quadTo", "cubicto"), closed when "shapenode.closed" is on, filled and
        /// outlined as Utils.CreateStyleMarker does. rect becomes the bounds of the path.
        /// </summary>
        internal static Path GetShapePath(IList<Point> points, IList<string> segments, IElement element, Color? fillColor, ref Rect rect, string prefix, bool inflate)
        {
            PathGeometry geometry = (PathGeometry)eval_a4.eval_a(points, segments);
            if (element.GetStyle<bool>("shapenode.closed"))
            {
                foreach (PathFigure figure in geometry.Figures)
                {
                    figure.IsClosed = true;
                }
            }
            // The marker brings the fill and outline of the styles; its shape gives way to the
            // path through the points.
            rect = geometry.Bounds;
            Path path = Utils.CreateStyleMarker(element, fillColor, ref rect, prefix, inflate);
            path.Data = geometry;
            return path;
        }

        /// <summary>
        /// The control points of the curve segments: the points a "quadTo" or "cubicto" segment
        /// takes before its end point.
        /// </summary>
        internal static IList<Point> GetHandles(IList<Point> points, IList<string> segments)
        {
            IList<Point> handles = new List<Point>();
            if (segments == null)
            {
                return handles;
            }
            int index = 0;
            foreach (string segment in segments)
            {
                int count = segment == Consts.SEGMENT_CUBICTO ? 3 : segment == Consts.SEGMENT_QUADTO ? 2 : 1;
                for (int i = 0; i < count - 1 && index + i < points.Count; i++)
                {
                    handles.Add(points[index + i]);
                }
                index += count;
            }
            return handles;
        }

        /// <summary>
        /// While the element is edited, marks each control point with a small circle, since those
        /// points lie off the drawn path.
        /// </summary>
        internal static void DrawHandles(ElementUI elementUI, IList<Point> handles)
        {
            if (elementUI.EditAttachment == null)
            {
                return;
            }
            double size = elementUI.Network.EditPointSize;
            foreach (Point handle in handles)
            {
                Ellipse ellipse = new Ellipse();
                ellipse.Stroke = eval_a4.eval_c(elementUI.Network.EditLineColor);
                ellipse.StrokeThickness = elementUI.Network.EditLineWidth;
                Utils.SetValueToControlRect(ellipse, new Rect(handle.X - size, handle.Y - size, size * 2, size * 2));
                elementUI.AddComponent(ellipse);
            }
        }
    }
}
