using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using ZalmeNia.Core;

namespace ZalmeNia.Network.UI
{
    /// <summary>
    /// The UI of a <see cref="Node"/>: its image, its vector shape, or both, as the
    /// "content.type" style says.
    /// </summary>
    public class NodeUI : ElementUI
    {
        /// <summary>
        /// The image component drawn by DrawDefaultContent, or null.
        /// </summary>
        protected FrameworkElement component;

        public NodeUI(Network network, Node node) : base(network, node)
        {
        }

        public Node Node
        {
            get { return this.element as Node; }
        }

        protected override Rect CreateBodyRect()
        {
            return this.Node.Rect;
        }

        protected override void UpdateMeasure()
        {
            this.DrawContent();
        }

        /// <summary>
        /// "none" draws nothing, "default" the image, "vector" the shape; "vector.default" draws
        /// the shape under the image and "default.vector" the image under the shape. The hot spot
        /// is the top-right anchor of the body's shape.
        /// </summary>
        protected virtual void DrawContent()
        {
            this.component = null;
            Rect r = this.BodyRect;
            string shape = NodeHelper.IsVectorContent(this.Node) ? this.element.GetStyle<string>("vector.shape") : Consts.SHAPE_RECTANGLE;
            this.HotSpot = GeometryUtil.GetCornerPoint(r.X, r.Y, r.Width, r.Height, shape);
            string contentType = this.element.GetStyle<string>("content.type");
            if (contentType == Consts.CONTENT_TYPE_VECTOR || contentType == Consts.CONTENT_TYPE_VECTOR_DEFAULT)
            {
                this.DrawVectorContent();
            }
            if (NodeHelper.IsDefaultContent(this.Node))
            {
                this.DrawDefaultContent();
            }
            if (contentType == Consts.CONTENT_TYPE_DEFAULT_VECTOR)
            {
                this.DrawVectorContent();
            }
        }

        /// <summary>
        /// The node's image, stretched over its bounds and dyed by the inner colour. An image name
        /// with no registered image draws nothing.
        /// </summary>
        protected virtual void DrawDefaultContent()
        {
            IImageAsset imageAsset = Utils.GetImageAsset(this.Node.Image);
            if (imageAsset == null)
            {
                return;
            }
            Rect r = this.BodyRect;
            this.component = imageAsset.CreateComponent();
            // An inner colour (the highest native alarm's) dyes the image.
            if (this.InnerColor != null)
            {
                Utils.DyeColor(this.component, this.InnerColor.Value);
            }
            Utils.SetValueToControlRect(this.component, r);
            this.AddComponent(this.component);
            this.AddBodyBounds(r);
        }

        /// <summary>
        /// The "vector.shape" shape over the node's bounds, filled unless "vector.fill" is off; an
        /// inner colour dyes the fill.
        /// </summary>
        protected virtual void DrawVectorContent()
        {
            Rect r = this.BodyRect;
            Color? fillColor = null;
            if (this.element.GetStyle<bool>("vector.fill"))
            {
                fillColor = this.GetDyeColor("vector.fill.color");
            }
            Path path = Utils.CreateStyleMarker(this.element, fillColor, ref r, "vector", true);
            this.AddComponent(path);
            this.AddBodyBounds(r);
        }
    }
}
