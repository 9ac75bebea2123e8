namespace ZalmeNia.Core {
    /// <summary>
    /// Per-edge map with typed setters.
    /// </summary>
    public interface IEdgeMap : eval_cf
    {

        void Set(object key, object value);

        void SetBool(object key, bool value);

        void SetDouble(object key, double value);

        void SetInt(object key, int value);


    }
}
