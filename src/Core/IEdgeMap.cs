/*
 * Writable extension of IValueReader, aliased as eval_cf, with four setters that store object,
 * bool, double or int values by key.
 */
using eval_cf = ZalmeNia.Core.IValueReader;
namespace ZalmeNia.Core {
    public interface IEdgeMap : eval_cf
    {

        void eval_ak(object key, object value);

        void eval_an(object key, bool value);

        void eval_al(object key, double value);

        void imethod_0(object key, int value);


    }
}
