/*
 * Keeps checkbox state consistent across a tree of IData nodes held in a Tree's SelectionModel.
 * UpdateChildren pushes a node's selected state down to checkable, visible descendants.
 * UpdateAncestors walks up to the root and marks each checkable, visible ancestor selected exactly
 * when some visible descendant at any depth is selected. ComparisonComparer wraps a Comparison
 * delegate as an IComparer.
 */
using System.Collections.Generic;
using System.Collections;
using ZalmeNia.Controls;
using System;

namespace ZalmeNia.Core
{
    internal sealed class TreeCheckHelper
    {
        /// <summary>
        /// Returns true if every visible descendant of the node is selected, otherwise false
        /// </summary>
        /// <param name="data">start data</param>
        /// <param name="tree">the Tree object</param>
        internal static bool AreAllDescendantsChecked<T>(T data, Tree<T> tree)
            where T : class, IData
        {
            // A hidden child does not need to be selected, yet its own descendants are still
            // checked; a node with no children yields true.
            foreach (T childData in data.Children)
            {
                if (!tree.SelectionModel.Contains(childData) && tree.IsVisible(childData))
                {
                    return false;
                }
                if (childData.ChildrenCount > 0 && !AreAllDescendantsChecked(childData, tree))
                {
                    return false;
                }
            }
            return true;
        }

        internal static void UpdateAncestors<T>(T data, Tree<T> tree)
            where T : class, IData
        {
            // Recurses up to the root; a non-checkable or hidden ancestor keeps its state, but the
            // walk goes on past it.
            var parentData = data.Parent as T;
            if (parentData != null)
            {
                if (tree.IsCheckable(parentData) && tree.IsVisible(parentData))
                {
                    if (HasCheckedDescendant(parentData, tree))
                    {
                        tree.SelectionModel.AppendSelection(parentData);
                    }
                    else
                    {
                        tree.SelectionModel.RemoveSelection(parentData);
                    }
                }
                UpdateAncestors(parentData, tree);
            }
        }

        internal static void UpdateChildren<T>(T data, bool recursive, Tree<T> tree)
            where T : class, IData
        {
            if (data != null && data.ChildrenCount != 0)
            {
                foreach (IData child in data.Children)
                {
                    var childData = (T)child;
                    if (tree.IsCheckable(childData) && tree.IsVisible(childData))
                    {
                        // Each checkable, visible child copies data's current selection state.
                        // Recursion enters only those children, so the subtree of a hidden or
                        // uncheckable child is left untouched.
                        if (tree.SelectionModel.Contains(data))
                        {
                            tree.SelectionModel.AppendSelection(childData);
                        }
                        else
                        {
                            tree.SelectionModel.RemoveSelection(childData);
                        }
                        if (recursive)
                        {
                            UpdateChildren(childData, recursive, tree);
                        }
                    }
                }
            }
        }

        private static bool HasCheckedDescendant<T>(T data, Tree<T> tree)
            where T : class, IData
        {
            // Returns at the first visible selected node at any depth; a selected child that is
            // hidden does not count.
            foreach (T childData in data.Children)
            {
                if (tree.SelectionModel.Contains(childData) && tree.IsVisible(childData))
                {
                    return true;
                }
                if (childData.ChildrenCount > 0 && HasCheckedDescendant(childData, tree))
                {
                    return true;
                }
            }
            return false;
        }
    }

    internal class ComparisonComparer<T> : IComparer<T>
    {
        private readonly Comparison<T> comparison;

        /// <summary>
        /// A null comparison is rejected here, so Compare never invokes null.
        /// </summary>
        public ComparisonComparer(Comparison<T> comparison)
        {
            if (comparison == null)
            {
                throw new ArgumentNullException("comparison");
            }
            this.comparison = comparison;
        }

        public int Compare(T x, T y)
        {
            return comparison.Invoke(x, y);
        }
    }
}
