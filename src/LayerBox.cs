namespace ZalmeNia
{
    /// <summary>
    /// The layers of an ElementBox, in drawing order. It starts with the "Default Layer", whose ID
    /// is the LayerID every new element has; an element whose LayerID names no layer of the box is
    /// on the default layer.
    /// </summary>
    public class LayerBox : DataBox<ILayer>
    {
        private readonly ElementBox elementBox;
        private readonly Layer defaultLayer;

        public LayerBox(ElementBox elementBox)
            : base("LayerBox")
        {
            this.elementBox = elementBox;
            this.defaultLayer = new Layer(Defaults.LAYER_DEFAULT_ID);
            this.defaultLayer.Name = "Default Layer";
            Add(defaultLayer);
        }

        public ElementBox ElementBox
        {
            get
            {
                return elementBox;
            }
        }

        public ILayer DefaultLayer
        {
            get
            {
                return defaultLayer;
            }
        }

        public ILayer GetLayerByElement(IElement element)
        {
            return GetDataByID(element.LayerID) ?? defaultLayer;
        }
    }
}
