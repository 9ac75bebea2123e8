namespace ZalmeNia
{
    /// <summary>
    /// A layer of an ElementBox: the elements whose LayerID is its ID. Layers later in the LayerBox
    /// are drawn over earlier ones. A new layer is visible, movable and editable.
    /// </summary>
    public class Layer : Data, ILayer
    {
        private bool isVisible = true;
        private bool isMovable = true;
        private bool isEditable = true;

        public Layer()
            : this(null)
        {
        }

        public Layer(object id)
            : base(id)
        {
        }

        public bool IsVisible
        {
            get
            {
                return isVisible;
            }
            set
            {
                bool oldValue = isVisible;
                isVisible = value;
                DispatchPropertyChangeEvent("IsVisible", oldValue, value);
            }
        }

        public bool IsMovable
        {
            get
            {
                return isMovable;
            }
            set
            {
                bool oldValue = isMovable;
                isMovable = value;
                DispatchPropertyChangeEvent("IsMovable", oldValue, value);
            }
        }

        public bool IsEditable
        {
            get
            {
                return isEditable;
            }
            set
            {
                bool oldValue = isEditable;
                isEditable = value;
                DispatchPropertyChangeEvent("IsEditable", oldValue, value);
            }
        }
    }
}
