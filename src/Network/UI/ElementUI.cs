/*
 * Renders one network element as a WPF panel made of a body canvas and a set of attachments
 * (label, alarm, icons, edit), which sit either in this panel's children or in the network's
 * shared attachment canvas. Property, selection and visibility changes call Invalidate, which
 * re-checks the attachments, sets invalidateFlag and invalidates layout here and in a GraphCanvas
 * parent. The next MeasureOverride, or ValidateNow, rebuilds colors, opacity, effects, tooltip and
 * body content, then unions the body bounds and attachment rectangles into MeasuredRect and
 * UnionRect. ArrangeOverride then places the attachments and the body, and runs UpdateArrange once
 * after each rebuild.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using ZalmeNia.Controls;
using ZalmeNia.Core;

namespace ZalmeNia.Network.UI
{
	public abstract class ElementUI : Panel, IGraph
	{
		/// <summary>
		/// Refreshed from the network on every measure rebuild; when it has a value and inner.style
		/// is "dye", GetDyeColor returns it instead of the style color.
		/// </summary>
		public Color? InnerColor { get; set; }

		public Color? OuterColor { get; set; }

		/// <summary>
		/// Body bounds plus the attachments kept in this panel; its size is both the measured and
		/// the arranged size of the panel.
		/// </summary>
		public Rect MeasuredRect { get; set; }

		/// <summary>
		/// MeasuredRect widened by the attachments shown in the shared attachment canvas.
		/// </summary>
		public Rect UnionRect { get; set; }

		/// <summary>
		/// Gives the origin of a zero-size rectangle when a rebuild finds no bounds at all.
		/// </summary>
		public Point HotSpot { get; set; }
        /// <summary>
        /// Starts true so that the first measure pass builds the content.
        /// </summary>
        internal bool invalidateFlag = true;
		private readonly IList<Attachment> attachments = new List<Attachment>();
		/// <summary>
		/// Filled by subclasses during UpdateMeasure and cleared at the start of each rebuild, so
		/// bounds never carry over between passes.
		/// </summary>
		private IList<Rect> bodyBounds = new List<Rect>();
		/// <summary>
		/// Inserted at child index 0 by the constructor, so attachments added later come after it
		/// in the children.
		/// </summary>
		protected readonly Canvas bodyComponent = new Canvas();
		private readonly TranslateTransform bodyTransform = new TranslateTransform();
		/// <summary>
		/// Set at the end of a measure rebuild so that ArrangeOverride calls UpdateArrange once for
		/// that rebuild.
		/// </summary>
		private bool invalidateArrangeFlag;
		/// <summary>
		/// Lazily filled by BodyRect and reset to null by every Invalidate.
		/// </summary>
		private Rect? bodyRect;
		/// <summary>
		/// Only meaningful when called from UpdateMeasure, because MeasureOverride clears these
		/// bounds before calling it.
		/// </summary>
		protected internal void AddBodyBounds(Rect rect)
		{
            this.bodyBounds.Add(rect);
		}

		/// <summary>
		/// Components added here are removed at the next rebuild, so UpdateMeasure must add them
		/// again each time.
		/// </summary>
		protected internal void AddComponent(UIElement component)
		{
			this.bodyComponent.Children.Add(component);
		}

		protected readonly IElement element;
		protected readonly Network network;
        private LabelAttachment labelAttachment;
        private AlarmAttachment alarmAttachment;
        private IconsAttachment iconsAttachment;
        private EditAttachment editAttachment;

        
        /// <summary>
        /// With InnerColor set and inner.style "dye", any styleProp yields InnerColor; otherwise
        /// the Color stored under styleProp is returned.
        /// </summary>
        protected Color GetDyeColor(string styleProp) {
            if (this.InnerColor != null
                && ((IStyle)this.element).GetStyle<string>("inner.style") == "dye")
            {
                return this.InnerColor.Value;
            }
            return ((IStyle) this.element).GetStyle<Color>(styleProp);

        }

        
		/// <summary>
		/// Invalidate(true) runs the attachment checks a second time; this adds nothing, because
		/// each check creates an attachment only while its field is null.
		/// </summary>
		public ElementUI(Network network, IElement element)
		{
            this.network = network;
            this.element = element;
			this.bodyComponent.RenderTransform = this.bodyTransform;
            this.Children.Insert(0, this.bodyComponent);
            this.CheckAttachments();
            this.Invalidate(true);
		}

		public IElement Element
		{
			get { return this.element; }
		}

		public Network Network
		{
			get { return this.network; }
		}

		public IList<Attachment> Attachments
		{
			get { return this.attachments; }
		}

		public LabelAttachment LabelAttachment
		{
			get { return this.labelAttachment; }
		}

		public AlarmAttachment AlarmAttachment
		{
			get { return this.alarmAttachment; }
		}

		public IconsAttachment IconsAttachment
		{
			get { return this.iconsAttachment; }
		}

		public EditAttachment EditAttachment
		{
			get { return this.editAttachment; }
		}

		

        /// <summary>
        /// Each check adds or removes at most one attachment to match the element's current state,
        /// so repeated calls are idempotent.
        /// </summary>
        public virtual void CheckAttachments() {
            this.CheckLabelAttachment();
            this.CheckAlarmAttachment();
            this.CheckIconsAttachment();
            this.CheckEditAttachment();
        }
        
		/// <summary>
		/// A null or empty label removes an existing label attachment; a non-empty one creates it
		/// only once.
		/// </summary>
		protected virtual void CheckLabelAttachment() {
			string label = this.network.GetLabel(this.element);
			if (label != null && !string.Empty.Equals(label)) {
				if (this.labelAttachment == null) {
					this.labelAttachment = new LabelAttachment(this, false);
					this.AddAttachment(this.labelAttachment);
				}
			}
			else if (this.labelAttachment != null) {
				this.RemoveAttachment(this.labelAttachment);
				this.labelAttachment = null;
			}
		}

        
		protected virtual void CheckAlarmAttachment() {
			string label = this.network.GetAlarmLabel(this.element);
			if (label != null && !string.Empty.Equals(label)) {
				if (this.alarmAttachment == null) {
					// Whether the alarm goes to the shared attachment canvas is set by a default
					// here, unlike the label and icons, which stay in this panel.
					this.alarmAttachment = new AlarmAttachment(this, Defaults.SHOW_ALARM_IN_ATTACHMENT_CANVAS);
					this.AddAttachment(this.alarmAttachment);
				}
			}
			else if (this.alarmAttachment != null) {
				this.RemoveAttachment(this.alarmAttachment);
				this.alarmAttachment = null;
			}
		}

        
		protected virtual void CheckIconsAttachment() {
			// An icons attachment exists only while the icons.names style holds at least one name.
			IList<string> names = ((IStyle) this.element).GetStyle<IList<string>>("icons.names");
			if (names != null && names.Count > 0) {
				if (this.iconsAttachment == null) {
					this.iconsAttachment = new IconsAttachment(this, false);
					this.AddAttachment(this.iconsAttachment);
				}
			}
			else if (this.iconsAttachment != null) {
				this.RemoveAttachment(this.iconsAttachment);
				this.iconsAttachment = null;
			}
		}

		protected virtual void CheckEditAttachment() {
			// Edit attachments are only managed for Node and Link (a link's control point, a shape
			// link's points). Other elements never gain or lose one here.
			if (this.element is Node || this.element is Link) {
				// All four conditions must hold: an edit handler exists, the element is selected,
				// the network allows editing it, and IsEditable on this panel returns true.
				if (this.network.HasEditInteractionHandler && this.network.SelectionModel.Contains(this.element)
				    && this.network.IsEditable(this.element) && this.IsEditable()) {
					if (this.editAttachment == null) {
						this.editAttachment = new EditAttachment(this);
						this.AddAttachment(this.editAttachment);
					}
				}
				else if (this.editAttachment != null) {
					this.RemoveAttachment(this.editAttachment);
					this.editAttachment = null;
				}
			}
		}

		/// <summary>
		/// Subclasses override this to refuse an edit attachment even when the network would allow
		/// one.
		/// </summary>
		protected virtual bool IsEditable() {
			return true;
		}

		protected internal virtual void HandlePropertyChange(PropertyChangeEvent<IElement> propertyChangeEvent) {
			this.Invalidate(true);
		}

		protected internal void HandleSelectionChange(SelectionChangeEvent<IElement> selectionChangeEvent) {
			this.Invalidate(true);
		}

		/// <summary>
		/// The parent GraphCanvas is invalidated too, because its layout depends on this panel's
		/// measured rectangles.
		/// </summary>
		public virtual void Invalidate(bool checkAttachments) {
			if (checkAttachments) {
				this.CheckAttachments();
			}
			this.invalidateFlag = true;
			this.InvalidateMeasure();
			this.InvalidateArrange();
            this.bodyRect = null;
			GraphCanvas gc = this.Parent as GraphCanvas;
			if (gc != null) {
				gc.InvalidateMeasure();
				gc.InvalidateArrange();
			}
		}

		/// <summary>
		/// Computed on first read after each Invalidate and cached until the next one.
		/// </summary>
		public Rect BodyRect
		{
			get
			{
                if (this.bodyRect == null) {
                    this.bodyRect = this.CreateBodyRect();
                }
                return this.bodyRect.Value;
			}
		}

		protected abstract Rect CreateBodyRect();

		/// <summary>
		/// Each attachment is detached from whichever parent actually holds it before it is
		/// disposed, and the list is emptied afterwards.
		/// </summary>
		public virtual void Dispose() {
			foreach (Attachment attachment in this.attachments) {
				if (attachment.Parent == this.network.AttachmentCanvas) {
					this.network.AttachmentCanvas.Children.Remove(attachment);
				}
				else {
					this.Children.Remove(attachment);
				}
				attachment.Dispose();
			}
			this.attachments.Clear();
		}

		/// <summary>
		/// Invalidate(false) avoids re-running the attachment checks, which are the usual callers
		/// of this method.
		/// </summary>
		protected void AddAttachment(Attachment attachment) {
			this.attachments.Add(attachment);
			if (attachment.ShowInAttachmentCanvas) {
				this.network.AttachmentCanvas.Children.Add(attachment);
			}
			else {
				this.Children.Add(attachment);
			}
			this.Invalidate(false);
		}

		/// <summary>
		/// Removal checks the attachment's actual parent rather than ShowInAttachmentCanvas to pick
		/// the collection to remove it from.
		/// </summary>
		protected void RemoveAttachment(Attachment attachment) {
			this.attachments.Remove(attachment);
			if (attachment.Parent == this.network.AttachmentCanvas) {
				this.network.AttachmentCanvas.Children.Remove(attachment);
			}
			else {
				this.Children.Remove(attachment);
			}
			attachment.Dispose();
			this.Invalidate(false);
		}

		/// <summary>
		/// Attachments in the shared canvas are not children of this panel, so they do not inherit
		/// its Visibility and must be switched one by one.
		/// </summary>
		internal void SetVisible(bool value) {
			Visibility newVisibility = value ? Visibility.Visible : Visibility.Collapsed;
			if (newVisibility == this.Visibility) {
                return;
            }
            this.Visibility = newVisibility;
            foreach (Attachment attachment in this.attachments) {
                if (attachment.ShowInAttachmentCanvas) {
                    attachment.Visibility = newVisibility;
                }
            }
            this.Invalidate(true);
		}

        
		/// <summary>
		/// Forces a rebuild outside a WPF layout pass; the size passed in does not matter, because
		/// MeasureOverride ignores availableSize.
		/// </summary>
		internal void ValidateNow() {
            if (this.invalidateFlag) {
                this.MeasureOverride(Consts.INFINITY_SIZE);
            }
		}

        protected abstract void UpdateMeasure();
        


		/// <summary>
		/// Sealed so that subclasses hook in through UpdateMeasure. Colors are fetched before
		/// CreateBodyEffect and UpdateMeasure, so both see this pass's InnerColor and OuterColor.
		/// </summary>
		protected sealed override Size MeasureOverride(Size availableSize) {
			if (invalidateFlag) {
				invalidateFlag = false;
				this.bodyBounds.Clear();
				this.bodyComponent.Children.Clear();
				this.InnerColor = this.network.GetInnerColor(this.element);
				this.OuterColor = this.network.GetOuterColor(this.element);
				this.Opacity = ((IStyle)this.element).GetStyle<double>("whole.alpha");
				this.Effect = CreateEffect();
				this.bodyComponent.Opacity = ((IStyle) element).GetStyle<double>("body.alpha");
				this.bodyComponent.Effect = CreateBodyEffect();
				string toolTip = this.network.GetToolTip(this.element);
				ToolTipService.SetToolTip(this, toolTip);
				this.UpdateMeasure();
				foreach (Attachment attachment in this.attachments) {
					attachment.UpdateAlpha();
					attachment.AttachmentComponent.Effect = attachment.CreateEffect();
					if (attachment.ShowInAttachmentCanvas) {
						attachment.Effect = this.Effect;
						ToolTipService.SetToolTip(attachment, toolTip);
					}
					attachment.UpdateMeasure();
				}

				// Starting from Rect.Empty, the first Union just takes that rectangle; for
				// example, Empty united with (0,0,10,10) gives (0,0,10,10).
				Rect rect = Rect.Empty;
				foreach (Rect bodyBound in this.bodyBounds) {
					rect.Union(bodyBound);
				}
                // rect is passed by reference with the body effect, so the call may change it
                // before the attachment rectangles are added.
                eval_a4.eval_a(ref rect, this.bodyComponent.Effect);
				foreach (Attachment attachment in this.Attachments) {
					if (!attachment.ShowInAttachmentCanvas) {
						rect.Union(attachment.AttachmentRect);
					}
				}
                eval_a4.eval_a(ref rect, this.Effect);
				// Fallback order: a Node's own Rect first, then a zero-size rectangle at HotSpot.
				if (rect == Rect.Empty) {
					if (this.element is Node) {
                        rect = ((Node)this.element).Rect;
					}
					if (rect == Rect.Empty) {
						rect = new Rect(this.HotSpot.X, this.HotSpot.Y, 0, 0);
					}
				}
                // Stored before canvas attachments are added, so the panel's size excludes them
                // while UnionRect includes them.
                this.MeasuredRect = rect;
				foreach (Attachment attachment in this.attachments) {
					if (attachment.ShowInAttachmentCanvas) {
						rect.Union(attachment.AttachmentRect);
					}
				}
                this.UnionRect = rect;
                // Shifts the body so that MeasuredRect's corner lands at the panel's origin; a
                // MeasuredRect at (-5,-3) moves the body by (5,3).
                this.bodyTransform.X = -this.MeasuredRect.X;
                this.bodyTransform.Y = -this.MeasuredRect.Y;
                foreach (Attachment attachment in this.attachments) {
                    attachment.Translate();
                }
                // A single invalidation of the shared canvas is enough, however many attachments
                // live there.
                foreach (Attachment attachment in this.attachments) {
                    if (attachment.ShowInAttachmentCanvas) {
                        this.network.AttachmentCanvas.InvalidateMeasure();
                        this.network.AttachmentCanvas.InvalidateArrange();
                        break;
                    }
                }
                this.invalidateArrangeFlag = true;
			}
		    return new Size(this.MeasuredRect.Width, this.MeasuredRect.Height);
		}

        protected virtual void UpdateArrange() {
        }
        

		/// <summary>
		/// Attachments are arranged at their own MeasuredRect, and the body fills the panel from
		/// (0,0).
		/// </summary>
		protected sealed override Size ArrangeOverride(Size finalSize) {
			foreach (Attachment attachment in this.attachments) {
				Rect rect = attachment.MeasuredRect;
				attachment.Arrange(rect);
			}
			bodyComponent.Arrange(new Rect(0, 0, this.MeasuredRect.Width, this.MeasuredRect.Height));
			if (invalidateArrangeFlag) {
                invalidateArrangeFlag = false;
                UpdateArrange();
            }
		    return new Size(this.MeasuredRect.Width, this.MeasuredRect.Height);
		}

		/// <summary>
		/// Returns a shadow only for a selected element without an edit attachment and with
		/// select.style "shadow"; the shadow opacity follows the select color's alpha, so an A of
		/// 255 gives 1.0.
		/// </summary>
		protected virtual Effect CreateEffect(){
		    if (this.network.IsSelected(this.element) && this.editAttachment == null) {
		        string selectStyle = ((IStyle) this.element).GetStyle<string>("select.style");
		        if (selectStyle == "shadow") {
					DropShadowEffect effect = new DropShadowEffect();
					effect.Color = this.network.GetSelectColor(this.element);
					effect.Opacity = effect.Color.A / 255d;
					effect.Direction = ((IStyle) this.element).GetStyle<double>("select.shadow.direction");
					effect.BlurRadius = ((IStyle) this.element).GetStyle<double>("select.shadow.radius");
					effect.ShadowDepth = ((IStyle) this.element).GetStyle<double>("select.shadow.depth");
					return effect;
                }
            }
            return null;
		}

		/// <summary>
		/// Runs after OuterColor has been refreshed in MeasureOverride, so it uses the current
		/// outer color along with outer.style and outer.radius.
		/// </summary>
		protected virtual Effect CreateBodyEffect()
		{
			return eval_a4.eval_a(((IStyle) this.element).GetStyle<string>("outer.style"), this.OuterColor,
			                                  ((IStyle) this.element).GetStyle<double>("outer.radius"));
		}
	}
}
