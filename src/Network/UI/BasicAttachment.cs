/*
 * Lays out and draws a callout: a rounded rectangle around optional content, with an optional
 * triangular pointer whose tip sits on an anchor point found by Network.GetPosition. UpdateMeasure
 * drives each pass: it calls the UpdateContent hook, re-measures the content at its natural size,
 * then has CalculateMeasure compute roundRect, the three pointer points and AttachmentRect. It
 * then builds, updates or removes the filled Path and centres, and may rotate, the content inside
 * roundRect. The virtual properties supply sizes, offsets, paddings, direction and colours from
 * Defaults, and are read again on every pass. The Path and its geometry objects are created once
 * when Fill turns true, reused while it stays true, and dropped when it turns false.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using ZalmeNia.Core;

namespace ZalmeNia.Network.UI {

    public abstract class BasicAttachment : Attachment {

        /// <summary>
        /// Same as the two-argument constructor with showInAttachmentCanvas set to false.
        /// </summary>
        public BasicAttachment(ElementUI elementUI) : this(elementUI, false) { }

        private System.Windows.UIElement content;
        /// <summary>
        /// Holds the pointer triangle as tip (the anchor), then two base points PointerLength away
        /// from it; null when PointerLength is zero or less.
        /// </summary>
        private Point[] pointers;
        /// <summary>
        /// The callout body in canvas coordinates after paddings are applied; the fill geometry and
        /// the content placement both read it.
        /// </summary>
        private Rect roundRect = new Rect();

        /// <summary>
        /// These objects are created together on the first filled pass and set to null together
        /// when Fill turns false.
        /// </summary>
        private Path path;
        private GeometryGroup geometryGroup;
        private RectangleGeometry rectangleGeometry;
        private PathGeometry polyLineGeometry;
        private PathFigure figure;
        private PolyLineSegment segment;

        public BasicAttachment(ElementUI elementUI, bool showInAttachmentCanvas) : base(elementUI, showInAttachmentCanvas) { }

        /// <summary>
        /// Called first in UpdateMeasure, before the content is measured, so an override can set or
        /// replace Content and have the new content measured in the same pass.
        /// </summary>
        protected virtual void UpdateContent() { }

        /// <summary>
        /// Width adds one CornerRadius on each side so the rounded corners do not cut into the
        /// content, while the height is the content height only.
        /// </summary>
        private void CalculateMeasure() {
            this.roundRect.Width = this.ContentWidth + this.CornerRadius * 2;
            this.roundRect.Height = this.ContentHeight;
            double padding;
            Point position;
            double px;
            // Without a pointer, GetPosition is given the full body size and places the body
            // itself, so no triangle is produced.
            if (this.PointerLength <= 0) {
                Point p = this.Network.GetPosition(this.Position, this.ElementUI, new Size(this.roundRect.Width, this.roundRect.Height), this.XOffset, this.YOffset);
                this.roundRect.X = p.X;
                this.roundRect.Y = p.Y;
                this.pointers = null;
            } else {
                // With a pointer, the anchor is found for an empty size and the body is placed
                // relative to it from Direction.
                position = this.Network.GetPosition(this.Position, this.ElementUI, Consts.EMPTY_SIZE, this.XOffset, this.YOffset);
                // Body above with its right edge CornerRadius past the anchor. With anchor
                // (100,100), content 40x20, radius 5 and pointer length 10: width 50, X = 100 - 45
                // = 55, Y = 100 - 10 - 20 = 70.
                if (this.Direction == "aboveleft") {
                    this.roundRect.Y = position.Y - this.PointerLength - this.roundRect.Height;
                    this.roundRect.X = position.X - (this.roundRect.Width - this.CornerRadius);
                    // The base runs left by PointerWidth but stops at half a radius inside the
                    // body's left edge. With X = 55 and radius 5 the limit is 57.5, so a width of
                    // 10 gives 90 and a width of 60 is held at 57.5.
                    px = Math.Max(position.X - this.PointerWidth, this.roundRect.X + this.CornerRadius / 2);
                    this.pointers = new Point[] { position, new Point(px, position.Y - this.PointerLength), new Point(position.X, position.Y - this.PointerLength) };
                } else if (this.Direction == "aboveright") {
                    this.roundRect.Y = position.Y - this.PointerLength - this.roundRect.Height;
                    // Mirror of aboveleft: the body's left edge sits one CornerRadius left of the
                    // anchor, and the base is clamped half a radius inside the right edge.
                    this.roundRect.X = position.X - this.CornerRadius;
                    px = Math.Min(position.X + this.PointerWidth, this.roundRect.X + this.roundRect.Width - this.CornerRadius / 2);
                    this.pointers = new Point[] { position, new Point(position.X, position.Y - this.PointerLength), new Point(px, position.Y - this.PointerLength) };
                } else if (this.Direction == "belowleft") {
                    this.roundRect.Y = position.Y + this.PointerLength;
                    this.roundRect.X = position.X - (this.roundRect.Width - this.CornerRadius);
                    px = Math.Max(position.X - this.PointerWidth, this.roundRect.X + this.CornerRadius / 2);
                    this.pointers = new Point[] { position, new Point(position.X, position.Y + this.PointerLength), new Point(px, position.Y + this.PointerLength) };
                } else if (this.Direction == "belowright") {
                    this.roundRect.Y = position.Y + this.PointerLength;
                    this.roundRect.X = position.X - this.CornerRadius;
                    px = Math.Min(position.X + this.PointerWidth, this.roundRect.X + this.roundRect.Width - this.CornerRadius / 2);
                    this.pointers = new Point[] { position, new Point(px, position.Y + this.PointerLength), new Point(position.X, position.Y + this.PointerLength) };
                } else if (this.Direction == "leftabove") {
                    // In the four side directions px is a Y coordinate: the body's bottom edge
                    // sits CornerRadius below the anchor, and the base is clamped half a radius
                    // inside the top edge.
                    this.roundRect.Y = position.Y + this.CornerRadius - this.roundRect.Height;
                    this.roundRect.X = position.X - this.PointerLength - this.roundRect.Width;
                    px = Math.Max(position.Y - this.PointerWidth, this.roundRect.Y + this.CornerRadius / 2);
                    this.pointers = new Point[] { position, new Point(position.X - this.PointerLength, position.Y), new Point(position.X - this.PointerLength, px) };
                } else if (this.Direction == "leftbelow") {
                    this.roundRect.Y = position.Y - this.CornerRadius;
                    this.roundRect.X = position.X - this.PointerLength - this.roundRect.Width;
                    px = Math.Min(position.Y + this.PointerWidth, this.roundRect.Y + this.roundRect.Height - this.CornerRadius / 2);
                    this.pointers = new Point[] { position, new Point(position.X - this.PointerLength, px), new Point(position.X - this.PointerLength, position.Y) };
                } else if (this.Direction == "rightabove") {
                    this.roundRect.Y = position.Y + this.CornerRadius - this.roundRect.Height;
                    this.roundRect.X = position.X + this.PointerLength;
                    px = Math.Max(position.Y - this.PointerWidth, this.roundRect.Y + this.CornerRadius / 2);
                    this.pointers = new Point[] { position, new Point(position.X + this.PointerLength, px), new Point(position.X + this.PointerLength, position.Y) };
                } else if (this.Direction == "rightbelow") {
                    this.roundRect.Y = position.Y - this.CornerRadius;
                    this.roundRect.X = position.X + this.PointerLength;
                    px = Math.Min(position.Y + this.PointerWidth, this.roundRect.Y + this.roundRect.Height - this.CornerRadius / 2);
                    this.pointers = new Point[] { position, new Point(position.X + this.PointerLength, position.Y), new Point(position.X + this.PointerLength, px) };
                } else if (this.Direction == "above") {
                    // Centred above the anchor. The base half-width is the smaller of half the
                    // content width and half PointerWidth, so the triangle is never wider than the
                    // content.
                    this.roundRect.Y = position.Y - this.PointerLength - this.roundRect.Height;
                    this.roundRect.X = position.X - this.roundRect.Width / 2;
                    px = Math.Min(this.ContentWidth / 2, this.PointerWidth / 2);
                    this.pointers = new Point[] { position, new Point(position.X - px, position.Y - this.PointerLength), new Point(position.X + px, position.Y - this.PointerLength) };
                } else if (this.Direction == "below") {
                    this.roundRect.Y = position.Y + this.PointerLength;
                    this.roundRect.X = position.X - this.roundRect.Width / 2;
                    px = Math.Min(this.ContentWidth / 2, this.PointerWidth / 2);
                    this.pointers = new Point[] { position, new Point(position.X + px, position.Y + this.PointerLength), new Point(position.X - px, position.Y + this.PointerLength) };
                } else if (this.Direction == "left") {
                    this.roundRect.Y = position.Y - this.roundRect.Height / 2;
                    this.roundRect.X = position.X - this.PointerLength - this.roundRect.Width;
                    px = Math.Min(this.ContentHeight / 2, this.PointerWidth / 2);
                    // The base is pushed one unit further out, so the triangle overlaps the body
                    // edge instead of only touching it.
                    this.pointers = new Point[] { position, new Point(position.X - this.PointerLength - 1, position.Y + px), new Point(position.X - this.PointerLength - 1, position.Y - px) };
                } else if (this.Direction == "right") {
                    this.roundRect.Y = position.Y - this.roundRect.Height / 2;
                    this.roundRect.X = position.X + this.PointerLength;
                    px = Math.Min(this.ContentHeight / 2, this.PointerWidth / 2);
                    this.pointers = new Point[] { position, new Point(position.X + this.PointerLength + 1, position.Y - px), new Point(position.X + this.PointerLength + 1, position.Y + px) };
                } else {
                    // Direction is compared exactly and is case-sensitive, so any string outside
                    // the twelve handled here ends the layout pass with this exception.
                    throw new Exception("Can not resolve '" + this.Direction + "' attachment direction");
                }
            }
            // The uniform Padding is passed to eval_a4.eval_a on roundRect before the per-side
            // paddings are applied.
            padding = this.Padding;
            if (padding != 0) {
                eval_a4.eval_a(ref this.roundRect, padding, padding);
            }
            // The per-side paddings work on copies. Left and top move the origin and shrink the
            // size; right and bottom only shrink it. With X 55, width 50, left 4 and right 6, the
            // result is X 59, width 40.
            double tempX = this.roundRect.X, tempY = this.roundRect.Y, tempW = this.roundRect.Width, tempH = this.roundRect.Height;

            padding = this.PaddingLeft;
            if (padding != 0) {
                tempX += padding;
                tempW -= padding;
            }

            padding = this.PaddingRight;
            if (padding != 0) {
                tempW -= padding;
            }

            padding = this.PaddingTop;
            if (padding != 0) {
                tempY += padding;
                tempH -= padding;
            }

            padding = this.PaddingBottom;
            if (padding != 0) {
                tempH -= padding;
            }

            // If paddings shrink the width below zero, the span is flipped to the left of the
            // current X. Width -10 at X 59 becomes width 10 at X 49; the height is handled the
            // same way.
            if (tempW < 0) {
                tempW = -tempW;
                tempX -= tempW;
            }

            if (tempH < 0) {
                tempH = -tempH;
                tempY -= tempH;
            }

            this.roundRect.X = tempX;
            this.roundRect.Y = tempY;
            this.roundRect.Width = tempW;
            this.roundRect.Height = tempH;

            // Rect is a value type, so result is a separate copy and the rotation and union below
            // never change roundRect.
            Rect result = roundRect;
            double rotateAngle = this.RotateAngle;
            // For a rotated link label, the bounds become the transformed body, using the offset
            // of the body corner from the centre that GeometryUtil.GetPosition gives for Position.
            if (rotateAngle != 0) {
                Point center = GeometryUtil.GetPosition(this.Position, result.Width, result.Height);
                result = GeometryUtil.Transform(result, eval_a4.eval_a(rotateAngle, result.Left - center.X, result.Top - center.Y));
            }

            // The pointer points are not rotated. They are merged as they are, so the bounds also
            // cover the tip on the anchor.
            if (pointers != null) {
                foreach (Point pt in pointers) {
                    result.Union(pt);
                }
            }
            // AttachmentRect holds the outer bounds including the pointer, while roundRect keeps
            // only the body.
            this.AttachmentRect = result;
        }

        /// <summary>
        /// The order matters: the content must be measured before CalculateMeasure reads
        /// ContentWidth and ContentHeight, and the fill and placement steps below need the
        /// roundRect that CalculateMeasure produces.
        /// </summary>
        public override void UpdateMeasure() {
            this.UpdateContent();
            if (this.content != null) {
                // Clearing the position and size set on the previous pass lets Measure report the
                // natural size again; otherwise the old Width and Height would fix DesiredSize.
                this.content.ClearValue(System.Windows.Controls.Canvas.LeftProperty);
                this.content.ClearValue(System.Windows.Controls.Canvas.TopProperty);
                this.content.ClearValue(System.Windows.FrameworkElement.WidthProperty);
                this.content.ClearValue(System.Windows.FrameworkElement.HeightProperty);
                this.content.InvalidateMeasure();
                this.content.InvalidateArrange();
                // Measuring against an infinite size fills DesiredSize, which ContentWidth and
                // ContentHeight check first.
                this.content.Measure(Consts.INFINITY_SIZE);
            }
            this.CalculateMeasure();

            if (this.Fill) {
                // A closed polyline figure and the rounded rectangle share one GeometryGroup with
                // Nonzero fill, so where they overlap they fill as a single shape. It is inserted
                // at index 0 so it stays behind the content.
                if (path == null) {
                    path = new Path();
                    geometryGroup = new GeometryGroup();
                    rectangleGeometry = new RectangleGeometry();
                    polyLineGeometry = new PathGeometry();
                    figure = new PathFigure();
                    segment = new PolyLineSegment();

                    figure.IsClosed = true;
                    figure.Segments.Add(segment);
                    polyLineGeometry.Figures.Add(figure);

                    geometryGroup.FillRule = FillRule.Nonzero;
                    geometryGroup.Children.Add(rectangleGeometry);
                    geometryGroup.Children.Add(polyLineGeometry);
                    path.Data = geometryGroup;
                    attachmentComponent.Children.Insert(0, path);
                }
                rectangleGeometry.Rect = roundRect;
                rectangleGeometry.RadiusX = CornerRadius;
                rectangleGeometry.RadiusY = CornerRadius;

                // The segment points are rebuilt on every pass. When there is no pointer the
                // figure keeps only a start point, so no triangle is filled.
                segment.Points.Clear();
                // A non-null pointers array from CalculateMeasure always holds exactly three
                // points: the tip and two base points.
                if (pointers != null && pointers.Length > 0) {
                    figure.StartPoint = pointers[0];
                    segment.Points.Add(pointers[1]);
                    segment.Points.Add(pointers[2]);
                }

                path.Fill = eval_a4.eval_c(FillColor);
            } else if (path != null) {
                this.attachmentComponent.Children.Remove(path);
                path = null;
                geometryGroup = null;
                rectangleGeometry = null;
                polyLineGeometry = null;
                figure = null;
                segment = null;
            }

            if (this.content != null) {
                // The content is centred in roundRect rather than placed at its corner, because
                // the radius and the paddings make the body larger or smaller than the content.
                // For example, width 50 and content 40 at X 55 put the content at X 60.
                double tx = roundRect.X + (roundRect.Width - this.ContentWidth) / 2;
                double ty = roundRect.Y + (roundRect.Height - this.ContentHeight) / 2;
                Rect contentRect = new Rect(tx, ty, ContentWidth, ContentHeight);
                Utils.SetValueToControlRect((FrameworkElement)content, contentRect);

                double angle = this.RotateAngle;
                if (angle != 0) {
                    System.Windows.Media.RotateTransform rt = new System.Windows.Media.RotateTransform();
                    // RotateAngle is in radians, while RotateTransform expects degrees; the centre
                    // is the negated offset from GeometryUtil.GetPosition for Position.
                    Point center = GeometryUtil.GetPosition(Position, contentRect.Width, contentRect.Height);
                    rt.CenterX = -center.X;
                    rt.CenterY = -center.Y;
                    rt.Angle = angle * 180 / Math.PI;
                    content.RenderTransform = rt;
                } else {
                    // An upright label drops the rotation of an earlier pass.
                    content.ClearValue(System.Windows.UIElement.RenderTransformProperty);
                }
            }
        }

        /// <summary>
        /// The angle is non-zero only when the owner is a LinkUI and the element style
        /// "link.label.rotatable" is true; in that case it follows the link's own Angle.
        /// </summary>
        private double RotateAngle {
            get {
                if (elementUI is LinkUI && element.GetStyle<Boolean>("link.label.rotatable")) {
                    return (elementUI as LinkUI).Angle;
                }
                return 0;
            }
        }

        public Rect RoundRect {
            get {
                return this.roundRect;
            }
        }

        public System.Windows.UIElement Content {
            get {
                return this.content;
            }

            // Setting the same instance again does nothing, so the element is not removed and
            // re-added. Otherwise the old child is removed from attachmentComponent before the new
            // one is added.
            set {
                if (this.content == value) {
                    return;
                }
                if (this.content != null) {
                    this.attachmentComponent.Children.Remove(this.content);
                }
                this.content = value;
                if (this.content != null) {
                    this.attachmentComponent.Children.Add(this.content);
                }
            }
        }

        /// <summary>
        /// Width is taken from the first positive source: DesiredSize, then ActualWidth, then the
        /// declared Width. With no content, a default width still gives an empty callout a body.
        /// </summary>
        public virtual double ContentWidth {
            get {
                if (this.content != null) {
                    Size size = this.content.DesiredSize;
                    if (size.Width > 0) {
                        return this.content.DesiredSize.Width;
                    }
                    if (this.content is FrameworkElement) {
                        if (((FrameworkElement)content).ActualWidth > 0) {
                            return ((FrameworkElement)content).ActualWidth;
                        }
                        return ((FrameworkElement)content).Width;
                    }
                    return 0;
                }
                return Defaults.ATTACHMENT_CONTENT_WIDTH;
            }
        }

        /// <summary>
        /// Height uses the same fallback chain as ContentWidth.
        /// </summary>
        public virtual double ContentHeight {
            get {
                if (this.content != null) {
                    Size size = this.content.DesiredSize;
                    if (size.Height > 0) {
                        return this.content.DesiredSize.Height;
                    }
                    if (this.content is FrameworkElement) {
                        if (((FrameworkElement)content).ActualHeight > 0) {
                            return ((FrameworkElement)content).ActualHeight;
                        }
                        return ((FrameworkElement)content).Height;
                    }
                    return 0;
                }
                return Defaults.ATTACHMENT_CONTENT_HEIGHT;
            }
        }

        /// <summary>
        /// This and the properties below supply defaults that a subclass can override;
        /// CalculateMeasure and UpdateMeasure read them again on every pass.
        /// </summary>
        public virtual double CornerRadius {
            get {
                return Defaults.ATTACHMENT_CORNER_RADIUS;
            }
        }

        public virtual double PointerLength {
            get {
                return Defaults.ATTACHMENT_POINTER_LENGTH;
            }
        }

        public virtual double PointerWidth {
            get {
                return Defaults.ATTACHMENT_POINTER_WIDTH;
            }
        }

        public virtual string Position {
            get {
                return Defaults.ATTACHMENT_POSITION;
            }
        }

        public virtual double XOffset {
            get {
                return Defaults.ATTACHMENT_XOFFSET;
            }
        }

        public virtual double YOffset {
            get {
                return Defaults.ATTACHMENT_YOFFSET;
            }
        }

        public virtual double Padding {
            get {
                return Defaults.ATTACHMENT_PADDING;
            }
        }

        public virtual double PaddingLeft {
            get {
                return Defaults.ATTACHMENT_PADDING_LEFT;
            }
        }

        public virtual double PaddingRight {
            get {
                return Defaults.ATTACHMENT_PADDING_RIGHT;
            }
        }

        public virtual double PaddingTop {
            get {
                return Defaults.ATTACHMENT_PADDING_TOP;
            }
        }

        public virtual double PaddingBottom {
            get {
                return Defaults.ATTACHMENT_PADDING_BOTTOM;
            }
        }

        /// <summary>
        /// Must be one of the twelve strings handled in CalculateMeasure; any other value makes
        /// UpdateMeasure throw.
        /// </summary>
        public virtual string Direction {
            get {
                return Defaults.ATTACHMENT_DIRECTION;
            }
        }

        public virtual bool Fill {
            get {
                return Defaults.ATTACHMENT_FILL;
            }
        }

        public virtual System.Windows.Media.Color FillColor {
            get {
                return Defaults.ATTACHMENT_FILL_COLOR;
            }
        }

        public virtual string Gradient {
            get {
                return Defaults.ATTACHMENT_GRADIENT;
            }
        }

        public virtual System.Windows.Media.Color GradientColor {
            get {
                return Defaults.ATTACHMENT_GRADIENT_COLOR;
            }
        }
    }

}
