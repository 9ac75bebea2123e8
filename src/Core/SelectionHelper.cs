/*
 * Collects the selected items of a data tree into a result list. Each method first tests every
 * item of the given sibling list against the selection model, appending matches, then recurses
 * into each item's children in forward order, so a level's matches come before any descendant's.
 * Reversed variants only reverse the test pass; AfterUnselected variants skip selected siblings
 * visited before the first unselected one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalmeNia.Core
{
    internal sealed class SelectionHelper
    {
        internal static void CollectSelected<T>(SelectionModel<T> selectionModel, IList<T> result, IList<T> datas) where T : class, IData
        {
            int index = 0;
            // An empty list adds nothing and makes no recursive call, which is where the recursion
            // stops.
            while (index < datas.Count)
            {
                T value = datas[index];
                if (selectionModel.Contains(value))
                {
                    result.Add(value);
                }
                index++;
            }
            for (index = 0; index < datas.Count; index++)
            {
                T value = datas[index];
                CollectSelected<T>(selectionModel, result, value.ToChildren<T>());
            }
        }

        internal static void CollectSelectedReversed<T>(SelectionModel<T> selectionModel, IList<T> result, IList<T> datas) where T : class, IData
        {
            int index = 0;
            while (index < datas.Count)
            {
                // Count - 1 - index visits siblings last to first: for [A, B, C] the test sees C,
                // B, A; the recursive pass below still runs forward.
                T value = datas[datas.Count - 1 - index];
                if (selectionModel.Contains(value))
                {
                    result.Add(value);
                }
                index++;
            }
            for (index = 0; index < datas.Count; index++)
            {
                T value = datas[index];
                CollectSelectedReversed<T>(selectionModel, result, value.ToChildren<T>());
            }
        }

        internal static void CollectSelectedAfterUnselected<T>(SelectionModel<T> selectionModel, IList<T> result, IList<T> datas) where T : class, IData
        {
            // Set at the first unselected sibling and local to this call, so each child list
            // starts over. With [A selected, B unselected, C selected] only C is added.
            bool flag = false;
            for (int index = 0; index < datas.Count; index++)
            {
                T value = datas[index];
                if (selectionModel.Contains(value))
                {
                    if (flag)
                    {
                        result.Add(value);
                    }
                }
                else
                {
                    flag = true;
                }
            }
            for (int index = 0; index < datas.Count; index++)
            {
                T value = datas[index];
                CollectSelectedAfterUnselected<T>(selectionModel, result, value.ToChildren<T>());
            }
        }

        internal static void CollectSelectedAfterUnselectedReversed<T>(SelectionModel<T> selectionModel, IList<T> result, IList<T> datas) where T : class, IData
        {
            bool flag = false;
            for (int index = 0; index < datas.Count; index++)
            {
                // Visiting [A selected, B unselected, C selected] as C, B, A adds only A.
                T value = datas[datas.Count - 1 - index];
                if (selectionModel.Contains(value))
                {
                    if (flag)
                    {
                        result.Add(value);
                    }
                }
                else
                {
                    flag = true;
                }
            }
            for (int index = 0; index < datas.Count; index++)
            {
                T value = datas[index];
                CollectSelectedAfterUnselectedReversed<T>(selectionModel, result, value.ToChildren<T>());
            }
        }
    }
}
