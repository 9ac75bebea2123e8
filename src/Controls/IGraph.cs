/*
 * Graph contract that exposes one read-only Rect, MeasuredRect, to callers.
 */
namespace ZalmeNia.Controls {
    using System.Windows;

    public interface IGraph {
        Rect MeasuredRect { get; }
    }
}
