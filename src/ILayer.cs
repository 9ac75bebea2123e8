/*
 * Layer data item that carries writable visible, movable and editable flags.
 */
namespace ZalmeNia {
    public interface ILayer : IData {

        bool IsVisible { get; set; }
        bool IsMovable { get; set; }
        bool IsEditable { get; set; }

    }
}
