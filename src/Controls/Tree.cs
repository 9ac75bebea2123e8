using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ZalmeNia.Core;

namespace ZalmeNia.Controls
{
    /// <summary>
    /// Tree view over a DataBox: one TreeItem per visible data, roots at the top and children
    /// under their parent's item. It follows the box's adds, removes and clears, the datas'
    /// property changes and the selection, which is also the check state in check mode.
    /// </summary>
    public class Tree<TData> : TreeView where TData : class, IData
    {
        public const string CHECK_MODE_CHILDREN = "children";
        public const string CHECK_MODE_DESCENDANT = "descendant";
        public const string CHECK_MODE_ANCESTOR = "ancestor";
        public const string CHECK_MODE_DESCENDANT_ANCESTOR = "descendantAncestor";
        public const string UNCHECKABLE_STYLE_DISABLE = "uncheckableStyleDisable";

        private DataBox<TData> dataBox;
        private readonly Dictionary<TData, TreeItem<TData>> treeItems = new Dictionary<TData, TreeItem<TData>>();
        private LazyLoader<TData> lazyLoader;
        private string checkMode;
        private string uncheckableStyle = UNCHECKABLE_STYLE_DISABLE;
        private bool isEnableTristateCheckBox;
        private bool checking;

        public event EventListener<TreeInteractionEvent<TData>> TreeInteraction;

        public Tree() : this(new DataBox<TData>())
        {
        }

        public Tree(DataBox<TData> dataBox)
        {
            LabelFunction = data => data.Name;
            IconFunction = data => data.Icon;
            IconsNamesFunction = data => data is IStyle ? ((IStyle)data).GetStyle<IList<string>>("icons.names") : null;
            DataBox = dataBox;
        }

        public DataBox<TData> DataBox
        {
            get
            {
                return dataBox;
            }
            set
            {
                if (dataBox != null)
                {
                    dataBox.DataBoxChange -= HandleDataBoxChange;
                    dataBox.DataPropertyChange -= HandleDataPropertyChange;
                    dataBox.SelectionModel.SelectionChange -= HandleSelectionChange;
                }
                dataBox = value;
                if (dataBox != null)
                {
                    dataBox.DataBoxChange += HandleDataBoxChange;
                    dataBox.DataPropertyChange += HandleDataPropertyChange;
                    dataBox.SelectionModel.SelectionChange += HandleSelectionChange;
                }
                Reload();
            }
        }

        public SelectionModel<TData> SelectionModel
        {
            get
            {
                return dataBox.SelectionModel;
            }
        }

        /// <summary>
        /// Builds the items again from the box: one per visible root, each with its first level
        /// of children unless a lazy loader is set.
        /// </summary>
        public void Reload()
        {
            Items.Clear();
            treeItems.Clear();
            if (dataBox == null)
            {
                return;
            }
            List<TData> roots = new List<TData>();
            foreach (TData root in dataBox.ToRoots())
            {
                if (IsVisible(root))
                {
                    roots.Add(root);
                }
            }
            Comparison<TData> comparison = GetCompareFunction(null);
            if (comparison != null)
            {
                roots.Sort(comparison);
            }
            foreach (TData root in roots)
            {
                Items.Add(TreeItem<TData>.Create(this, root, true));
            }
        }

        internal void RegisterTreeItem(TreeItem<TData> treeItem)
        {
            // A data added before its parent has a root item; its item under the parent replaces it.
            RemoveTreeItem(treeItem.Data);
            treeItems[treeItem.Data] = treeItem;
            // A row of a data the lazy loader has loaded (rebuilt, or moved to another parent)
            // lists its children, as a row without a loader does.
            if (lazyLoader != null && lazyLoader.IsLoaded(treeItem.Data))
            {
                treeItem.LoadChildren();
            }
        }

        public TreeItem<TData> GetTreeItem(TData data)
        {
            TreeItem<TData> treeItem;
            if (data != null && treeItems.TryGetValue(data, out treeItem))
            {
                return treeItem;
            }
            return null;
        }

        internal void DispatchInteractionEvent(TreeInteractionEvent<TData> interactionEvent)
        {
            if (TreeInteraction != null)
            {
                TreeInteraction(interactionEvent);
            }
        }

        private void HandleDataBoxChange(DataBoxChangeEvent<TData> e)
        {
            if (e.Kind == "add")
            {
                AddTreeItem(e.Data);
            }
            else if (e.Kind == "remove")
            {
                RemoveTreeItem(e.Data);
            }
            else if (e.Kind == "clear")
            {
                Reload();
            }
        }

        private void HandleDataPropertyChange(PropertyChangeEvent<TData> e)
        {
            if (e.PropertyName == "Parent")
            {
                // The item moves under its new parent, or to the roots.
                RemoveTreeItem(e.Source);
                AddTreeItem(e.Source);
                return;
            }
            TreeItem<TData> treeItem = GetTreeItem(e.Source);
            if (treeItem != null)
            {
                treeItem.Invalidate();
            }
        }

        /// <summary>
        /// In check mode a data checked or unchecked hands its state on to its children,
        /// descendants or ancestors as the mode says; then every item shows its state again.
        /// </summary>
        private void HandleSelectionChange(SelectionChangeEvent<TData> e)
        {
            if (checkMode != null && !checking)
            {
                checking = true;
                try
                {
                    foreach (TData data in e.Datas)
                    {
                        if (checkMode == CHECK_MODE_CHILDREN)
                        {
                            TreeCheckHelper.UpdateChildren(data, false, this);
                        }
                        else if (checkMode == CHECK_MODE_DESCENDANT || checkMode == CHECK_MODE_DESCENDANT_ANCESTOR)
                        {
                            TreeCheckHelper.UpdateChildren(data, true, this);
                        }
                        if (checkMode == CHECK_MODE_ANCESTOR || checkMode == CHECK_MODE_DESCENDANT_ANCESTOR)
                        {
                            TreeCheckHelper.UpdateAncestors(data, this);
                        }
                    }
                }
                finally
                {
                    checking = false;
                }
            }
            if (!checking)
            {
                foreach (TreeItem<TData> treeItem in treeItems.Values)
                {
                    treeItem.Invalidate();
                }
            }
        }

        /// <summary>
        /// A data whose parent item has built its children gets an item there, one whose parent is
        /// outside the box becomes a root; under a parent not built yet it waits for that parent.
        /// </summary>
        private void AddTreeItem(TData data)
        {
            if (data == null || GetTreeItem(data) != null || !IsVisible(data))
            {
                return;
            }
            TData parent = data.Parent as TData;
            if (parent == null || !dataBox.Contains(parent))
            {
                InsertItem(Items, null, data, TreeItem<TData>.Create(this, data, true));
                return;
            }
            TreeItem<TData> parentItem = GetTreeItem(parent);
            if (parentItem == null)
            {
                return;
            }
            if (parentItem.isLoaded)
            {
                InsertItem(parentItem.Items, parent, data, TreeItem<TData>.Create(this, data, parentItem.IsExpanded));
            }
            else if (lazyLoader == null && parentItem.Items.Count == 0)
            {
                // Without a lazy loader an item shows its expander only once its children are
                // built.
                parentItem.LoadChildren();
            }
            parentItem.Invalidate();
        }

        /// <summary>
        /// Puts the item among its siblings in the order LoadChildren gives them: sorted by the
        /// compare function, or else in the order of the parent's children.
        /// </summary>
        private void InsertItem(ItemCollection items, TData parent, TData data, TreeItem<TData> treeItem)
        {
            Comparison<TData> comparison = GetCompareFunction(parent);
            int index = 0;
            while (index < items.Count)
            {
                TreeItem<TData> sibling = items[index] as TreeItem<TData>;
                if (sibling != null)
                {
                    if (comparison != null ? comparison(data, sibling.Data) < 0 :
                        parent != null && parent.Children.IndexOf(data) < parent.Children.IndexOf(sibling.Data))
                    {
                        break;
                    }
                }
                index++;
            }
            items.Insert(index, treeItem);
        }

        private void RemoveTreeItem(TData data)
        {
            TreeItem<TData> treeItem = GetTreeItem(data);
            if (treeItem == null)
            {
                return;
            }
            ItemsControl owner = treeItem.Parent as ItemsControl;
            if (owner != null)
            {
                owner.Items.Remove(treeItem);
                if (owner is TreeItem<TData>)
                {
                    ((TreeItem<TData>)owner).Invalidate();
                }
            }
            UnregisterTreeItem(treeItem);
        }

        private void UnregisterTreeItem(TreeItem<TData> treeItem)
        {
            treeItems.Remove(treeItem.Data);
            foreach (object child in treeItem.Items)
            {
                if (child is TreeItem<TData>)
                {
                    UnregisterTreeItem((TreeItem<TData>)child);
                }
            }
        }

        public bool IsSelected(TData data)
        {
            return dataBox.SelectionModel.Contains(data);
        }

        public bool IsVisible(TData data)
        {
            return VisibleFunction == null || VisibleFunction(data);
        }

        /// <summary>
        /// Without CheckableFunction every data is checkable.
        /// </summary>
        public bool IsCheckable(TData data)
        {
            return CheckableFunction == null || CheckableFunction(data);
        }

        /// <summary>
        /// With the tristate checkbox a checked data some of whose visible descendants are not
        /// checked shows the third state (null).
        /// </summary>
        public bool? GetTristate(TData data)
        {
            if (!IsSelected(data))
            {
                return false;
            }
            if (isEnableTristateCheckBox && IsCheckable(data) && data.ChildrenCount > 0 && !TreeCheckHelper.AreAllDescendantsChecked(data, this))
            {
                return null;
            }
            return true;
        }

        /// <summary>
        /// The order of the children of the parent (null for the roots); null keeps the box's and
        /// the children's own order.
        /// </summary>
        public Comparison<TData> GetCompareFunction(TData parent)
        {
            return SortFunction;
        }

        public string GetLabel(TData data)
        {
            return LabelFunction == null ? null : LabelFunction(data);
        }

        public string GetIcon(TData data)
        {
            return IconFunction == null ? null : IconFunction(data);
        }

        public Color? GetInnerColor(TData data)
        {
            return InnerColorFunction == null ? null : InnerColorFunction(data);
        }

        public Color? GetOuterColor(TData data)
        {
            return OuterColorFunction == null ? null : OuterColorFunction(data);
        }

        public Color? GetAlarmFillColor(TData data)
        {
            return AlarmFillColorFunction == null ? null : AlarmFillColorFunction(data);
        }

        public string GetMessage(TData data)
        {
            return MessageFunction == null ? null : MessageFunction(data);
        }

        /// <summary>
        /// 0 or less sizes the message badge to its text.
        /// </summary>
        public double GetMessageWidth(TData data)
        {
            return MessageWidthFunction == null ? 0 : MessageWidthFunction(data);
        }

        public Color? GetMessageFillColor(TData data)
        {
            return MessageFillColorFunction == null ? null : MessageFillColorFunction(data);
        }

        public IList<FrameworkElement> GetIconsComponents(TData data)
        {
            return IconsComponentsFunction == null ? null : IconsComponentsFunction(data);
        }

        public IList<string> GetIconsNames(TData data)
        {
            return IconsNamesFunction == null ? null : IconsNamesFunction(data);
        }

        public IList<Color?> GetIconsColors(TData data)
        {
            return IconsColorsFunction == null ? null : IconsColorsFunction(data);
        }

        /// <summary>
        /// When set, items of unloaded datas show an expander and the loader adds their children
        /// to the box on the first expand.
        /// </summary>
        public LazyLoader<TData> LazyLoader
        {
            get
            {
                return lazyLoader;
            }
            set
            {
                lazyLoader = value;
                Reload();
            }
        }

        /// <summary>
        /// Null shows no checkboxes and the selection as a highlight. Otherwise the checkboxes show
        /// the selection, and "children", "descendant", "ancestor" or "descendantAncestor" hand a
        /// check on as TreeCheckHelper does; "default" hands nothing on.
        /// </summary>
        public string CheckMode
        {
            get
            {
                return checkMode;
            }
            set
            {
                checkMode = value;
                InvalidateItems();
            }
        }

        /// <summary>
        /// "uncheckableStyleDisable" shows a disabled checkbox for uncheckable datas; any other
        /// value shows none.
        /// </summary>
        public string UncheckableStyle
        {
            get
            {
                return uncheckableStyle;
            }
            set
            {
                uncheckableStyle = value;
                InvalidateItems();
            }
        }

        public bool IsEnableTristateCheckBox
        {
            get
            {
                return isEnableTristateCheckBox;
            }
            set
            {
                isEnableTristateCheckBox = value;
                InvalidateItems();
            }
        }

        private void InvalidateItems()
        {
            foreach (TreeItem<TData> treeItem in treeItems.Values)
            {
                treeItem.Invalidate();
            }
        }

        public Predicate<TData> VisibleFunction { get; set; }
        public Predicate<TData> CheckableFunction { get; set; }
        public Comparison<TData> SortFunction { get; set; }
        public Func<TData, string> LabelFunction { get; set; }
        public Func<TData, string> IconFunction { get; set; }
        public Func<TData, Color?> InnerColorFunction { get; set; }
        public Func<TData, Color?> OuterColorFunction { get; set; }
        public Func<TData, Color?> AlarmFillColorFunction { get; set; }
        public Func<TData, string> MessageFunction { get; set; }
        public Func<TData, double> MessageWidthFunction { get; set; }
        public Func<TData, Color?> MessageFillColorFunction { get; set; }
        public Func<TData, IList<FrameworkElement>> IconsComponentsFunction { get; set; }
        public Func<TData, IList<string>> IconsNamesFunction { get; set; }
        public Func<TData, IList<Color?>> IconsColorsFunction { get; set; }
    }
}
