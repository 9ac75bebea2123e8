using System.Collections.Generic;

namespace ZalmeNia
{
    /// <summary>
    /// Tells that the selection changed: "set", "append", "remove" or "clear", with the datas that
    /// came into or left the selection.
    /// </summary>
    public class SelectionChangeEvent<TData> where TData : class, IData
    {
        private readonly SelectionModel<TData> source;
        private readonly string kind;
        private readonly IList<TData> datas;

        public SelectionChangeEvent(SelectionModel<TData> source, string kind, IList<TData> datas)
        {
            this.source = source;
            this.kind = kind;
            this.datas = datas;
        }

        public SelectionModel<TData> Source
        {
            get { return source; }
        }

        public string Kind
        {
            get { return kind; }
        }

        public IList<TData> Datas
        {
            get { return datas; }
        }
    }
}
