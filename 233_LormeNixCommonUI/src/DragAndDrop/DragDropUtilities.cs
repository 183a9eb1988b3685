using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace LormeNix.Common.UI.DragAndDrop
{
    /// <summary>
    /// Stateless helpers for drag and drop in items controls. Every method reads or edits only the
    /// controls and items passed in.
    /// </summary>
    public static class DragDropUtilities
    {
        #region Validate

        /// <summary>
        /// Gets the item container of the items control that holds the given visual
        /// </summary>
        /// <param name="itemsControl"></param>
        /// <param name="bottomMostVisual"></param>
        /// <returns></returns>
        public static FrameworkElement GetItemContainer(this ItemsControl itemsControl, Visual bottomMostVisual)
        {
            FrameworkElement itemContainer = null;

            // Returns null when either argument is null or the control has no items.
            if (itemsControl != null && bottomMostVisual != null && itemsControl.Items.Count >= 1)
            {
                DependencyObject theContainer = null;
                // Only containers that have been generated are returned, so with virtualization
                // the early ones may be null. The first one found supplies the container type to
                // search for.
                for (int i = 0; i < itemsControl.Items.Count; i++)
                {
                    theContainer = itemsControl.ItemContainerGenerator.ContainerFromIndex(i);
                    if (theContainer != null)
                    {
                        break;
                    }
                }

                // If no container has been generated yet, no item can be under the pointer, so the
                // result stays null.
                if (theContainer != null)
                {
                    // get an item container
                    itemContainer = DragDropUtilities.FindAncestor(theContainer.GetType(), bottomMostVisual);

                    // Make sure the container belongs to this items control
                    if (itemContainer != null && !itemContainer.IsDescendantOf(itemsControl))
                        itemContainer = null;
                }
            }

            return itemContainer;
        }

        /// <summary>
        /// Tells us if the item container is oriented Vertically
        /// </summary>
        /// <param name="itemContainer"></param>
        /// <returns></returns>
        public static bool HasVerticalOrientation(this FrameworkElement itemContainer)
        {
            // Stays vertical when there is no container, or when its parent panel has no
            // Orientation property (for example a Grid).
            Orientation orientation = Orientation.Vertical; // assume vertical

            if (itemContainer != null)
            {
                // Only the direct visual parent is read, so the container must sit directly in the
                // items panel.
                DependencyObject theWrapPanel = VisualTreeHelper.GetParent(itemContainer);
                // Matching by name and type lets any panel with an Orientation property work here,
                // such as StackPanel or WrapPanel.
                PropertyInfo orientationProperty = theWrapPanel.GetType().GetProperty("Orientation", typeof(Orientation));
                if (orientationProperty != null)
                {
                    //If this is not null, then the containing type of theWrapPanel has the property of type Orientation named "Orientation".
                    orientation = (Orientation)orientationProperty.GetValue(theWrapPanel, null);
                }
            }

            return orientation == Orientation.Vertical;
        }

        /// <summary>
        /// Tells us if the clicked point is in the first half of the container
        /// </summary>
        /// <param name="container"></param>
        /// <param name="clickedPoint"></param>
        /// <param name="hasVerticalOrientation"></param>
        /// <returns></returns>
        public static bool IsInFirstHalf(this FrameworkElement container, Point clickedPoint, bool hasVerticalOrientation)
        {
            // The point must be relative to the container. For a height of 30, Y = 14 is in the
            // first half and Y = 15 is not, so the exact middle counts as the second half.
            if (hasVerticalOrientation)
                return clickedPoint.Y < container.ActualHeight / 2;
            else
                return clickedPoint.X < container.ActualWidth / 2;
        }

        /// <summary>
        /// Determines whether the mouse cursor has moved at least the system's minimum drag distance horizontally or vertically
        /// </summary>
        /// <param name="initialMousePosition"></param>
        /// <param name="currentPosition"></param>
        /// <returns></returns>
        public static bool IsMovementBigEnough(Point initialMousePosition, Point currentPosition)
        {
            // Either axis alone is enough, and reaching the threshold exactly counts. With a
            // threshold of 4, a move of (4, 0) starts a drag.
            return (Math.Abs(currentPosition.X - initialMousePosition.X) >= SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(currentPosition.Y - initialMousePosition.Y) >= SystemParameters.MinimumVerticalDragDistance);
        }
        #endregion

        /// <summary>
        /// Find an ancestor object (in the visual tree) of the object passed in parameter.
        /// </summary>
        /// <param name="ancestorType"></param>
        /// <param name="visual"></param>
        /// <returns></returns>
        public static FrameworkElement FindAncestor(Type ancestorType, Visual visual)
        {
            // The start visual is tested first, so it is returned when it already has the wanted
            // type. Returns null when the root is passed without a match.
            while (visual != null && !ancestorType.IsInstanceOfType(visual))
            {
                visual = (Visual)VisualTreeHelper.GetParent(visual);
            }
            // A match that is not a FrameworkElement also gives null.
            return visual as FrameworkElement;
        }

        /// <summary>
        /// Returns FrameworkElement of the control object which has been passed to it. 
        /// If it is not a FrameworkElement, then returns null.
        /// </summary>
        /// <param name="theControlObject"></param>
        /// <returns></returns>
        public static FrameworkElement GetFrameworkElement(object theControlObject)
        {
            // Null, or any object that is not a FrameworkElement, gives null.
            FrameworkElement frameworkElement = null;

            if (theControlObject != null)
            {
                FrameworkElement theFrameworkElement = theControlObject as FrameworkElement;
                if (theFrameworkElement != null)
                {
                    frameworkElement = theFrameworkElement;
                }
            }

            return frameworkElement;
        }

        /// <summary>
        /// Checks whether the dragged item is of multi selection.
        /// </summary>
        /// <param name="theDraggedItem"></param>
        /// <returns>Returns true or false based on whether the dragged item is multi selection</returns>

        public static bool IsMultiSelection(object theDraggedItem)
        {
            bool isMultiItemSelection = false;

            // Only IList<object> counts. A List<string> or a non-generic IList is treated as one
            // single item, while an object[] counts as a list.
            if (theDraggedItem is IList<object>)
            {
                isMultiItemSelection = true;
            }

            return isMultiItemSelection;
        }

        /// <summary>
        /// Checks wether the dragged item is from the specified parent type
        /// </summary>
        /// <param name="sourceControl"></param>
        /// <param name="parentType"></param>
        /// <returns></returns>
        public static bool IsInternalDragDrop(FrameworkElement sourceControl, Type parentType)
        {
            bool isInternal = false;

            // A null source gives false.
            var sourceVisual = sourceControl as Visual;

            // The source itself is tested too, so a source of the parent type counts as internal.
            if (sourceVisual != null && FindAncestor(parentType, sourceVisual) != null)
            {
                isInternal = true;
            }

            return isInternal;
        }

        /// <summary>
        /// Return the list of object which are selected from the ItemsControl.
        /// </summary>
        /// <param name="itemsControl"></param>
        /// <returns>Returns the list of object</returns>
        public static IList<object> GetSelectedItems(this ItemsControl itemsControl)
        {
            // Order matters: ListBox derives from Selector, so it must be handled before the
            // Selector fallback or its multiple selection would be lost.
            if (itemsControl is MultiSelector)
            {
                return ((MultiSelector)itemsControl).SelectedItems.Cast<object>().ToList();
            }
            if (itemsControl is ListBox)
            {
                ListBox listBoxControl = (ListBox)itemsControl;
                if (listBoxControl.SelectionMode == SelectionMode.Single)
                {
                    // With nothing selected this is a list holding one null, not an empty list.
                    // The TreeView and Selector branches behave the same way.
                    return Enumerable.Repeat<object>(listBoxControl.SelectedItem, 1).ToList();
                }

                return listBoxControl.SelectedItems.Cast<object>().ToList();
            }
            if (itemsControl is TreeView)
            {
                //it has only SelectedItem
                object selectedItem = ((TreeView)itemsControl).SelectedItem;
                return Enumerable.Repeat<object>(selectedItem, 1).ToList();
            }
            if (itemsControl is Selector)
            {
                // for all comboboxes
                var selectedItem = ((Selector)itemsControl).SelectedItem;
                return Enumerable.Repeat<object>(selectedItem, 1).ToList();
            }

            // Controls that are not selectors always give an empty list.
            return Enumerable.Empty<object>().ToList();
        }

        #region Updation of values or List
        /// <summary>
        /// Checks whether itemsSource is not null and then adding the item to the list
        /// </summary>
        /// <param name="theItemsControl"></param> 
        /// <param name="itemToInsert"></param>
        private static void AddItemsInItemsControl(ItemsControl theItemsControl, object itemToInsert)
        {
            // A null item is ignored.
            if (itemToInsert != null)
            {
                IEnumerable itemsSource = theItemsControl.ItemsSource;
                // A multi-selection is added one element at a time, keeping its list order.
                bool isMultiSelection = IsMultiSelection(itemToInsert);

                // With no ItemsSource, the Items collection is edited directly. WPF does not allow
                // editing Items while ItemsSource is set, so the source itself is changed in the
                // other branch.
                if (itemsSource == null)
                {
                    if (isMultiSelection)
                    {
                        foreach (object theItem in (IList<object>)itemToInsert)
                        {
                            theItemsControl.Items.Add(theItem);
                        }
                    }
                    else
                    {
                        theItemsControl.Items.Add(itemToInsert);
                        return;
                    }

                }
                else
                {
                    // A non-generic IList, such as ObservableCollection<T>, is preferred over
                    // reflection.
                    if (itemsSource is IList)
                    {
                        if (isMultiSelection)
                        {
                            foreach (object theItem in (IList<object>)itemToInsert)
                            {
                                ((IList)itemsSource).Add(theItem);
                            }
                        }
                        else
                        {
                            ((IList)itemsSource).Add(itemToInsert);
                            return;
                        }
                    }

                    else
                    {
                        // Fallback for sources that implement IList<T> but not IList, using the
                        // public Add method found by name. A source that is neither is left
                        // unchanged.
                        Type itemsType = itemsSource.GetType();

                        if (itemsType.GetInterface("IList`1") != null)
                        {
                            if (isMultiSelection)
                            {
                                foreach (object theItem in (IList<object>)itemToInsert)
                                {
                                    itemsType.GetMethod("Add").Invoke(itemsSource, new[] { theItem });
                                }
                            }
                            else
                            {
                                itemsType.GetMethod("Add").Invoke(itemsSource, new[] { itemToInsert });
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Insert item into whichever ItemsControl you provide, at the specified index
        /// </summary>
        /// <param name="itemsControl"></param>
        /// <param name="itemToInsert"></param>
        /// <param name="insertionIndex"></param>
        private static void InsertItemInItemsControl(ItemsControl itemsControl, object itemToInsert, int insertionIndex)
        {
            // A null item is ignored. The index must be between 0 and the item count, otherwise
            // the list throws.
            if (itemToInsert != null)
            {
                IEnumerable itemsSource = itemsControl.ItemsSource;
                if (itemsSource == null)
                {
                    itemsControl.Items.Insert(insertionIndex, itemToInsert);
                }
                else
                {
                    if (itemsSource is IList)
                    {
                        // if the items source is an ilist, just insert
                        ((IList)itemsSource).Insert(insertionIndex, itemToInsert);
                    }
                    else
                    {
                        // Reflection fallback for IList<T>-only sources. Any other source is left
                        // unchanged and no error is raised.
                        Type itemsType = itemsSource.GetType();
                        if (itemsType.GetInterface("IList`1") != null)
                        {
                            // if not, then check if it's an IList<> before doing an insert
                            itemsType.GetMethod("Insert").Invoke(itemsSource, new object[] { insertionIndex, itemToInsert });
                        }
                    }
                }
            }
        }
        #endregion

        #region Remove

        /// <summary>
        /// Removes the item from the ItemsControl 
        /// </summary>
        /// <param name="itemsControl"></param> 
        /// <param name="itemToRemove"></param>
        private static int RemoveItemFromItemsControl(ItemsControl itemsControl, object itemToRemove)
        {
            // Returns -1 when the item is null or not found. Otherwise it returns the index the
            // item had before removal.
            int itemToRemoveIndex = -1;
            if (itemToRemove != null)
            {
                // get the index of the item we want to remove
                itemToRemoveIndex = itemsControl.Items.IndexOf(itemToRemove);
                // The index comes from the Items view but is applied to ItemsSource, so both must
                // list items in the same order (no sorting or filtering).
                if (itemToRemoveIndex != -1)
                {

                    //And then finally remove the object

                    IEnumerable theItemsSource = itemsControl.ItemsSource;

                    if (theItemsSource == null)
                    {
                        itemsControl.Items.RemoveAt(itemToRemoveIndex);
                    }
                    else
                    {
                        if (theItemsSource is IList)
                        {
                            // ffirst check if this is an IList, if so remove
                            ((IList)theItemsSource).RemoveAt(itemToRemoveIndex);
                        }

                        else
                        {
                            // then check if it's an IList<>, before doing a remove
                            Type itemsType = theItemsSource.GetType();
                            if (itemsType.GetInterface("IList`1") != null)
                            {
                                itemsType.GetMethod("RemoveAt").Invoke(theItemsSource, new object[] { itemToRemoveIndex });
                            }
                        }

                    }
                }
            }

            return itemToRemoveIndex;
        }
        #endregion
    }
}
