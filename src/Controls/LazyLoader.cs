/*
 * Generic contract over IData elements: Load into a Tree, plus IsLoaded and IsLeaf queries.
 */
namespace ZalmeNia.Controls {
    public interface LazyLoader<TData> where TData : class, IData {
        void Load(Tree<TData> tree, TData element);
        bool IsLoaded(TData element);
        bool IsLeaf(TData element);
    }
}
