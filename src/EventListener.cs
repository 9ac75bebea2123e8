/*
 * Generic callback type that takes one event argument and returns nothing.
 */
namespace ZalmeNia {
    public delegate void EventListener<TEvent>(TEvent args);
}
