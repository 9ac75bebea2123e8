namespace ZalmeNia
{
    /// <summary>
    /// Tells that a property of the source has changed from the old value to the new one. Style
    /// properties are named "S:" plus the style name, client properties "C:" plus the client name.
    /// </summary>
    public class PropertyChangeEvent<TSource>
    {
        private readonly TSource source;
        private readonly string propertyName;
        private readonly object oldValue;
        private readonly object newValue;

        public PropertyChangeEvent(TSource source, string propertyName, object oldValue, object newValue)
        {
            this.source = source;
            this.propertyName = propertyName;
            this.oldValue = oldValue;
            this.newValue = newValue;
        }

        public TSource Source
        {
            get { return source; }
        }

        public string PropertyName
        {
            get { return propertyName; }
        }

        public object OldValue
        {
            get { return oldValue; }
        }

        public object NewValue
        {
            get { return newValue; }
        }
    }
}
