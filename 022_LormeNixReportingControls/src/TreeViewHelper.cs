using System;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Reporting.Controls
{
    /// <summary>
    /// Helper methods for a <see cref="TreeView"/>.
    /// </summary>
    public static class TreeViewHelper
    {
        /// <summary>
        /// Expands all of the items in a <see cref="TreeView"/>.
        /// </summary>
        /// <param name="treeView">The <see cref="TreeView"/> with items to expand.</param>
        public static void ExpandAll(this TreeView treeView)
        {
            ExpandSubContainers(treeView);
        }

        /// <summary>
        /// Selects the specified <see cref="TreeViewItem"/> if it is present in the <see cref="TreeView"/>, expanding parent items as necesary to do so.
        /// </summary>
        /// <param name="treeView">The <see cref="TreeView"/> containing the item.</param>
        /// <param name="item">The <see cref="TreeViewItem"/> to select.</param>
        public static void SelectItem(this TreeView treeView, object item)
        {
            // The fast path covers items whose containers already exist; otherwise parents are
            // expanded to generate them.
            var container = treeView.ContainerFromItem(item);

            if (container != null)
            {
                container.IsSelected = true;
                container.BringIntoView();
                container.Focus();

                return;
            }

            // The item may be selected later, asynchronously, once container generation finishes
            // for the branches on its path.
            ExpandAndSelectItem(treeView, item, true);
        }

        /// <summary>
        /// Gets the <see cref="TreeViewItem"/> which displays the specified data object.
        /// </summary>
        /// <param name="treeView">The <see cref="TreeView"/> which contains the item.</param>
        /// <param name="item">The item which the <see cref="TreeViewItem"/> is displaying.</param>
        /// <returns>The <see cref="TreeViewItem"/> which displays the given item, or null if it was not found.</returns>
        public static TreeViewItem ContainerFromItem(this TreeView treeView, object item)
        {
            // See if the item is present on the second level
            TreeViewItem result = treeView.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;

            if (result != null)
            {
                return result;
            }

            // Recursively go over the items
            return ContainerFromItem(treeView.ItemContainerGenerator, treeView.Items, item);
        }

        /// <summary>
        /// Gets the data object which a given <see cref="TreeViewItem"/> is displaying.
        /// </summary>
        /// <param name="treeView">The <see cref="TreeView"/> that the container belongs to.</param>
        /// <param name="container">The <see cref="TreeViewItem"/> to find the data object for.</param>
        /// <returns>The data object corresponding to the <see cref="TreeViewItem"/>.</returns>
        public static object ItemFromContainer(this TreeView treeView, TreeViewItem container)
        {
            // See if the item is present on the second level
            object result = treeView.ItemContainerGenerator.ItemFromContainer(container);

            // ItemFromContainer returns UnsetValue, not null, when the container does not belong
            // to this generator.
            if (result != null && result != DependencyProperty.UnsetValue)
            {
                return result;
            }

            // Recursively go over the items
            return ItemFromContainer(treeView.ItemContainerGenerator, treeView.Items, container);
        }

        /// <summary>
        /// Brings the <see cref="TreeViewItem"/> which displays the specified data object into the view,
        /// expanding its parent elements as necessary.
        /// </summary>
        /// <param name="treeView">The <see cref="TreeView"/> containing the item.</param>
        /// <param name="item">The item to bring into view.</param>
        public static void BringIntoView(this TreeView treeView, object item)
        {
            var container = treeView.ContainerFromItem(item);

            if (container != null)
            {
                container.BringIntoView();

                return;
            }

            ExpandAndSelectItem(treeView, item, false);
        }

        /// <summary>
        /// Expands all of the <see cref="TreeViewItem"/> objects in a tree which match the specified conditions.
        /// </summary>
        /// <param name="treeView">The <see cref="TreeView"/> to expand.</param>
        /// <param name="shouldExpand">A <see cref="Predicate{T}"/> which returns true if an item should be expanded, or false if it should be left alone.</param>
        public static void ExpandTreeItems(this TreeView treeView, Predicate<object> shouldExpand)
        {
            ExpandItems(treeView, shouldExpand);
        }

        /// <summary>
        /// Expands a <see cref="TreeViewItem"/> and all of its sub items.
        /// </summary>
        /// <param name="treeViewItem">The <see cref="TreeViewItem"/> to expand.</param>
        public static void ExpandItemAndSubItems(this TreeViewItem treeViewItem)
        {
            if (treeViewItem != null)
            {
                treeViewItem.IsExpanded = true;

                // Containers for the children only exist after the item has been expanded and its
                // generator has run, so expansion of the subtree may complete later, after this
                // method returns.
                if (treeViewItem.ItemContainerGenerator.Status != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                {
                    EventHandler eh = null;
                    // The handler removes itself once containers exist, so a later regeneration of
                    // this item does not expand its children again.
                    eh = (d, e) =>
                         {
                             if (treeViewItem.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                             {
                                 ExpandSubContainers(treeViewItem);
                                 treeViewItem.ItemContainerGenerator.StatusChanged -= eh;
                             }
                         };
                    treeViewItem.ItemContainerGenerator.StatusChanged += eh;
                }
                else
                {
                    ExpandSubContainers(treeViewItem);
                }
            }
        }

        /// <summary>
        /// Expands every child that has children of its own and recurses through the whole tree;
        /// items whose containers are not yet realised at this level are skipped.
        /// </summary>
        private static void ExpandSubContainers(ItemsControl parentContainer)
        {
            foreach (var item in parentContainer.Items)
            {
                var currentContainer = parentContainer.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;

                // Items without children are skipped and left unexpanded; setting IsExpanded on a
                // leaf would have no visible effect.
                if ((currentContainer != null) && (currentContainer.Items.Count > 0))
                {
                    currentContainer.IsExpanded = true;

                    // Until the generator reports ContainersGenerated, ContainerFromItem returns
                    // null for every child, so recursing now would expand nothing below this
                    // level.
                    if (currentContainer.ItemContainerGenerator.Status != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                    {
                        EventHandler eh = null;
                        eh = (d, e) =>
                             {
                                 if (currentContainer.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                                 {
                                    ExpandSubContainers(currentContainer);
                                    currentContainer.ItemContainerGenerator.StatusChanged -= eh;
                                }
                             };
                        currentContainer.ItemContainerGenerator.StatusChanged += eh;
                    }
                    else
                    {
                        ExpandSubContainers(currentContainer);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true once the item is found and handled, false when it is absent, and null when
        /// a branch whose containers are still being generated is searched later, from the
        /// StatusChanged handler; such a branch is left expanded so that its generation completes.
        /// </summary>
        private static bool? ExpandAndSelectItem(ItemsControl parentContainer, object itemToSelect, bool selectItem)
        {
            bool? result = false;
            // Look for the item among the direct children first.
            foreach (var item in parentContainer.Items)
            {
                var currentContainer = parentContainer.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;

                // Matching uses reference equality on object, so an equal but different instance
                // of a value is not found.
                if ((item == itemToSelect) && (currentContainer != null))
                {
                    if (selectItem)
                    {
                        currentContainer.IsSelected = true;
                        currentContainer.BringIntoView();
                        currentContainer.Focus();
                    }
                    else
                    {
                        currentContainer.BringIntoView();
                    }

                    return true;
                }
            }

            // Do this in a second pass to avoid changes to the control being made while
            // we are iterating over it
            foreach (var item in parentContainer.Items)
            {
                var currentContainer = parentContainer.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;

                if ((currentContainer != null) && (currentContainer.Items.Count > 0))
                {
                    // Keep track of whether or not the container was expanded so we don't 
                    // unnecessarily expand or collapse the control during this process.
                    bool wasExpanded = currentContainer.IsExpanded;
                    bool? found;

                    // The branch must be opened so that its child containers get generated and can
                    // be searched.
                    currentContainer.IsExpanded = true;

                    if (currentContainer.ItemContainerGenerator.Status != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                    {
                        EventHandler eh = null;
                        eh = (d, e) =>
                             {
                                 if (currentContainer.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                                 {
                                     // If the deferred search fails, the branch goes back to its
                                     // earlier expansion state, so searching does not leave
                                     // unrelated branches open; a search still pending below
                                     // keeps it open.
                                     if (ExpandAndSelectItem(currentContainer, itemToSelect, selectItem) == false)
                                     {
                                         currentContainer.IsExpanded = wasExpanded;
                                     }

                                     currentContainer.ItemContainerGenerator.StatusChanged -= eh;
                                 }
                             };
                        currentContainer.ItemContainerGenerator.StatusChanged += eh;
                        result = null;
                    }
                    else if ((found = ExpandAndSelectItem(currentContainer, itemToSelect, selectItem)) == false)
                    {
                        currentContainer.IsExpanded = wasExpanded;
                    }
                    else if (found == null)
                    {
                        result = null;
                    }
                    else
                    {
                        return true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Depth-first search: checks the direct children of each realised container before
        /// descending into them. Collapsed or unrealised branches yield no container and are not
        /// searched, so null can mean "not currently generated".
        /// </summary>
        private static TreeViewItem ContainerFromItem(ItemContainerGenerator parentItemContainerGenerator, ItemCollection itemCollection, object item)
        {
            foreach (var currentItem in itemCollection)
            {
                var parent = parentItemContainerGenerator.ContainerFromItem(currentItem) as TreeViewItem;

                if (parent != null)
                {
                    var searchedItem = parent.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;

                    if (searchedItem != null)
                    {
                        // We've found the container that we are after
                        return searchedItem;
                    }
                    else
                    {
                        // Look for any items that are children of the current item
                        searchedItem = ContainerFromItem(parent.ItemContainerGenerator, parent.Items, item);

                        if (searchedItem != null)
                        {
                            // We've found the item
                            return searchedItem;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Same depth-first walk as ContainerFromItem; the generator returns UnsetValue rather than
        /// null when the container is not one of its own, which is why both are checked.
        /// </summary>
        private static object ItemFromContainer(ItemContainerGenerator parentItemContainerGenerator, ItemCollection itemCollection, TreeViewItem container)
        {
            foreach (var currentItem in itemCollection)
            {
                var parent = parentItemContainerGenerator.ContainerFromItem(currentItem) as TreeViewItem;

                if (parent == null)
                {
                    continue;
                }

                var searchedItem = parent.ItemContainerGenerator.ItemFromContainer(container);

                if (searchedItem != null && searchedItem != DependencyProperty.UnsetValue)
                {
                    // We've found the container that we are after
                    return searchedItem;
                }
                else
                {
                    // Look for any items that are children of the current item
                    searchedItem = ItemFromContainer(parent.ItemContainerGenerator, parent.Items, container);
                    // Only null is checked here because the recursive call never returns
                    // UnsetValue; it returns either a found item or null.
                    if (searchedItem != null)
                    {
                        // We've found the item
                        return searchedItem;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Children are tested with the predicate only after their parent is expanded, so an item
        /// whose parent the predicate rejects is never reached, even if it would match.
        /// </summary>
        private static void ExpandItems(ItemsControl parentContainer, Predicate<object> shouldExpand)
        {
            foreach (var item in parentContainer.Items)
            {
                if (shouldExpand(item))
                {
                    var currentContainer = parentContainer.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;

                    if (currentContainer != null)
                    {
                        currentContainer.IsExpanded = true;

                        if (currentContainer.ItemContainerGenerator.Status != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                        {
                            EventHandler eh = null;
                            eh = (d, e) =>
                                 {
                                     if (currentContainer.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                                     {
                                        // The handler is detached before recursing, so a status
                                        // change raised while recursing cannot run it a second
                                        // time.
                                        currentContainer.ItemContainerGenerator.StatusChanged -= eh;
                                        ExpandItems(currentContainer, shouldExpand);
                                    }
                                 };
                            currentContainer.ItemContainerGenerator.StatusChanged += eh;
                        }
                        else
                        {
                            ExpandItems(currentContainer, shouldExpand);
                        }
                    }
                }
            }
        }
    }
}
