/*
 * Extends the WPF TreeView so that selection changes and double-clicks run bindable ICommands, and
 * so that it publishes whether the selected item is a top-level item and a backslash-joined path
 * of ancestor Tags. It can also expand root items when items arrive, scroll to VisibleItem, and
 * expand a subtree on the numeric-keypad multiply key. Multi-selection is handled by the
 * SelectedItems list. UpdateSelectedItems builds a new list from the modifier keys and assigns it.
 * The change callback then deselects the old containers, marks the first item as anchor and
 * selects the new containers. While the callback runs, _isProcessingMultiSelection makes
 * OnSelectedItemChanged swallow the single-selection events those container changes raise.
 */
namespace LormeNix.Reporting.Controls
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using ActiproSoftware.Windows.Media;

    /// <summary>
    /// TreeView implementation that allows deferred damand tempaltes and run comands and commands.
    /// </summary>
    public class CommandTreeView : TreeView
    {
        /// <summary>
        /// Defaults to false; when true, DoExpandRootItems expands top-level containers each time
        /// Items or ItemsSource change.
        /// </summary>
        private static readonly DependencyProperty ExpandRootItemsProperty =
            DependencyProperty.Register("ExpandRootItems", typeof(bool), typeof(CommandTreeView), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Defaults to true and binds two-way; OnSelectedItemChanged recomputes it on every
        /// selection change it does not swallow.
        /// </summary>
        private static readonly DependencyProperty IsSelectionAtRootProperty =
            DependencyProperty.Register("IsSelectionAtRoot", typeof(bool), typeof(CommandTreeView), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Binds two-way; filled from BuildTagPathToRoot after a selection change.
        /// </summary>
        private static readonly DependencyProperty TagPathFromRootProperty =
            DependencyProperty.Register("TagPathFromRoot", typeof(string), typeof(CommandTreeView), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Runs after a selection change that passes the deferred-generation check; without a
        /// parameter it receives SelectedItem.
        /// </summary>
        public static readonly DependencyProperty SelectionChangedCommandProperty =
            DependencyProperty.Register("SelectionChangedCommand", typeof(ICommand), typeof(CommandTreeView));

        public static readonly DependencyProperty SelectionChangedCommandParameterProperty =
            DependencyProperty.Register("SelectionChangedCommandParameter", typeof(object), typeof(CommandTreeView));

        public static readonly DependencyProperty MouseDoubleClickCommandProperty =
           DependencyProperty.Register("MouseDoubleClickCommand", typeof(ICommand), typeof(CommandTreeView));

        public static readonly DependencyProperty MouseDoubleClickCommandParameterProperty =
            DependencyProperty.Register("MouseDoubleClickCommandParameter", typeof(object), typeof(CommandTreeView));

        /// <summary>
        /// Setting a new non-null value scrolls that item into view through OnVisibleItemChanged.
        /// </summary>
        public static readonly DependencyProperty VisibleItemProperty =
            DependencyProperty.Register("VisibleItem", typeof(object), typeof(CommandTreeView), new PropertyMetadata(null, OnVisibleItemChanged));

        /// <summary>
        /// In the code here it only changes which items IsItemItsOwnContainerOverride accepts as
        /// their own containers.
        /// </summary>
        private static readonly DependencyProperty MultiSelectionProperty =
            DependencyProperty.Register("MultiSelection", typeof(bool), typeof(CommandTreeView), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// The callback fires only when a different list reference is assigned, so adding to the
        /// current list in place selects nothing. UpdateSelectedItems always assigns a fresh list
        /// for this reason. Element 0 is treated as the anchor.
        /// </summary>
        private static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.Register("SelectedItems", typeof(IList), typeof(CommandTreeView), new FrameworkPropertyMetadata(null, OnSelectedItemsChanged));

        /// <summary>
        /// When true, OnKeyDown handles the multiply key itself instead of passing it to the base
        /// TreeView.
        /// </summary>
        public static readonly DependencyProperty UsesCustomTemplatesProperty =
            DependencyProperty.Register("UsesCustomTemplates", typeof(bool), typeof(CommandTreeView), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// True while OnSelectedItemsChanged sets IsSelected on containers, so that the
        /// SelectedItemChanged events this raises are marked handled and trigger no command or path
        /// update.
        /// </summary>
        private bool _isProcessingMultiSelection;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandTreeView"/> class.
        /// </summary>
        public CommandTreeView()
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether ExpandRootItems.
        /// </summary>
        public bool ExpandRootItems
        {
            get { return (bool)this.GetValue(ExpandRootItemsProperty); }
            set { this.SetValue(ExpandRootItemsProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsSelectionAtRoot.
        /// </summary>
        public bool IsSelectionAtRoot
        {
            get { return (bool)this.GetValue(IsSelectionAtRootProperty); }
            set { this.SetValue(IsSelectionAtRootProperty, value); }
        }

        /// <summary>
        /// Gets or sets the tag path from root.
        /// </summary>
        public string TagPathFromRoot
        {
            get { return (string)this.GetValue(TagPathFromRootProperty); }
            set { this.SetValue(TagPathFromRootProperty, value); }
        }

        public ICommand SelectionChangedCommand
        {
            get { return (ICommand)GetValue(SelectionChangedCommandProperty); }
            set { SetValue(SelectionChangedCommandProperty, value); }
        }

        public object SelectionChangedCommandParameter
        {
            get { return GetValue(SelectionChangedCommandParameterProperty); }
            set { SetValue(SelectionChangedCommandParameterProperty, value); }
        }

        public ICommand MouseDoubleClickCommand
        {
            get { return (ICommand)GetValue(MouseDoubleClickCommandProperty); }
            set { SetValue(MouseDoubleClickCommandProperty, value); }
        }

        public object MouseDoubleClickCommandParameter
        {
            get { return GetValue(MouseDoubleClickCommandParameterProperty); }
            set { SetValue(MouseDoubleClickCommandParameterProperty, value); }
        }

        public object VisibleItem
        {
            get { return GetValue(VisibleItemProperty); }
            set { SetValue(VisibleItemProperty, value); }
        }

        public bool MultiSelection
        {
            get { return (bool)this.GetValue(MultiSelectionProperty); }
            set { this.SetValue(MultiSelectionProperty, value); }
        }

        public IList SelectedItems
        {
            get { return (IList)this.GetValue(SelectedItemsProperty); }
            set { this.SetValue(SelectedItemsProperty, value); }
        }

        public bool UsesCustomTemplates
        {
            get { return (bool)this.GetValue(UsesCustomTemplatesProperty); }
            set { this.SetValue(UsesCustomTemplatesProperty, value); }
        }

        /// <summary>
        /// If the key event comes from the tree itself, everything expands; otherwise the nearest
        /// enclosing TreeViewItem and its descendants expand. The event is marked handled even when
        /// no item is found, so the base class never sees that key.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (this.UsesCustomTemplates && e.Key == Key.Multiply)
            {
                if (e.OriginalSource is TreeView)
                {
                    TreeViewHelper.ExpandAll(e.OriginalSource as TreeView);
                }
                else
                {
                    var elem = e.OriginalSource as DependencyObject;
                    if (elem != null)
                    {
                        // The original source is usually an element inside an item template, so
                        // the search starts there and climbs to the owning TreeViewItem.
                        var treeViewItem = VisualTreeHelperExtended.GetCurrentOrAncestor(elem, typeof(TreeViewItem)) as TreeViewItem;
                        if (treeViewItem != null)
                        {
                            TreeViewHelper.ExpandItemAndSubItems(treeViewItem);
                        }
                    }
                }

                e.Handled = true;
            }
            else
            {
                base.OnKeyDown(e);
            }
        }

        /// <summary>
        /// Every generated container is a MultiSelectTreeViewItem, whatever MultiSelection says;
        /// the anchor and selection code below depends on this because it casts containers with
        /// "as".
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new MultiSelectTreeViewItem();
        }

        /// <summary>
        /// In multi-selection mode only MultiSelectTreeViewItem instances are used directly, so a
        /// plain TreeViewItem placed in Items gets wrapped in a generated container. Otherwise any
        /// TreeViewItem counts, and null is never its own container.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            if (item != null)
            {
                if (this.MultiSelection)
                {
                    if (item is MultiSelectTreeViewItem)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return (item is TreeViewItem);
                }
            }

            return false;
        }

        protected override void OnSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e)
        { 
            // Container selection changes made by OnSelectedItemsChanged end here, so a multi-item
            // assignment does not run SelectionChangedCommand once per item.
            if (this._isProcessingMultiSelection)
            {
                e.Handled = true;
                return;
            }

            base.OnSelectedItemChanged(e);

            // Compares references against the direct Items only. With Items {A, B}, selecting A
            // gives true and selecting A's child gives false.
            bool selectionAtRoot = false;
            foreach (var item in this.Items)
            {
                if (item == e.NewValue)
                {
                    selectionAtRoot = true;
                    break;
                }
            }

            this.IsSelectionAtRoot = selectionAtRoot;

            // Returns early when the new item has a container that is not selection-active and
            // whose own child containers are not yet generated. In that case TagPathFromRoot and
            // the command are left unchanged for this event.
            TreeViewItem selectedItem = TreeViewHelper.ContainerFromItem(this, e.NewValue);
            if (selectedItem != null && !selectedItem.IsSelectionActive && selectedItem.ItemContainerGenerator.Status != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
            {
                // Flow here only for late generation (deferred TreeViewItems)! This prevents not needed intermediate steps with imcomplete data.
                return;
            }

            this.TagPathFromRoot = BuildTagPathToRoot(selectedItem);

            if (SelectionChangedCommand != null)
            {
                if (SelectionChangedCommandParameter != null)
                {
                    SelectionChangedCommand.Execute(SelectionChangedCommandParameter);
                }
                else
                {
                    SelectionChangedCommand.Execute(this.SelectedItem);
                }
            }
        }

        /// <summary>
        /// Walks up the ancestor TreeViewItems, not counting the item itself, and prepends each
        /// Tag. It stops at the first ancestor without a Tag. Example: an item under "Sales", which
        /// sits under "Reports", gives "Reports\Sales" ("Sales" first, then "\Sales" prefixed with
        /// "Reports"). A top-level item gives an empty string.
        /// </summary>
        private string BuildTagPathToRoot(TreeViewItem currentItem)
        {
            string tagPath = string.Empty;
            
            for (var parent = VisualTreeHelperExtended.GetAncestor(currentItem, typeof(TreeViewItem)) as TreeViewItem; parent != null && parent.Tag != null; parent = VisualTreeHelperExtended.GetAncestor(parent, typeof(TreeViewItem)) as TreeViewItem)
            {
                if (!string.IsNullOrEmpty(tagPath))
                {
                    tagPath = "\\" + tagPath;
                }

                tagPath = parent.Tag.ToString() + tagPath;
            }

            return tagPath;
        }

        /// <summary>
        /// Only acts when MouseDoubleClickCommand is set. Each early return below also skips
        /// base.OnPreviewMouseDoubleClick, so clicks outside an item container or inside a TextBox
        /// are dropped entirely.
        /// </summary>
        protected override void OnPreviewMouseDoubleClick(MouseButtonEventArgs e)
        {
            if (this.MouseDoubleClickCommand != null)
            { 
                DependencyObject depObj = e.OriginalSource as DependencyObject;
                if (this.SelectedItem == null || depObj == null)
                {
                    return;
                }

                // ContainerFromElement maps the clicked element to the item container that owns
                // it; a click on empty tree space yields nothing and ends the handling.
                DependencyObject container = this.ContainerFromElement(depObj);
                if (container == null || container == DependencyProperty.UnsetValue)
                {
                    return;
                }

                // Climbs the visual tree from the click target. A TextBox reached before the item
                // container cancels the command; reaching the MultiSelectTreeViewItem first allows
                // it.
                DependencyObject parent = depObj;
                while (parent != null)
                {
                    if (parent is TextBox)
                    {
                        return; // we are dealing with TextBox in edit mode.
                    }

                    if (parent is MultiSelectTreeViewItem)
                    {
                        break;
                    }

                    parent = VisualTreeHelper.GetParent(parent);
                }

                // An explicit parameter wins over SelectedItem. If CanExecute is false the event
                // goes on to the base class unhandled.
                object commandParameter = MouseDoubleClickCommandParameter != null ? MouseDoubleClickCommandParameter : SelectedItem;
                if (MouseDoubleClickCommand.CanExecute(commandParameter))
                {
                    MouseDoubleClickCommand.Execute(commandParameter);
                    e.Handled = true;
                    return;
                }
            }

            base.OnPreviewMouseDoubleClick(e);
        }

        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);

            // Only the added items are passed, so items already present are not expanded again.
            DoExpandRootItems(e.NewItems);
        }

        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);

            // The whole new source is passed; setting ItemsSource to null does nothing here
            // because DoExpandRootItems ignores null.
            DoExpandRootItems(newValue);
        }

        /// <summary>
        /// Items may be TreeViewItems or data objects. For a data object seen before containers
        /// exist, the method subscribes once to StatusChanged and returns at once. When generation
        /// reports ContainersGenerated, the handler reruns the whole list and unsubscribes, so the
        /// remaining items are handled in that rerun.
        /// </summary>
        private void DoExpandRootItems(IEnumerable items)
        {
            if (this.ExpandRootItems && items != null)
            {
                foreach (var item in items)
                {
                    TreeViewItem treeItem = item as TreeViewItem;
                    if (treeItem == null)
                    {
                        if (this.ItemContainerGenerator.Status != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                        {
                            // Flow here for first time, if ItemsSource is set!
                            // It will subscribe to the first pass-ending generation of item containers and fix realization later. (trick!)
                            EventHandler statusChangedHandler = null;
                            // The handler is declared as null first so that the lambda can refer
                            // to itself and detach after the single run it needs.
                            statusChangedHandler = (d, e) =>
                            {
                                if (this.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                                {
                                    this.DoExpandRootItems(items);
                                    this.ItemContainerGenerator.StatusChanged -= statusChangedHandler;
                                }
                            };

                            this.ItemContainerGenerator.StatusChanged += statusChangedHandler;
                            return;
                        }
                        else
                        {
                            treeItem = this.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
                        }
                    }

                    // A TreeViewItem with no logical parent, or with the tree as its parent, is taken to be a root item.
                    if (treeItem != null && (treeItem.Parent == null || treeItem.Parent == this)) // Root item.
                    {
                        // Expanding generates the item's child containers as well.
                        treeItem.IsExpanded = true;
                    }
                }
            }
        }

        private static void OnVisibleItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Flow here only after view has been loaded and bindings have been set. OK
            if (e.OldValue != e.NewValue && e.NewValue != null)
            {
                var treeView = d as CommandTreeView;
                if (treeView != null)
                {
                    TreeViewHelper.BringIntoView(treeView, e.NewValue);
                }
            }
        }

        /// <summary>
        /// Moves the anchor mark from the container of the old anchor item to the container
        /// of the new anchor item.
        /// </summary>
        /// <param name="oldAnchor">The item that loses the anchor mark, or <b>null</b>.</param>
        /// <param name="newAnchor">The item that gets the anchor mark, or <b>null</b>.</param>
        internal void UpdateAnchorItem(object oldAnchor, object newAnchor)
        {
            // Clear the anchor property for any existing anchor item within the list 
            if (oldAnchor != null)
            {
                // Items whose container cannot be found or is not a MultiSelectTreeViewItem are
                // skipped silently, which happens for instance when the item is not realized.
                MultiSelectTreeViewItem anchorItem = TreeViewHelper.ContainerFromItem(this, oldAnchor) as MultiSelectTreeViewItem;
                if (anchorItem != null)
                {
                    anchorItem.IsAnchorItem = false;
                }
            }

            if (newAnchor != null)
            {
                // Set the anchor item property on the supplied item
                MultiSelectTreeViewItem anchorItem = TreeViewHelper.ContainerFromItem(this, newAnchor) as MultiSelectTreeViewItem;
                if (anchorItem != null)
                {
                    anchorItem.IsAnchorItem = true;
                }
            }
        }

        /// <summary>
        /// Removes the specified items from selection.
        /// </summary>
        /// <param name="selection">The set of items to remove from selection</param>
        internal void RemoveSelection(IList selection)
        {
            // Element 0 is the anchor, matching OnSelectedItemsChanged, which marks
            // newSelection[0]. A null or empty list changes nothing.
            if (selection != null && selection.Count > 0)
            {
                object removedAnchor = selection[0];
                this.UpdateAnchorItem(removedAnchor, null);

                foreach (object item in selection)
                {
                    // Only realized MultiSelectTreeViewItem containers are deselected.
                    Object treeViewItem = TreeViewHelper.ContainerFromItem(this, item);
                    var item1 = treeViewItem as MultiSelectTreeViewItem;
                    if (item1 != null)
                    {
                        item1.IsSelected = false;
                    }
                }
            }
        }

        /// <summary>
        /// Based on the current modifier keys, updates the set of selected item within
        /// a multi selection tree.
        /// </summary>
        /// <param name="treeViewItem">A <see cref="MultiSelectTreeViewItem"/> that was most  
        /// recently selected.</param>
        internal void UpdateSelectedItems(MultiSelectTreeViewItem treeViewItem)
        {
            // The data item is taken from the container's DataContext. The switch matches
            // Keyboard.Modifiers exactly, so combinations such as Alt+Control fall to the default
            // case and give a single selection. A new list is always assigned, so the
            // SelectedItems callback runs even when the contents end up the same.
            if (treeViewItem != null)
            {
                var selected = new List<object>();
                var item = treeViewItem.DataContext;
                switch (Keyboard.Modifiers)
                {
                    case ModifierKeys.Control:
                    // Control with or without Shift toggles one item and keeps the rest.
                    case ModifierKeys.Control | ModifierKeys.Shift:

                        if (this.SelectedItems != null)
                        {
                            selected = SelectedItems.Cast<object>().ToList();
                        }

                        // ctrl + Click on a item, toggles selection - no range updating
                        int index = selected.IndexOf(item);

                        if (index < 0)
                        {
                            selected.Add(item);
                        }
                        else
                        {
                            selected.Remove(item);
                        }

                        break;

                    case ModifierKeys.Shift:
                        // Shift without an existing selection acts like a plain click.
                        if (this.SelectedItems != null && this.SelectedItems.Count > 0)
                        {
                            selected = this.CreateShiftSelection(item);
                        }
                        else
                        {
                            selected.Add(item);
                        }
                        break;

                    default:

                        // new (singular) selection
                        selected.Add(item);
                        break;
                }

                this.SelectedItems = selected;
            }
        }

        /// <summary>
        /// Creates set of selected items, which satisfy condition: shift key was pressed and 
        /// new selection occurs (a.k.a. select some neighb. items)
        /// </summary>
        /// <param name="selectedItem">The item to be last in formed set.</param>
        /// <returns>List of selected items.</returns>
        private List<object> CreateShiftSelection(object selectedItem)
        {
            // The anchor is SelectedItems[0]. The walk collects visible items from whichever of
            // the anchor or the clicked item comes first up to the other. If the clicked item came
            // first, the list is reversed so the anchor stays at index 0. Example: with the order
            // A, B, C, D, anchor C and a click on A, the walk gives [A, B, C], reversed to [C, B,
            // A].
            object anchor = this.SelectedItems[0];

            bool isInserting = false;
            List<object> selection = new List<object>();

            this.FindShiftSelection(this.ItemsSource, ref isInserting, selection, anchor, selectedItem);

            if (selection[0] == selectedItem)
            {
                selection.Reverse();
            }

            return selection;
        }

        /// <summary>
        /// Recursively creates after shoft pressed new list of selected items.
        /// </summary>
        /// <param name="items">The items to be present in the set.</param>
        /// <param name="isInserting">if set to <c>true</c> [is inserting].</param>
        /// <param name="selection">The new set of selected items.</param>
        /// <param name="anchor">The item, which was last selected.</param>
        /// <param name="final">The item to be last in formed set.</param>
        /// <returns>is search ended, <c>bool</c> true or false </returns>
        private bool FindShiftSelection(IEnumerable items, ref bool isInserting, List<object> selection, object anchor, object final)
        {
            // isInserting is passed by reference so one range can start at one nesting level and
            // end at another. Returning true stops every level of the recursion at once.
            foreach (object data in items)
            {
                if (data == anchor || data == final)
                {
                    isInserting = !isInserting;

                    // The first match opens the range and the second closes it. When the anchor is
                    // also the clicked item, the first match adds it and ends the search, which
                    // gives a one-item selection.
                    if (!isInserting || (data == anchor && data == final))
                    {
                        selection.Add(data);
                        return true;
                    }
                }

                // The anchor or end item is matched even without a visible container. Other items
                // are collected and descended into only when their container is visible, and only
                // expanded containers are descended, so collapsed subtrees stay out of the range.
                MultiSelectTreeViewItem item = TreeViewHelper.ContainerFromItem(this, data) as MultiSelectTreeViewItem;

                if (item != null && item.IsVisible)
                {
                    if (isInserting)
                    {
                        selection.Add(data);
                    }

                    if (item.IsExpanded)
                    {
                        bool isFound = this.FindShiftSelection(item.ItemsSource, ref isInserting, selection, anchor, final);
                        if (isFound)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Assumes d is a CommandTreeView. The old containers are deselected and the new ones
        /// selected under the flag, so the SelectedItemChanged events they raise are swallowed.
        /// </summary>
        private static void OnSelectedItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CommandTreeView tree = d as CommandTreeView;

            tree._isProcessingMultiSelection = true;

            IList oldSelection = e.OldValue as IList;
            tree.RemoveSelection(oldSelection);

            var newSelection = e.NewValue as IList;
            if (newSelection != null)
            {
                // if at least one item is selected, set the first item to the anchor!?
                if (newSelection != null && newSelection.Count > 0)
                {
                    // The first element becomes the anchor for later Shift-click ranges.
                    tree.UpdateAnchorItem(null, newSelection[0]);
                }

                // if (only) this one is selected - no need to do multiselection accounting...
                if (newSelection.Count == 1)
                {
                    // With exactly one item the flag is cleared before selecting it, so
                    // OnSelectedItemChanged handles that selection normally: root check, tag path
                    // and command.
                    tree._isProcessingMultiSelection = false;
                }

                foreach (object item in newSelection)
                {
                    var treeViewItem = TreeViewHelper.ContainerFromItem(tree, item) as MultiSelectTreeViewItem;
                    if (treeViewItem != null)
                    {
                        treeViewItem.IsSelected = true;
                    }
                }
            }

            // Cleared in every case, including a null new list.
            tree._isProcessingMultiSelection = false;
        }
    }
}
