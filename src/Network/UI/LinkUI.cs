/*
 * Draws a link between network elements and caches the geometry derived from it. LinkPoints builds
 * the polyline once through CreateLinkPoints, which picks a routed, looped or bundled shape and
 * sets HotSpot, and stores the path length alongside. FromPoint, ToPoint and Angle cache their
 * values the same way, and Invalidate clears all of them. DrawBody turns the points into up to
 * three stacked strokes (the line, an outer border and a selection border), records the body
 * bounds and draws arrows. A link-handler attachment is added or removed depending on whether the
 * network supplies a label for the link.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using ZalmeNia.Core;

namespace ZalmeNia.Network.UI
{
    public class LinkUI : ElementUI
    {
        public LinkUI(Network network, Link link) : base(network, link)
        {
        }

        public Link Link
        {
            get
            {
                return this.element as Link;
            }
        }

        protected override bool IsEditable()
        {
            // Editing is offered only when ControlPoint returns a value for this link.
            return Link != null && ControlPoint != null;
        }

        protected override Rect CreateBodyRect()
        {
            // The body is a 2x2 square centred on HotSpot: a HotSpot at (50,30) gives a rect from
            // (49,29) to (51,31).
            Point point = HotSpot;
            return new Rect(point.X - 1, point.Y - 1, 2, 2);
        }

        public override void CheckAttachments()
        {
            base.CheckAttachments();
            CheckLinkHandlerAttachment();
        }

        #region LinkPoints
        IList<Object> linkPoints = null;
        public IList<Object> LinkPoints
        {
            get
            {
                if (linkPoints == null)
                {
                    // Built on the first read after an Invalidate. LineLength is computed in the
                    // same step, so it reflects the last built points and is not updated until
                    // LinkPoints is read again.
                    this.linkPoints = CreateLinkPoints();
                    LineLength = GeometryUtil.GetPathLength(linkPoints);
                }
                return linkPoints;
            }
        }

        public double LineLength
        {
            get;
            private set;
        }
        #endregion LinkPoints

        #region Invalidate&CheckAttachments
        public override void Invalidate(bool checkAttachments)
        {
            // Caches are cleared before the base call, so anything the base does reads points,
            // endpoints and angle rebuilt from the current state.
            this.linkPoints = null;

            this.fromPoint = null;
            this.toPoint = null;

            this.angle = double.NaN;
            
            base.Invalidate(checkAttachments);
        }

        LinkHandlerAttachment linkHandlerAttachment = null;
        protected virtual void CheckLinkHandlerAttachment()
        {
            // At most one attachment is kept: a non-empty label adds it once, and a null or empty
            // label removes it.
            String label = network.GetLinkHandlerLabel(this.Link);
            if (label != null && label != String.Empty)
            {
                if (this.linkHandlerAttachment == null)
                {
                    this.linkHandlerAttachment = new LinkHandlerAttachment(this);
                    AddAttachment(this.linkHandlerAttachment);
                }
            }
            else
            {
                if (this.linkHandlerAttachment != null)
                {
                    RemoveAttachment(this.linkHandlerAttachment);
                    this.linkHandlerAttachment = null;
                }
            }
        }
        #endregion Invalidate&CheckAttachments

        #region UpdateMeasure
        protected override void UpdateMeasure()
        {
            this.DrawBody();
        }

        protected virtual void DrawBody()
        {
            IList<Object> points = this.LinkPoints;
            // Without points, as for a looped link whose source has no UI, nothing is drawn and no
            // body bounds are added.
            if (points == null || points.Count == 0)
            {
                return;
            }
            Color color = this.GetDyeColor("link.color");
            double width = this.element.GetStyle<Double>("link.width");
            String selectStyle = this.element.GetStyle<String>("select.style");
            PenLineJoin lineJoin = this.element.GetStyle<PenLineJoin>("link.joint.style");
            PenLineCap lineCap = this.element.GetStyle<PenLineCap>("link.caps.style");
            double process = this.element.GetStyle<Double>("outer.width") * 2;
            IList<double> dashArray = this.element.GetStyle<IList<double>>("link.pattern");


            // Tracks the widest stroke drawn, starting from the line width.
            double bodyRectEnlargeLength = width;
            Object outlineColor = null;
            // outlineColor stays null unless outer.style is border; the later is-Color checks skip
            // the outer stroke when OuterColor is not a Color.
            if (this.element.GetStyle<String>("outer.style") == "border")
            {
                outlineColor = this.OuterColor;
            }
            // The selection border is added first, so it lies under the other strokes, and only
            // when no edit attachment is shown. Example: width 2, select.width 3 and outer.width 1
            // with a border outer style give selectWidth 2 + 6 - 1 + 2 = 9.
            if (this.EditAttachment == null && selectStyle == "border" && network.IsSelected(this.element))
            {
                double selectWidth = width + this.element.GetStyle<Double>("select.width") * 2 - 1;
                if (outlineColor is Color)
                {
                    selectWidth += process;
                }
                if (bodyRectEnlargeLength < selectWidth)
                {
                    bodyRectEnlargeLength = selectWidth;
                }
                Color selectColor = network.GetSelectColor(this.element);
                PenLineJoin selectLineJoin = this.element.GetStyle<PenLineJoin>("select.joint.style");
                PenLineCap selectLineCap = this.element.GetStyle<PenLineCap>("select.caps.style");
                Geometry selectGeometry = eval_a4.eval_a(points);
                AddComponent(eval_a4.eval_a(selectWidth, selectColor, selectLineCap, selectLineJoin, selectGeometry, dashArray));
            }

            if (outlineColor is Color)
            {
                // The outer stroke is the line width plus twice outer.width; in the example above
                // that is 2 + 2 = 4, which is less than 9, so the enlargement stays 9.
                process += width;
                if (bodyRectEnlargeLength < process)
                {
                    bodyRectEnlargeLength = process;
                }
                PenLineJoin lineJoin2 = this.element.GetStyle<PenLineJoin>("outer.joint.style");
                PenLineCap lineCap2 = this.element.GetStyle<PenLineCap>("outer.caps.style");
                Geometry currentGeometry = eval_a4.eval_a(points);
                AddComponent(eval_a4.eval_a(process, (Color)outlineColor, lineCap2, lineJoin2, currentGeometry, dashArray));
            }
            {
                // The main line is added last among the strokes so it sits on top; all three
                // strokes use the same dash pattern.
                Geometry geometry = eval_a4.eval_a(points);
                AddComponent(eval_a4.eval_a(width, color, lineCap, lineJoin, geometry, dashArray));
            }
            {
                // Bounds are inflated by half the widest stroke plus one, so a widest stroke of 9
                // gives 5.5 on each side.
                bodyRectEnlargeLength = bodyRectEnlargeLength / 2 + 1;
                Geometry geometry = eval_a4.eval_a(points);
                Rect bodyRect = geometry.Bounds;
                bodyRect.Inflate(bodyRectEnlargeLength, bodyRectEnlargeLength);
                this.AddBodyBounds(bodyRect);
            }

            // Arrows are drawn after the body, from the same points.
            LinkPathHelper.DrawArrows(this, points);
        }
        #endregion UpdateMeasure

        #region LinkInfo
        public Point GetFromPosition(double xoffset, double yoffset)
        {
            // Reads the linkPoints field rather than the LinkPoints property, so it relies on the
            // points having been built since the last Invalidate.
            eval_i point = GeometryUtil.GetPositionOnPath(linkPoints, true, xoffset, yoffset);
            return point.eval_a();
        }

        public Point GetToPosition(double xoffset, double yoffset)
        {
            eval_i point = GeometryUtil.GetPositionOnPath(linkPoints, false, xoffset, yoffset);
            return point.eval_a();
        }
        
        Point? fromPoint = null;
        public Point FromPoint
        {
            get
            {
                if (fromPoint == null)
                {
                    this.fromPoint = LinkPathHelper.GetFromPoint(this);
                }
                // LinkPathHelper.GetFromPoint always returns a point, so the cache is set here.
                return fromPoint.Value;
            }
        }

        Point? toPoint = null;
        public Point ToPoint
        {
            get
            {
                if (toPoint == null)
                {
                    // Cached like FromPoint and cleared by Invalidate.
                    this.toPoint = LinkPathHelper.GetToPoint(this);
                }
                return toPoint.Value;
            }
        }

        protected virtual IList<Object> CreateLinkPoints()
        {
            IList<Object> linkPoints = new List<Object>();

            String type = this.element.GetStyle<String>("link.type");

            // Routed links (orthogonal, extend, flexional) take their own route and skip the loop
            // and curve handling below.
            if (LinkRouterHelper.IsRoutedLink(Link))
            {
                return LinkRouterHelper.GetPoints(this, type);
            }

            if (Link.IsLooped())
            {
                // A looped link is drawn around its source element's body. Without that element's
                // UI there is no shape, and null is returned; because null is not cached, the
                // points are rebuilt on every read.
                ElementUI fromUI = network.GetElementUI(Link.FromAgent);
                if (fromUI == null)
                {
                    return null;
                }
                this.HotSpot = LinkPathHelper.CreateLoopedPoints(this, fromUI.BodyRect, linkPoints);
            }
            else if (type == "arc" || type == "parallel" || type == "triangle")
            {
                // Bundle types take their endpoints from FromPoint and ToPoint, so reading them
                // here fills those caches too.
                this.HotSpot = LinkPathHelper.CreateBundlePoints(this, type, FromPoint, ToPoint, linkPoints);
            }
            else
            {
                // Any other link.type is rejected here; a subclass has to override this method
                // to support it.
                throw new Exception("Can not resolve link type '" + type + "'");
            }
            return linkPoints;
        }
        #endregion LinkInfo

        #region GetPoint
        public Point? ControlPoint
        {
            get
            {
                return LinkRouterHelper.GetControlPoint(Link, this);
            }
            set
            {
                // A null value and a link type without control points are both ignored. Otherwise
                // the point is stored through LinkRouterHelper with the current end rects, either
                // of which may be null.
                if (value == null)
                {
                    return;
                }
                String type = this.Link.GetStyle<String>("link.type");
                if (!LinkRouterHelper.HasControlPointType(type))
                {
                    return;
                }
                Rect? fromBounds = LinkRouterHelper.GetFromRect(this);
                Rect? toBounds = LinkRouterHelper.GetToRect(this);
                LinkRouterHelper.SetControlPoint((Point)value, fromBounds, toBounds, type, this.Link);
            }
        }
        #endregion GetPoint

        #region Angle
        double angle = double.NaN;
        public double Angle
        {
            get
            {
                // Computed once and cached. For orthogonal links the angle is snapped to the
                // nearest multiple of π/2: a raw 1.2 radians gives 1.2 / 1.571 ≈ 0.76, which
                // rounds to 1, so the angle becomes π/2.
                if (Double.IsNaN(angle))
                {
                    String type = this.Link.GetStyle<String>("link.type");
                    if (type == "orthogonal")
                    {
                        double value = GeometryUtil.Angle(this.FromPoint, this.ToPoint) / (Math.PI / 2);
                        this.angle = Math.Round(value) * (Math.PI / 2);
                    }
                    else
                    {
                        this.angle = GeometryUtil.Angle(this.FromPoint, this.ToPoint);
                    }
                }
                // A NaN result is reported as 0; because the cache stays NaN, it is recomputed on
                // the next read.
                return Double.IsNaN(angle) ? 0 : angle;
                
            }
        }
        #endregion Angle
    }
}
