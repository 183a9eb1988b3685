using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LormeNix.Foundation.UI.Interfaces;

namespace LormeNix.Foundation.UI.Behaviors
{
    /// <summary>
    /// Allows to bind a SelectedItem in a TreeView
    /// </summary>
    public static class TreeViewSelectedItemBehavior
    {
        /// <summary>
        /// Gets the selected item.
        /// </summary>
        /// <param name="dependencyObject">The dependency object.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">dependencyObject</exception>
        public static object GetSelectedItem(DependencyObject dependencyObject)
        {
            if (dependencyObject == null) throw new ArgumentNullException("dependencyObject");

            return dependencyObject.GetValue(SelectedItemProperty);
        }

        /// <summary>
        /// Sets the selected item.
        /// </summary>
        /// <param name="dependencyObject">The dependency object.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="System.ArgumentNullException">dependencyObject</exception>
        public static void SetSelectedItem(DependencyObject dependencyObject, object value)
        {
            if (dependencyObject == null) throw new ArgumentNullException("dependencyObject");

            dependencyObject.SetValue(SelectedItemProperty, value);
        }

        /// <summary>
        /// Gets the is synchronized.
        /// </summary>
        /// <param name="dependencyObject">The dependency object.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">dependencyObject</exception>
        public static bool GetIsSynchronized(DependencyObject dependencyObject)
        {
            if (dependencyObject == null) throw new ArgumentNullException("dependencyObject");

            return (bool)dependencyObject.GetValue(IsSynchronizedProperty);
        }

        /// <summary>
        /// Sets the is synchronized.
        /// </summary>
        /// <param name="dependencyObject">The dependency object.</param>
        /// <param name="value">if set to <c>true</c> [value].</param>
        /// <exception cref="System.ArgumentNullException">dependencyObject</exception>
        public static void SetIsSynchronized(DependencyObject dependencyObject, bool value)
        {
            if (dependencyObject == null) throw new ArgumentNullException("dependencyObject");

            dependencyObject.SetValue(IsSynchronizedProperty, value);
        }

        /// <summary>
        /// We can not data bind directly to the selected item in a
        /// TreeViewItem, so we have to use this cheesy attached property
        /// to propogate the data from the UI into the view model. Data
        /// binding works fine in the other direction.
        /// </summary>
        private static void OnSelectedItemChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs eventArgs)
        {
            // Caps how many levels below a parent with an active multi-quote the search may
            // descend; every other path step searches only the parent's direct children.
            const int stackMaxCapacity = 4; //for multiquote maximum operation number that can be processed is 4. for now only 4 is capped in tree view
            var tree = (TreeView)dependencyObject;
            EnsureTreeIsSynchronized(tree);
            // A null new value means a clear, so the previously bound item is looked up and
            // deselected instead of selected.
            var doSelection = eventArgs.NewValue != null;
            var item = eventArgs.NewValue ?? eventArgs.OldValue;
            // Skips the container search when the tree already shows this item (or, for a clear,
            // no longer shows it), which also stops the round trip from Tree_SelectedItemChanged
            // back into this handler.
            if (doSelection ? item != tree.SelectedItem : item != null && item == tree.SelectedItem)
            {
                // Items that know their parent are found by walking the path from the root, which
                // expands only that branch; other items fall back to an unbounded search of the
                // whole tree.
                TreeViewItem treeViewItem = item is IHierarchicalDataContext hierarchicalDataContext
                    ? GetTreeViewItemByParent(tree, hierarchicalDataContext, stackMaxCapacity)
                    : GetTreeViewItem(tree, item, DegreeOfRecursion.NoLimit);
                // Null means no container was found or generated, and the change is then silently
                // ignored.
                if (treeViewItem != null)
                    treeViewItem.IsSelected = doSelection;
            }
        }

        /// <summary>
        /// Setting IsSynchronized hooks SelectedItemChanged once, so binding SelectedItem alone is
        /// enough to get UI-to-view-model updates.
        /// </summary>
        private static void EnsureTreeIsSynchronized(TreeView tree)
        {
            SetIsSynchronized(tree, true);
        }

        private static TreeViewItem GetTreeViewItemByParent(TreeView tree, IHierarchicalDataContext data, int multiQuoteMaxRecursion)
        {
            // The stack holds the root-most ancestor on top, so popping visits the path from the
            // tree downwards.
            var pathToItem = GetPathToItem(data);

            ItemsControl container = tree;
            while (pathToItem.Count > 0 && container != null)
            {
                var parent = pathToItem.Pop();
                // A degree of 1 lets GetTreeViewItem check only the direct children of the current
                // container for the next path element.
                int degreeOfRecursion = parent is IMultiQuoteProvider { IsMultiQuoteActive: true } ? multiQuoteMaxRecursion : 1;

                // If any step fails the container becomes null and the loop ends early.
                container = GetTreeViewItem(container, parent, DegreeOfRecursion.Max(degreeOfRecursion));
            }

            // Guards against the loop stopping at a container other than the requested item, for
            // example when the path ran out or a step found nothing.
            return container?.DataContext == data ? container as TreeViewItem : null;
        }

        /// <summary>
        /// Always contains at least the item itself; an item with a null Parent yields a
        /// one-element stack.
        /// </summary>
        private static Stack<IHierarchicalDataContext> GetPathToItem(IHierarchicalDataContext item)
        {
            var pathToItem = new Stack<IHierarchicalDataContext>();
            var parentItem = item;
            do
            {
                pathToItem.Push(parentItem);
                parentItem = parentItem.Parent;
            }
            while (parentItem != null);

            return pathToItem;
        }

        /// <summary>
        /// Depth-first search that expands and generates containers as it goes; degreeOfRecursion
        /// limits how many levels below the container are searched.
        /// </summary>
        private static TreeViewItem GetTreeViewItem(ItemsControl container, object item, DegreeOfRecursion degreeOfRecursion)
        {
            if (container != null)
            {
                if (container.DataContext == item)
                    return container as TreeViewItem;

                // Next is null once the degree reaches 0, so a container at the depth limit is
                // compared but never expanded.
                if (degreeOfRecursion.Next == null)
                    return null;

                // Expand the current container
                var isExpanded = false;
                // Records whether this call expanded the node so it can be collapsed again if the
                // item is not found beneath it.
                if (container is TreeViewItem && !((TreeViewItem)container).IsExpanded)
                {
                    container.SetValue(TreeViewItem.IsExpandedProperty, true);
                    isExpanded = true;
                }

                // Try to generate the ItemsPresenter and the ItemsPanel.
                // by calling ApplyTemplate.  Note that in the 
                // virtualizing case, the ItemsPanel will never be generated.
                // Silverlight has a similar issue.
                container.ApplyTemplate();
                // FindName returns null when the template has no element of that name.
                var itemsPresenter = (ItemsPresenter)container.Template.FindName("ItemsHost", container);
                if (itemsPresenter != null)
                    itemsPresenter.ApplyTemplate();
                else
                {
                    // The Tree template has not named the ItemsPresenter, 
                    // so walk the descendents and find the ItemsPresenter
                    itemsPresenter = FindVisualChild<ItemsPresenter>(container);
                    if (itemsPresenter == null)
                    {
                        // A layout pass may be needed before the ItemsPresenter exists in the
                        // visual tree.
                        container.UpdateLayout();
                        itemsPresenter = FindVisualChild<ItemsPresenter>(container);
                    }
                }

                // Assumes an ItemsPresenter was found; its first child is the items host panel.
                if (VisualTreeHelper.GetChildrenCount(itemsPresenter) > 0)
                {
                    var itemsHostPanel = (Panel)VisualTreeHelper.GetChild(itemsPresenter, 0);

                    // Ensure that the generator for this panel has been created.
                    var children = itemsHostPanel.Children;

                    var virtualizingPanel = itemsHostPanel as VirtualizingStackPanel;

                    // The count is read once, so items added during the search are not visited.
                    for (int i = 0, count = container.Items.Count; i < count; i++)
                    {
                        TreeViewItem subContainer;
                        if (virtualizingPanel != null)
                        {
                            // Bring the item into view so 
                            // that the container will be generated.
                            virtualizingPanel.BringIndexIntoViewPublic(i);
                            subContainer = (TreeViewItem)container.ItemContainerGenerator.
                                ContainerFromIndex(i);
                        }
                        else
                        {
                            subContainer = (TreeViewItem)container.ItemContainerGenerator.
                                ContainerFromIndex(i);

                            // Bring the item into view to maintain the 
                            // same behavior as with a virtualizing panel.
                            subContainer.BringIntoView();
                        }

                        if (subContainer != null)
                        {
                            // Search the next level for the object.
                            var resultContainer = GetTreeViewItem(subContainer, item, degreeOfRecursion.Next);
                            // Returns at the first match, leaving the matched branch expanded so
                            // the item is visible.
                            if (resultContainer != null)
                                return resultContainer;
                        }
                    }

                    // Maintain the expanded state
                    if (isExpanded)
                        container.SetValue(TreeViewItem.IsExpandedProperty, false);
                }
            }

            return null;
        }

        /// <summary>
        /// Depth-first, returning the first descendant of type T, or null when none exists.
        /// </summary>
        private static T FindVisualChild<T>(Visual visual) where T : Visual
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(visual); i++)
            {
                var child = (Visual)VisualTreeHelper.GetChild(visual, i);
                if (child != null)
                {
                    if (child is T)
                        return child as T;

                    T childOfChild = FindVisualChild<T>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return default;
        }

        private static void OnIsSynchronizedChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs eventArgs)
        {
            var tree = (TreeView)dependencyObject;

            // Checking for true helps to avoid double registering, since OnIsSynchronizedChanged can be called twice
            if (Equals(eventArgs.NewValue, true))
                tree.SelectedItemChanged += Tree_SelectedItemChanged;
            else
                tree.SelectedItemChanged -= Tree_SelectedItemChanged;
        }

        /// <summary>
        /// Pushes the tree's own selection into the attached property, which flows to a two-way
        /// binding.
        /// </summary>
        private static void Tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var tree = (TreeView)sender;
            if (e.NewValue != GetSelectedItem(tree))
                SetSelectedItem(tree, e.NewValue);
        }

        /// <summary>
        /// Two-way by default so a plain binding on SelectedItem updates the view model without
        /// Mode=TwoWay.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.RegisterAttached("SelectedItem", typeof(object), typeof(TreeViewSelectedItemBehavior), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemChanged));
        public static readonly DependencyProperty IsSynchronizedProperty = DependencyProperty.RegisterAttached("IsSynchronized", typeof(bool), typeof(TreeViewSelectedItemBehavior), new PropertyMetadata(false, OnIsSynchronizedChanged));

        /// <summary>
        /// A chain of depth counters; Next yields the counter one level deeper and null after the
        /// last allowed level.
        /// </summary>
        private class DegreeOfRecursion
        {
            /// <summary>
            /// Its Next is itself, so the search depth never runs out.
            /// </summary>
            public static readonly DegreeOfRecursion NoLimit = new DegreeOfRecursion();

            private int _degree;
            private DegreeOfRecursion _next;

            private DegreeOfRecursion(int degree)
            {
                _degree = degree;
            }

            private DegreeOfRecursion() : this(int.MaxValue)
            {
                _next = this;
            }

            /// <summary>
            /// Created lazily and cached, so repeated calls return the same instance. Example:
            /// Max(2).Next has degree 1, its Next has degree 0, and that one's Next is null.
            /// </summary>
            public DegreeOfRecursion Next => _next ??= _degree > 0 ? new DegreeOfRecursion(_degree - 1) : null;

            public static DegreeOfRecursion Max(int max)
            {
                return new DegreeOfRecursion(max);
            }
        }
    }
}
