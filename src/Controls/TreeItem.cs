/*
 * Shows one node of a Tree as a WPF TreeViewItem whose header is a horizontal StackPanel built
 * from the tree's per-node data. A change only sets a dirty flag through Invalidate. The next
 * MeasureOverride clears the header and re-adds the checkbox and main icon, then the label, extra
 * icons and message in the order the tree.layout style names. Children are made on demand in
 * LoadChildren, either by the tree's LazyLoader or as filtered and optionally sorted child items.
 * Clicks update the tree's SelectionModel, and collapse, expand, click and double-click go out
 * through tree.DispatchInteractionEvent.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections.Generic;
using System.Windows.Media.Effects;
using ZalmeNia.Core;

namespace ZalmeNia.Controls
{
    public class TreeItem<TData> : TreeViewItem where TData : class, IData
    {
        /// <summary>
        /// Placeholder string added as the only item of a lazily loaded node that is not yet
        /// loaded, so the TreeViewItem has an item and can be expanded; LoadChildren clears it
        /// before calling the loader.
        /// </summary>
        private const string DUMY_TREE_ITEM = "";
        /// <summary>
        /// Children are loaded at once only when loadChildren is set and the tree has no
        /// LazyLoader; with a loader, the constructor's placeholder stands in until the item is
        /// expanded.
        /// </summary>
        internal static TreeItem<TData> Create(Tree<TData> tree, TData data, bool loadChildren)
        {
            var e = new TreeItem<TData>(tree, data);
            if (loadChildren && tree.LazyLoader == null)
            {
                e.LoadChildren();
            }
            return e;
        }

        /// <summary>
        /// Header container; MeasureOverride clears its children and adds them again on each
        /// rebuild.
        /// </summary>
        private StackPanel stack = new StackPanel
        {
            Orientation = Orientation.Horizontal
        };

        /// <summary>
        /// True until SetPadding has run once in the current rebuild, so the first padded element
        /// gets no leading gap.
        /// </summary>
        private bool isFirstAddedComponent = true;

        private TreeItem(Tree<TData> tree, TData data)
        {
            this.tree = tree;
            this.data = data;

            stack.Margin = new Thickness(2, 2, 2, 2);
            Header = stack;
            // Only a non-leaf node that the loader reports as not loaded gets the placeholder;
            // leaves and items in trees without a loader start empty.
            if (tree.LazyLoader != null && !tree.LazyLoader.IsLeaf(data) && !tree.LazyLoader.IsLoaded(data))
            {
                Items.Add(DUMY_TREE_ITEM);
            }
            // Marks the header dirty so the first measure pass builds its content.
            Invalidate();

            tree.RegisterTreeItem(this);
        }

        /// <summary>
        /// Set by Invalidate and cleared by MeasureOverride; the header is rebuilt only while it is
        /// set.
        /// </summary>
        private bool invalidateFlag;
        private readonly TData data;
        private readonly Tree<TData> tree;
        private FrameworkElement component;
        /// <summary>
        /// Asset behind component, compared by reference in UpdateIcon so the icon element is
        /// recreated only when the tree returns a different asset object.
        /// </summary>
        private IImageAsset lastImageAsset;
        private TextBlock textBlock;
        private CheckBox checkBox;
        private IList<IImageAsset> lastIconsImageAsset; //cache icon, prevent from reconstruct
        private IList<FrameworkElement> lastIconsComponents; //cache icon, prevent from reconstruct
        private IList<Color?> lastIconsColors; //cache icon, prevent from reconstruct
        private TextBlock messageTextBlock;

        public Tree<TData> Tree
        {
            get
            {
                return tree;
            }
        }

        public TData Data
        {
            get
            {
                return data;
            }
        }

        /// <summary>
        /// Per-node style lookup. A node implementing IStyle answers for itself; otherwise the
        /// shared Styles value is cast to TValue. Every Update method reads its sizes, fonts and
        /// colors through this.
        /// </summary>
        public virtual TValue GetStyle<TValue>(string styleProp)
        {
            if (data is IStyle)
            {
                return((data as IStyle).GetStyle<TValue> (styleProp));
            }
            else
            {
                return (TValue) Styles.GetStyle (styleProp);
            }
        }

        protected override void OnCollapsed(RoutedEventArgs routedEventArgs_0)
        {
            // The base handler runs first, so the item is already collapsed when listeners get the
            // event; Invalidate then schedules a header rebuild.
            base.OnCollapsed(routedEventArgs_0);
            tree.DispatchInteractionEvent(new TreeInteractionEvent<TData>(TreeInteractionEvent<TData>.COLLAPSE_TREE_ITEM, tree, this, routedEventArgs_0));
            Invalidate();
        }

        protected override void OnExpanded(RoutedEventArgs routedEventArgs_0)
        {
            // Makes sure this item's children exist before the base expand logic runs.
            LoadChildren();
            // Without a LazyLoader, each child's children are loaded as well, so a child that has
            // visible children gets items of its own and can be expanded in turn. Each entry is
            // cast to TreeItem; in this case no placeholder string is ever added.
            if (tree.LazyLoader == null)
            {
                foreach (TreeItem<TData> child in Items)
                {
                    child.LoadChildren();
                }
            }
            base.OnExpanded(routedEventArgs_0);
            tree.DispatchInteractionEvent(new TreeInteractionEvent<TData>(TreeInteractionEvent<TData>.EXPAND_TREE_ITEM, tree, this, routedEventArgs_0));
            Invalidate();
        }

        /// <summary>
        /// Set once children have been built or the loader has been called; LoadChildren returns at
        /// once after that.
        /// </summary>
        internal bool isLoaded;
        internal void LoadChildren()
        {
            if (isLoaded)
            {
                return;
            }
            // Set before either path runs, so any second call does nothing, whether after a lazy
            // load or after an eager build.
            isLoaded = true;
            if (tree.LazyLoader != null && !tree.LazyLoader.IsLeaf(data) && !tree.LazyLoader.IsLoaded(data))
            {
                // Drops the placeholder. Adding the real children is left to LazyLoader.Load; this
                // method adds none on this path.
                Items.Clear();
                tree.LazyLoader.Load(tree, data);
                return;
            }
            // With a null comparison, children keep the order of data.Children; otherwise the
            // visible ones are collected, sorted and then added. A child for which IsVisible is
            // false gets no item in either case.
            Comparison<TData> com = tree.GetCompareFunction(data);
            if (com == null)
            {
                foreach (IData xd in data.Children)
                {
                    // Each child must be a TData, or the explicit cast throws.
                    var childData = (TData) xd;
                    if (tree.IsVisible(childData))
                    {
                        var ti = new TreeItem<TData>(tree, childData);
                        Items.Add(ti);
                    }
                }
            }
            else
            {
                // The capacity counts every child, hidden ones included, so it can exceed the
                // final count.
                var childList = new List<TData>(data.Children.Count);
                foreach (IData xd in data.Children)
                {
                    var childData = (TData)xd;
                    if (tree.IsVisible(childData))
                    {
                        childList.Add(childData);
                    }
                }
                childList.Sort(com);
                foreach (var childData in childList)
                {
                    var ti = new TreeItem<TData>(tree, childData);
                    Items.Add(ti);
                }
            }
        }

        /// <summary>
        /// Several calls before the next layout pass still cause only one rebuild, because
        /// MeasureOverride clears the flag on its first run.
        /// </summary>
        public void Invalidate()
        {
            invalidateFlag = true;
            InvalidateMeasure();
        }

        /// <summary>
        /// Keeps checkBox in step with the tree's check settings. With CheckMode set, the box
        /// appears for checkable nodes, and also, disabled, for uncheckable ones when
        /// UncheckableStyle is uncheckableStyleDisable. In every other case it is detached, its
        /// handler is unhooked and the field is cleared.
        /// </summary>
        private void UpdateCheckBox()
        {
            bool deleteCheckBoxFlag = true;
            if (tree.CheckMode != null)
            {
                bool checkable = tree.IsCheckable(data);
                if (checkable || tree.UncheckableStyle == "uncheckableStyleDisable")
                {
                    deleteCheckBoxFlag = false;
                    // The box is created once and reused across rebuilds; only its state is
                    // refreshed.
                    if (checkBox == null)
                    {
                        checkBox = new CheckBox
                                       {
                                           IsTabStop = false,
                                           VerticalAlignment = VerticalAlignment.Center
                                       };
                        checkBox.Margin = new Thickness(0, 0, 2, 0);
                        checkBox.Click += HandleCheckboxClick;
                    }
                    // The third state is offered only when the tree enables it and the node is
                    // checkable and has children, so a leaf never shows the indeterminate state.
                    checkBox.IsThreeState = tree.IsEnableTristateCheckBox && checkable && data.ChildrenCount>0;
                    checkBox.IsEnabled = checkable;
                    // State comes from the tree's GetTristate, so the box shows the tree's
                    // checked, unchecked or null (indeterminate) value, not the last click.
                    checkBox.IsChecked = tree.GetTristate(data);
                    (checkBox.Parent as Panel)?.Children.Remove(checkBox);
                    // Detached first, because a WPF element can have only one parent panel.
                    stack.Children.Add(checkBox);
                }
            }
            if (deleteCheckBoxFlag)
            {
                if (checkBox != null)
                {
                    (checkBox.Parent as Panel)?.Children.Remove(checkBox);
                    checkBox.Click -= HandleCheckboxClick;
                }
                checkBox = null;
            }
        }

        /// <summary>
        /// Only a true IsChecked appends the node to the selection; both false and the
        /// indeterminate null remove it.
        /// </summary>
        private void HandleCheckboxClick(object sender, RoutedEventArgs e)
        {
            if (checkBox.IsChecked == true)
            {
                tree.SelectionModel.AppendSelection(data);
            }
            else
            {
                tree.SelectionModel.RemoveSelection(data);
            }
        }

        /// <summary>
        /// Builds the main icon cell. It resolves tree.GetIcon to an asset, sizes the component
        /// from the tree.icon styles, dyes it with the inner color, and wraps it in a fixed-size
        /// Canvas with either a border rectangle or an effect, plus an optional alarm marker. With
        /// no asset, the cached component and asset are dropped and no cell is added.
        /// </summary>
        private void UpdateIcon()
        {
            IImageAsset temp = Utils.GetImageAsset(tree.GetIcon(data));
            if (temp != null)
            {
                if (lastImageAsset != temp)
                {
                    lastImageAsset = temp;
                    component = temp.CreateComponent();
                }

                double iconWidth = GetStyle<double>("tree.icon.width");
                double iconHeight = GetStyle<double>("tree.icon.height");
                var iconPadding = GetStyle<double>("tree.icon.padding");
                // Padding is clamped to zero or more, then to leave at least one unit of icon.
                // With width 16 and padding 10, 20 exceeds 16, so padding becomes (16 - 1) / 2 =
                // 7.5 and the drawn icon is 1 wide; the same check then runs for the height.
                if (iconPadding < 0)
                {
                    iconPadding = 0;
                }
                if (iconPadding * 2 > iconWidth)
                {
                    iconPadding = (iconWidth - 1) / 2;
                }

                if (iconPadding * 2 > iconHeight)
                {
                    iconPadding = (iconHeight - 1) / 2;
                }


                (component.Parent as Panel)?.Children.Remove(component);

                var iconColor = tree.GetInnerColor(data);
                // A null inner color clears any earlier Effect, so a dye from a previous rebuild
                // does not stay on the reused component.
                if (iconColor == null)
                {
                    component.Effect = null;
                }
                else
                {
                    Utils.DyeColor(component, iconColor.Value);
                }

                var borderColor = tree.GetOuterColor(data);
                string outerStyle = GetStyle<string>("tree.outer.style");

                var iconCanvas = new Canvas();
                // Border mode: the component is placed inside the padded area, and a Rectangle is
                // stroked around the cell with its bounds pushed out by half the border width on
                // each side; a 16 x 16 icon with border width 2 gives the rectangle (-1, -1, 18,
                // 18).
                if (borderColor != null && outerStyle == "border")
                {
                    Utils.SetValueToControlRect(component, new Rect(iconPadding, iconPadding, iconWidth - 2 * iconPadding, iconHeight - 2 * iconPadding));
                    iconCanvas.Children.Add(component);
                    var rectangle = new System.Windows.Shapes.Rectangle
                    {
                        Stroke = Utils.CreateSolidColorBrush(borderColor.Value)
                    };
                    var borderWidth = GetStyle<double>("tree.outer.width");
                    rectangle.StrokeThickness = borderWidth;
                    Utils.SetValueToControlRect(rectangle, new Rect(-borderWidth / 2, -borderWidth / 2, iconWidth + borderWidth, iconHeight + borderWidth));
                    iconCanvas.Children.Add(rectangle);
                    iconCanvas.Width = iconWidth;
                    iconCanvas.Height = iconHeight;


                }
                else
                {
                    // In any other case the component is sized by margin and explicit width and
                    // height, and the canvas gets whatever effect eval_a4.eval_a returns for the
                    // outer style, border color and outer.radius.
                    component.Margin = new Thickness(iconPadding);
                    component.Width = iconWidth - 2 * iconPadding;
                    component.Height = iconHeight - 2 * iconPadding;
                    iconCanvas.Effect = eval_a4.eval_a(outerStyle, borderColor, GetStyle<double>("outer.radius"));
                    iconCanvas.Children.Add(component);
                    iconCanvas.Width = iconWidth;
                    iconCanvas.Height = iconHeight;
                }


                // The cell is spaced like the other header pieces; the alarm marker added below
                // goes inside this same canvas.
                SetPadding(iconCanvas);
                stack.Children.Add(iconCanvas);


                //alarm
                var alarmFillColor = tree.GetAlarmFillColor(data);
                // The alarm box is placed relative to the icon bounds by GeometryUtil.GetPosition
                // and the tree.alarm.position style, then shifted by the x and y offsets, and that
                // rect is passed by reference to CreateStyleMarker.
                if (alarmFillColor != null)
                {
                    double alarmWidth = GetStyle<double>("tree.alarm.width");
                    double alarmHeight = GetStyle<double>("tree.alarm.height");
                    var iconRect = new Rect(0, 0, iconWidth, iconHeight);
                    var newAlarmXY = GeometryUtil.GetPosition(GetStyle<string>("tree.alarm.position"), iconRect, new Size(alarmWidth, alarmHeight));
                    newAlarmXY.X = newAlarmXY.X + GetStyle<double>("tree.alarm.xoffset");
                    newAlarmXY.Y = newAlarmXY.Y + GetStyle<double>("tree.alarm.yoffset");
                    iconRect = new Rect(newAlarmXY.X, newAlarmXY.Y, alarmWidth, alarmHeight);


                    var alarmStyle = Utils.CreateStyleMarker(data as IStyle, alarmFillColor, ref iconRect, "tree.alarm", false);
                    iconCanvas.Children.Add(alarmStyle);
                }


            }
            else
            {
                // With no asset the cache is cleared, so the next asset builds a fresh component.
                component = null;
                lastImageAsset = null;
            }
        }


        /// <summary>
        /// Adds the label text with fonts and colors from the tree.label styles. The TextBlock is
        /// reused while a label exists and dropped when GetLabel returns null; an empty string
        /// still produces one.
        /// </summary>
        private void UpdateLabel()
        {
            string label = tree.GetLabel(data);
            if (label != null)
            {
                if (textBlock == null)
                {
                    textBlock = new TextBlock
                    {
                        HorizontalAlignment = HorizontalAlignment.Center,
                        VerticalAlignment = VerticalAlignment.Center
                    };
                    textBlock.Margin = new Thickness(3, 0, 0, 0);
                }
                textBlock.FontFamily = GetStyle<FontFamily>("tree.label.font");
                textBlock.FontSize = GetStyle<double>("tree.label.size");
                textBlock.Foreground = Utils.CreateSolidColorBrush(GetStyle<Color>("tree.label.color"));
                textBlock.FontStyle = GetStyle<bool>("tree.label.italic") ? FontStyles.Italic : FontStyles.Normal;
                textBlock.FontWeight = GetStyle<bool>("tree.label.bold") ? FontWeights.Bold : FontWeights.Normal;
                textBlock.TextDecorations = GetStyle<bool>("tree.label.underline") ? TextDecorations.Underline : null;
                textBlock.Text = label;



                SetPadding(textBlock);


                (textBlock.Parent as Panel)?.Children.Remove(textBlock);
                // Detached first because an element can belong to only one panel.
                stack.Children.Add(textBlock);
            }
            else
            {
                textBlock = null;
            }
        }

        /// <summary>
        /// Adds a message badge: a Grid that stacks a background marker, an optional percent fill
        /// marker, an optional shadow and the text. A null or empty message adds nothing and drops
        /// the cached TextBlock.
        /// </summary>
        private void UpdateMessage()
        {
            string message = tree.GetMessage(data);
            if (message != null && message.Length > 0)
            {
                if (messageTextBlock == null)
                {
                    messageTextBlock = new TextBlock
                    {
                        HorizontalAlignment = HorizontalAlignment.Center,
                        VerticalAlignment = VerticalAlignment.Center
                    };
                }
                messageTextBlock.FontFamily = GetStyle<FontFamily>("tree.message.font");
                messageTextBlock.FontSize = GetStyle<double>("tree.message.size");
                messageTextBlock.Foreground = Utils.CreateSolidColorBrush(GetStyle<Color>("tree.message.color"));
                messageTextBlock.FontStyle = GetStyle<bool>("tree.message.italic") ? FontStyles.Italic : FontStyles.Normal;
                messageTextBlock.FontWeight = GetStyle<bool>("tree.message.bold") ? FontWeights.Bold : FontWeights.Normal;
                messageTextBlock.TextDecorations = GetStyle<bool>("tree.message.underline") ? TextDecorations.Underline : null;
                messageTextBlock.Text = message;


                double messageWidth = tree.GetMessageWidth(data);
				double iconHeight = GetStyle<double>("tree.icon.height");
                var paddingX = GetStyle<double>("tree.message.xpadding");
                var paddingY = GetStyle<double>("tree.message.ypadding");
                var messageFillColor = tree.GetMessageFillColor(data);

                // A width of zero or less means size to the text: the block's ActualWidth plus
                // padding on both sides, so text 40 wide with xpadding 4 gives 48.
                if (messageWidth <= 0)
                {
                    messageTextBlock.Arrange(new Rect());
                    messageWidth = messageTextBlock.ActualWidth + paddingX * 2;
                }

                // The badge is at least the icon height tall and grows to fit the text; ypadding
                // is then added above and below.
                if (messageTextBlock.ActualHeight > iconHeight)
                {
                    iconHeight = messageTextBlock.ActualHeight;
                }
                messageTextBlock.Margin = new Thickness(0, paddingY, 0, paddingY);


				//background
                var messageBounds = new Rect(0, 0, messageWidth, iconHeight + paddingY * 2);
                var messageBackImg = Utils.CreateStyleMarker(data as IStyle, GetStyle<Color?>("tree.message.background.color"), ref messageBounds, "tree.message", false);


                //percent
                double percentValue = GetStyle<double>("tree.message.percent");
                System.Windows.Shapes.Path percentImg = null;
                // The percent style is a fraction of the badge width, so 0.5 on a badge 48 wide
                // gives a fill marker 24 wide; zero or less adds no fill.
                if (percentValue > 0)
                {
                    messageBounds = new Rect(0, 0, messageWidth * percentValue, iconHeight + paddingY * 2);
                    percentImg = Utils.CreateStyleMarker(data as IStyle, messageFillColor, ref messageBounds, "tree.message", false);
                }


                var messageGrid = new Grid();
                (messageTextBlock.Parent as Panel)?.Children.Remove(messageTextBlock);
                messageGrid.Children.Add(messageBackImg);

                if (percentImg != null)
                {
                    messageGrid.Children.Add(percentImg);
                }

                var deepValue = GetStyle<double>("tree.message.deep");
                // A shadow is added only when there is a fill color and tree.message.deep is
                // non-zero, using the percent-scaled bounds.
                if (messageFillColor!=null && deepValue != 0)
                {
                    messageBounds = new Rect(0, 0, messageWidth * percentValue, iconHeight + paddingY * 2);
                    Utils.AddShadow(messageGrid, messageFillColor.Value, deepValue, messageBounds.X, messageBounds.Y, messageBounds.Width, messageBounds.Height);
                }

                // Text is added last so it is drawn above the background, fill and shadow.
                messageGrid.Children.Add(messageTextBlock);
                SetPadding(messageGrid);
                stack.Children.Add(messageGrid);
            }
            else
            {
                messageTextBlock = null;
            }
        }


        /// <summary>
        /// Builds the row of extra icons. Ready-made components from GetIconsComponents take
        /// precedence over names from GetIconsNames. Named icons are cached and rebuilt only when
        /// eval_a4.eval_a(temp, lastIconsImageAsset) returns false, then recolored on their own
        /// when the color list differs. When neither source has entries, all three caches are
        /// cleared and nothing is added.
        /// </summary>
        private void UpdateIcons()
        {
            var paintingList = tree.GetIconsComponents(data);
            var imageNames = tree.GetIconsNames(data);
            var colors = tree.GetIconsColors(data);
            var gap = GetStyle<double>("tree.icons.gap");
            // A negative gap is treated as zero.
            gap = gap < 0 ? 0 : gap;

            if ((paintingList != null && paintingList.Count != 0) || (imageNames != null && imageNames.Count != 0))
            {
                if (paintingList != null && paintingList.Count != 0)
                {
                    lastIconsComponents = paintingList;
                }
                else
                {
                    var temp = new List<IImageAsset>();
                    int i;
					for (i = 0; i < imageNames.Count; i++)
                    {
                        var imageAsset = Utils.GetImageAsset(imageNames[i]);
                        temp.Add(imageAsset);
                    }
                    if (!eval_a4.eval_a(temp, lastIconsImageAsset))
                    {
                        lastIconsImageAsset = temp;
                        lastIconsColors = colors;
                        lastIconsComponents = new List<FrameworkElement>();
                        for (int ii = 0; ii < lastIconsImageAsset.Count; ii++)
                        {
                            FrameworkElement component = null;
                            // An unresolved name leaves a null entry, so component index i still
                            // matches color index i.
                            if (lastIconsImageAsset[ii] != null)
                            {
                                component = lastIconsImageAsset[ii].CreateComponent();
                                Color? color = null;
                                // Colors are matched by index; a missing or shorter color list
                                // leaves the remaining icons undyed.
                                if (lastIconsColors != null && lastIconsColors.Count > ii)
                                {
                                    color = lastIconsColors[ii];
                                }

                                if (color == null)
                                {
                                    component.Effect = null;
                                }
                                else
                                {
                                    Utils.DyeColor(component, color.Value);
                                }
                                if (gap > 0 && ii < lastIconsImageAsset.Count - 1)
                                {
                                    component.Margin = new Thickness(0, 0, gap, 0);
                                }
                            }
                            lastIconsComponents.Add(component);
                        }
                    }
                }
            }
            else
            {
                lastIconsImageAsset = null;
                lastIconsComponents = null;
                lastIconsColors = null;
            }


            // Recolor pass over the cached components. It runs when eval_a4.eval_a(colors,
            // lastIconsColors) returns false, and it clears the Effect of any icon that has no
            // color.
            if (lastIconsComponents != null && lastIconsComponents.Count > 0 && !eval_a4.eval_a(colors, lastIconsColors))
            {
                lastIconsColors = colors;

                for (int i = 0; i < lastIconsComponents.Count; i++)
                {
                    if (lastIconsComponents[i] != null)
                    {
                        Color? color = null;
                        if (lastIconsColors != null && lastIconsColors.Count > i)
                        {
                            color = lastIconsColors[i];
                        }
                        if (color == null)
                        {
                            lastIconsComponents[i].Effect = null;
                        }
                        else
                        {
                            Utils.DyeColor(lastIconsComponents[i], color.Value);
                        }
                    }
                }
            }


            if (lastIconsComponents != null && lastIconsComponents.Count > 0)
            {
                FrameworkElement lastComponent = null;
                var iconStack = new StackPanel
                {
                    Orientation = Orientation.Horizontal
                };

                // Each component is detached from its previous icon row and given a right gap. The
                // last non-null one then has its margin reset to zero, so gaps fall only between
                // icons.
                foreach (var component in lastIconsComponents)
                {
					if (component != null) {
						var panel = component.Parent as Panel;
						if (panel != null) {
							panel.Children.Remove(component);
						}

	                    component.Margin = new Thickness(0, 0, gap, 0);
	                    iconStack.Children.Add(component);
						lastComponent = component;
					}
                }
                if (lastComponent != null)
                {
                    lastComponent.Margin = new Thickness(0, 0, 0, 0);
                }
                // A list holding only null entries gives an empty row, which is not added.
                if (iconStack.Children.Count > 0)
                {
                    SetPadding(iconStack);
                    stack.Children.Add(iconStack);
                }
            }
        }

        /// <summary>
        /// Gives each header piece after the first one padded in this rebuild a left margin of
        /// tree.layout.gap, replacing any margin set on it earlier, such as the label's left margin
        /// of 3. The checkbox is never passed here, so the piece after it still counts as first.
        /// </summary>
        private void SetPadding(FrameworkElement component)
        {
            double padding = GetStyle<double>("tree.layout.gap");
            component.Margin = new Thickness(isFirstAddedComponent ? 0 : padding, 0, 0, 0);
            isFirstAddedComponent = false;
        }

        /// <summary>
        /// Rebuilds the header only when Invalidate has run since the last rebuild; otherwise it
        /// only measures. The flag is cleared before the Update calls, and SetPadding's
        /// first-element state is reset.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            if (invalidateFlag)
            {
                invalidateFlag = false;
                stack.Children.Clear();

                isFirstAddedComponent = true;
                UpdateCheckBox();
                UpdateIcon();

                // The checkbox and main icon always come first; tree.layout then orders label,
                // extra icons and message as its dotted name reads, so icons.message.label puts
                // the extra icons right after the main icon.
                string alignStyle = GetStyle<string>("tree.layout");
                if (alignStyle == "label.icons.message")
                {
                    UpdateLabel();
                    UpdateIcons();
                    UpdateMessage();
                }
                else if (alignStyle == "label.message.icons")
                {
                    UpdateLabel();
                    UpdateMessage();
                    UpdateIcons();
                }
                else if (alignStyle == "icons.message.label")
                {
                    UpdateIcons();
                    UpdateMessage();
                    UpdateLabel();
                }
                else if (alignStyle == "message.icons.label")
                {
                    UpdateMessage();
                    UpdateIcons();
                    UpdateLabel();
                }
                else if (alignStyle == "icons.label.message")
                {
                    UpdateIcons();
                    UpdateLabel();
                    UpdateMessage();
                }
                else if (alignStyle == "message.label.icons")
                {
                    UpdateMessage();
                    UpdateLabel();
                    UpdateIcons();
                }
                else//layout is null or unknown
                {
                    UpdateLabel();
                    UpdateIcons();
                    UpdateMessage();
                }

                // The selection highlight is painted here only without CheckMode; in check mode
                // the checkbox shows the state and the background is cleared.
                if (tree.CheckMode == null)
                {
                    if (tree.IsSelected(data))
                    {
                        Background = Utils.CreateSolidColorBrush(0xFFBADDE9u);
                    }
                    else
                    {
                        Background = null;
                    }
                }
                else
                {
                    Background = null;
                }

                // The tooltip is refreshed from the data on every rebuild.
                ToolTipService.SetToolTip(this, data.ToolTip);
            }
            return base.MeasureOverride(availableSize);
        }

        /// <summary>
        /// Without CheckMode, a left click edits the tree's SelectionModel. When eval_a4.eval_c()
        /// is true the node is toggled in the selection; otherwise it becomes the only selected
        /// node. The TreeViewItem's own IsSelected is then reset, so the highlight comes from the
        /// Background set in MeasureOverride. Every click, in check mode or not, is also reported
        /// as a click or a double-click.
        /// </summary>
        protected override void OnMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs mouseButtonEventArgs_0)
        {
            base.OnMouseLeftButtonDown(mouseButtonEventArgs_0);
            if (tree.CheckMode == null)
            {
                if (eval_a4.eval_c())
                {
                    if (tree.IsSelected(data))
                    {
                        tree.SelectionModel.RemoveSelection(data);
                    }
                    else
                    {
                        tree.SelectionModel.AppendSelection(data);
                    }
                }
                else
                {
                    tree.SelectionModel.SetSelection(data);
                }
                IsSelected = false;
            }

            // A click counts as double when it comes less than Defaults.DOUBLE_CLICK_MILLISECONDS
            // after the stored click. DateTime ticks are 100 ns, so milliseconds are multiplied by
            // 10000; 500 ms would allow 5,000,000 ticks.
            bool doubleClickFlag;
            if (lastTime != null)
            {
                var d = DateTime.Now.Ticks;
                doubleClickFlag = (d - lastTime.Value.Ticks) < 10000 * Defaults.DOUBLE_CLICK_MILLISECONDS;
            }
            else
            {
                doubleClickFlag = false;
            }
            // After a double-click the stored time is cleared, so a third quick click is reported
            // as a single click that starts a new pair.
            if (doubleClickFlag)
            {
                lastTime = null;
            }
			else {
				lastTime = DateTime.Now;
			}
			string eventKind = doubleClickFlag ? TreeInteractionEvent<TData>.DOUBLE_CLICK_TREE_ITEM : TreeInteractionEvent<TData>.CLICK_TREE_ITEM;
            tree.DispatchInteractionEvent(new TreeInteractionEvent<TData>(eventKind, tree, this, mouseButtonEventArgs_0));
        }

        /// <summary>
        /// Time of the previous unpaired click, or null.
        /// </summary>
        private DateTime? lastTime;

        /// <summary>
        /// Getting focus can select a TreeViewItem; without CheckMode that flag is reset, as in the
        /// click handler, so only the SelectionModel decides the highlight.
        /// </summary>
        protected override void OnGotFocus(RoutedEventArgs routedEventArgs_0)
        {
            base.OnGotFocus(routedEventArgs_0);
            if (tree.CheckMode == null)
            {
                IsSelected = false;
            }
        }
    }
}
