/*
 * Writable extension of IValueReader, aliased as eval_cf, with keyed setters for object, bool,
 * double and int values.
 */
using eval_cf = ZalmeNia.Core.IValueReader;
namespace ZalmeNia.Core {
    public interface INodeMap : eval_cf
    {
        void eval_a2(object key, object value);

        void eval_a3(object key, bool value);

        void eval_a5(object key, double value);

        void imethod_0(object key, int value);
    }
}
