/*
 * Carries one tree interaction to listeners: its kind (one of the four string constants), the
 * tree, the item it happened on, and the WPF event args that caused it. TreeItem builds these in
 * its collapse, expand and left-mouse-down handlers and passes them to the tree's
 * DispatchInteractionEvent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using ZalmeNia.Core;
using System.Windows.Media.Effects;

namespace ZalmeNia.Controls
{
    public class TreeInteractionEvent<TData>
        where TData : class, IData
    {
        public const string COLLAPSE_TREE_ITEM = "collapseTreeItem";
        public const string EXPAND_TREE_ITEM = "expandTreeItem";
        public const string CLICK_TREE_ITEM = "clickTreeItem";
        public const string DOUBLE_CLICK_TREE_ITEM = "doubleClickTreeItem";

        public readonly Tree<TData> Tree;
        public readonly TreeItem<TData> TreeItem;
        public readonly string Kind;

        public readonly RoutedEventArgs RoutedEvent;
        public readonly MouseButtonEventArgs MouseButtonEvent;

        /// <summary>
        /// Collapse and expand use this form; MouseButtonEvent stays null, so a listener reads
        /// whichever args field is set.
        /// </summary>
        public TreeInteractionEvent(string kind, Tree<TData> tree, TreeItem<TData> treeItem, RoutedEventArgs routedEvent)
        {
            Kind = kind;
            Tree = tree;
            TreeItem = treeItem;
            RoutedEvent = routedEvent;
            MouseButtonEvent = null;
        }

        /// <summary>
        /// Click and double-click use this form, and RoutedEvent is left null.
        /// </summary>
        public TreeInteractionEvent(string kind, Tree<TData> tree, TreeItem<TData> treeItem, MouseButtonEventArgs mouseButtonEvent)
        {
            Kind = kind;
            Tree = tree;
            TreeItem = treeItem;
            MouseButtonEvent = mouseButtonEvent;
            RoutedEvent = null;
        }
    }
}
