namespace ZalmeNia
{
    /// <summary>
    /// Tells that an element moved in the order of its ElementBox, from the old index to the new.
    /// </summary>
    public class IndexChangeEvent
    {
        private readonly IElement element;
        private readonly int oldIndex;
        private readonly int newIndex;

        public IndexChangeEvent(IElement element, int oldIndex, int newIndex)
        {
            this.element = element;
            this.oldIndex = oldIndex;
            this.newIndex = newIndex;
        }

        public IElement Element
        {
            get { return element; }
        }

        public int OldIndex
        {
            get { return oldIndex; }
        }

        public int NewIndex
        {
            get { return newIndex; }
        }
    }
}
