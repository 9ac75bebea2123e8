namespace ZalmeNia.Network.UI
{
    using System.Windows.Controls;
    using System.Windows.Media;
    using ZalmeNia.Core;

    using System.Windows;
    using System.Windows.Media.Effects;
    using ZalmeNia.Network;
    using ZalmeNia.Controls;

    /// <summary>
    /// The Network Attachment for the ElementUI, the Attachment is the visual element on the ElementUI. 
    /// <para>When the alpha changed for the element bound with this AttachmentUI, its alpha will be changed too. 
    /// When the element is moved, this AttachmentUI will also be moved too</para>
    /// </summary>
    public abstract class Attachment : Canvas, IGraph
    {
        /// <summary>
        /// The Element bound with this Attachment
        /// </summary>
        protected readonly IElement element;

        /// <summary>
        /// The ElementUI bound with this Attachment
        /// </summary>
        protected readonly ElementUI elementUI;

        /// <summary>
        /// The component of this Attachment, you can add child component to this component
        /// </summary>
        protected readonly Canvas attachmentComponent = new Canvas();

        /// <summary>
        /// if the component of this Attachment is on the top of ElementUI, this field will be true.
        /// </summary>
        protected readonly bool showInAttachmentCanvas;

        /// <summary>
        /// This is the component's RenderTransform, and only Translate writes its offsets.
        /// </summary>
        protected readonly TranslateTransform attachmentTransform = new TranslateTransform();

        /// <summary>
        /// Update the measure of this Attachment.
        /// </summary>
        public abstract void UpdateMeasure();

        private System.Windows.Rect attachmentRect;

        public System.Windows.Rect MeasuredRect { get; set; }

        /// <summary>
        /// the display rect in the network model, you can access this property after this Attachment is built.
        /// </summary>
        public System.Windows.Rect AttachmentRect
        {
            get
            {
                return this.attachmentRect;
            }

            set
            {
                // Grows the rect by the bounds of both effects, so a shadow or blur is not
                // clipped. Effects set after this assignment are not counted until the rect is
                // assigned again.
                eval_a4.eval_a(ref value, this.attachmentComponent.Effect);
                eval_a4.eval_a(ref value, this.Effect);
                this.attachmentRect = value;
            }
        }

        /// <summary>
        /// Create an instance of Attachment, the element must exist before creating this object
        /// </summary>
        /// <param name="elementUI">the ElementUI to bind this object</param>
        public Attachment(ElementUI elementUI)
            : this(elementUI, false)
        {
        }

        /// <summary>
        /// Create an instance of Attachment, the element must exist before creating this object
        /// </summary>
        /// <param name="elementUI">the ElementUI to bind this object</param>
        /// <param name="showInAttachmentCanvas">
        /// if the component of this Attachment is on the top of ElementUI, false by default.
        /// if this field is false, the attachment component will be under the ElementUI</param>
        public Attachment(ElementUI elementUI, bool showInAttachmentCanvas)
        {
            this.elementUI = elementUI;
            // Captured once. The Element property instead reads elementUI.Element on every call. A
            // null elementUI throws here.
            this.element = elementUI.Element;
            this.showInAttachmentCanvas = showInAttachmentCanvas;
            this.attachmentComponent.RenderTransform = this.attachmentTransform;
            // Index 0 puts the component first among the children, so children added later draw
            // over it.
            this.Children.Insert(0, this.attachmentComponent);
            if (this.showInAttachmentCanvas)
            {
                // Visibility is copied once, here, and only for attachments shown above the
                // element.
                this.Visibility = elementUI.Visibility;
            }
        }

        /// <summary>
        /// The component of this Attachment, you can add child component to this component
        /// </summary>
        public Canvas AttachmentComponent
        {
            get
            {
                return this.attachmentComponent;
            }
        }

        /// <summary>
        /// Translate all the components contained in this Attachment to make all components visible
        /// </summary>
        internal void Translate()
        {
            Rect elementRect = this.elementUI.MeasuredRect;
            Rect attachmentRect = this.AttachmentRect;
            if (this.showInAttachmentCanvas)
            {
                // Above the element, the rect stays in network coordinates, with no offset from
                // the element.
                this.MeasuredRect = attachmentRect;
            }
            else
            {
                // Inside the element, the measured rect is relative to the element's measured rect.
                this.MeasuredRect = new Rect(attachmentRect.X - elementRect.X, attachmentRect.Y - elementRect.Y, attachmentRect.Width, attachmentRect.Height);
            }
            // Shifts the component so the rect's top-left lands at this canvas's origin. Example:
            // rect X 120 and element X 100 gives 20 in the else branch, and the transform X is -120.
            this.attachmentTransform.X = -attachmentRect.X;
            this.attachmentTransform.Y = -attachmentRect.Y;
        }

        /// <summary>
        /// returns the element of this Attachment
        /// </summary>
        public IElement Element
        {
            get
            {
                return this.elementUI.Element;
            }
        }

        /// <summary>
        /// returns the ElementUI of this Attachment
        /// </summary>
        public ElementUI ElementUI
        {
            get
            {
                return this.elementUI;
            }
        }

        /// <summary>
        /// returns the network object which contains this Attachment
        /// </summary>
        public Network Network
        {
            get
            {
                return this.elementUI.Network;
            }
        }

        /// <summary>
        /// returns true if the component of this Attachment is on the top of ElementUI
        /// </summary>
        public bool ShowInAttachmentCanvas
        {
            get
            {
                return this.showInAttachmentCanvas;
            }
        }

        /// <summary>
        /// free the memory used by this Attachment, generally you need not to call this method, it depends on .NET Garbage collection
        /// </summary>
        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Returns an Effect for this Attachment
        /// </summary>
        /// <returns>An Effect for this Attachment</returns>
        public virtual Effect CreateEffect()
        {
            return null;
        }

        /// <summary>
        /// Update the opacity of this Attachment from the alpha style of the element
        /// </summary>
        public virtual void UpdateAlpha()
        {
            if (this.showInAttachmentCanvas)
            {
                // The cast throws if the element does not implement IStyle. Only attachments shown
                // above the element take the element's alpha.
                this.Opacity = ((IStyle)element).GetStyle<double>("whole.alpha");
            }
            else
            {
                // Below the element, the attachment itself is kept fully opaque.
                this.Opacity = 1;
            }
        }
    }
}
