using System.Collections.Generic;

namespace ZalmeNia
{
    /// <summary>
    /// Tells that data was added to ("add"), removed from ("remove") or cleared out of ("clear") a
    /// box. Add and remove carry the one data; clear carries every data the box held.
    /// </summary>
    public class DataBoxChangeEvent<TData> where TData : class, IData
    {
        private readonly DataBox<TData> source;
        private readonly string kind;
        private readonly TData data;
        private readonly IList<TData> datas;

        public DataBoxChangeEvent(DataBox<TData> source, string kind, TData data, IList<TData> datas)
        {
            this.source = source;
            this.kind = kind;
            this.data = data;
            this.datas = datas;
        }

        public DataBox<TData> Source
        {
            get { return source; }
        }

        public string Kind
        {
            get { return kind; }
        }

        public TData Data
        {
            get { return data; }
        }

        public IList<TData> Datas
        {
            get { return datas; }
        }
    }
}
