/*
 * Draws a shape node as a vector path built from its points and segments, with an optional fill
 * and handles, and maps x/y offsets to points on that path. DrawDefaultContent builds the path,
 * adds it and its bounds as components, then draws the handles. GetFromPosition and GetToPosition
 * run the same GeometryUtil lookup and differ only in the boolean flag they pass.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Shapes;
using System.Windows.Media;

using ZalmeNia.Core;

namespace ZalmeNia.Network.UI
{
    public class ShapeNodeUI : NodeUI
    {

        //-------------------------------------------------------------

        public ShapeNodeUI(Network network, ShapeNode shapNode) : base(network, shapNode)
        {
        }//end ctor

        //-------------------------------------------------------------

        public ShapeNode ShapeNode
        {
            // Uses an "as" cast, so this yields null when the element is not a ShapeNode.
            get { return element as ShapeNode; }
        }//end ShapeNode()

        //-------------------------------------------------------------

        protected override void DrawDefaultContent()
        {
            ShapeNode shapeNode = (ShapeNode)Node;

            // With fewer than two points there is no path, so nothing is added: no body bounds and
            // no handles.
            if (shapeNode.Points.Count < 2)
            {
                return;
            }

            Rect r = BodyRect;

            // Stays null unless the "vector.fill" style is true; a set InnerColor then takes
            // priority over the "vector.fill.color" style.
            Color? fillColor = null;
            if (element.GetStyle<bool>("vector.fill"))
            {
                if (InnerColor != null)
                {
                    fillColor = InnerColor;
                }
                else
                {
                    fillColor = element.GetStyle<Color>("vector.fill.color");
                }
            }

            // r is passed by ref, so GetShapePath may change it, and the changed rectangle is what
            // AddBodyBounds receives below.
            Path path = ShapeUtil.GetShapePath(shapeNode.Points, shapeNode.Segments,
                element, fillColor, ref r, "vector", true);
            AddComponent(path);

            AddBodyBounds(r);

            ShapeUtil.DrawHandles(this, ShapeUtil.GetHandles(shapeNode.Points, shapeNode.Segments));
        }//end DrawDefaultContent()

        //-------------------------------------------------------------

        public Point GetFromPosition(double xoffset, double yoffset)
        {
            eval_i pos = GeometryUtil.GetPositionOnPath(
                this.ShapeNode.Points, this.ShapeNode.Segments,
                true, xoffset, yoffset);
            // eval_a converts the path lookup result into the returned Point.
            return pos.eval_a();
        }//end GetFromPosition()

        //-------------------------------------------------------------

        public Point GetToPosition(double xoffset, double yoffset)
        {
            // Same lookup as GetFromPosition, but with the flag set to false.
            eval_i pos = GeometryUtil.GetPositionOnPath(
                this.ShapeNode.Points, this.ShapeNode.Segments,
                false, xoffset, yoffset);
            return pos.eval_a();
        }//end GetToPosition()


    }//end class


}//end namespace
