using System.Collections.Generic;
using System.Windows;
using ZalmeNia.Network;
using ZalmeNia.Network.UI;

namespace ZalmeNia.Core
{
    /// <summary>
    /// Computes the bounds of elements.
    /// </summary>
    internal static class ElementBounds
    {
        /// <summary>
        /// Gets the union of the bounds of the visible elements.
        /// </summary>
        /// <param name="network">The network.</param>
        /// <param name="elements">The elements.</param>
        internal static Rect GetUnionRect(Network.Network network, IList<IElement> elements)
        {
            // Rect.Empty is the identity for Union, so with no visible element that has a UI the
            // result stays Rect.Empty and not a zero rect at the origin.
            Rect empty = Rect.Empty;
            foreach (IElement data in elements)
            {
                if (network.IsVisible(data))
                {
                    ElementUI elementUI = network.GetElementUI(data);
                    if (elementUI != null)
                    {
                        Rect targetRect = elementUI.UnionRect;
                        // Rect is a struct and Union changes it in place, so the variable itself
                        // collects the running union.
                        empty.Union(targetRect);
                    }
                }
            }
            return empty;
        }
    }
}
