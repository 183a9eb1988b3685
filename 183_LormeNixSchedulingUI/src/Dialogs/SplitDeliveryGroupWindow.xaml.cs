/*
 * Lets the user split a delivery group by moving rows between two DevExpress grids: the available
 * grid holds the original group's items and the assigned grid holds the new group's items. Rows
 * move between grids by drag and drop, which a nested validator routes to AddToAssignedGroup or
 * RemoveFromAssignedGroup, or reorders within one grid. Up/down buttons reorder selected rows
 * through MoveUpOrDown. Each move first edits the grid's underlying source list, then runs the
 * matching view model command or MoveWithinGroup so the view model records it. Custom summaries
 * total only the selected rows, kept per grid in two dictionaries. Sort handlers are attached in
 * the constructor and removed on unload, while drag/drop setup and button states wait for Loaded.
 */
using DevExpress.Xpf.Grid;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Common.UI.DragAndDrop;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Behaviors;
using LormeNix.Foundation.UI.Helpers;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.Projects.UI.Groups;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Shared;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Unity;
using DxBindings = System.Windows.Data;

namespace LormeNix.Scheduling.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for SplitDeliveryGroupWindow.xaml
    /// Enables moving items of the delivery group being split to a new group.
    /// </summary>
    public partial class SplitDeliveryGroupWindow : Window
    {
        /// <summary>
        /// Running totals for the available grid's custom summaries, keyed by each summary item's
        /// FieldName. OnCustomSummary sets an entry to zero at the start of a total summary pass,
        /// adds to it for each selected row, and reports it when the pass finalizes.
        /// </summary>
        private readonly Dictionary<string, decimal> _availableItemsSummaryValues
            = new Dictionary<string, decimal>();

        /// <summary>
        /// The same per-field running totals, used for the assigned grid's custom summaries.
        /// </summary>
        private readonly Dictionary<string, decimal> _assignedItemsSummaryValues
            = new Dictionary<string, decimal>();

        /// <summary>Handler for dragging and dropping between available/assigned group items</summary>
        private readonly DropTargetValidator _dropTargetValidator;

        /// <summary>Service for displaying groups dialog</summary>
        private readonly IProjectsDialogService _projectsDialogService;

        /// <summary>Service for managing split delivery groups</summary>
        private readonly GroupService _groupService;

        /// <summary>
        /// Provides a constructor for the window.
        /// </summary>
        public SplitDeliveryGroupWindow(IProjectsDialogService projectsDialogService, GroupService groupService)
        {
            // Must run first, because the grid and button fields used below are created by the
            // XAML.
            InitializeComponent();

            // The validator keeps a reference to this window so its drop handling can reach both
            // grids and the private move methods.
            _dropTargetValidator = new SplitDropTargetValidator(this);
            _projectsDialogService = projectsDialogService;
            _groupService = groupService;

            // When a grid's sort columns change, its displayed rows are resynchronized with its
            // data source through DxGridHelper.
            _availableItemsGridControl.SortInfo.CollectionChanged += SyncAvailableItemsGridWithDataSource;
            _assignedItemsGridControl.SortInfo.CollectionChanged += SyncAssignedItemsGridWithDataSource;
            // Drag/drop setup and button states are deferred to Loaded, since
            // EnableDisableUpDownButtons does nothing until IsLoaded is true.
            Loaded += SplitDeliveryGroupWindow_Loaded;
            Unloaded += SplitDeliveryGroupWindow_Unloaded;
        }

        /// <summary>
        ///     Provides a <see cref="SplitDeliveryGroupWindowViewModel"/> to serve as a view model.
        /// </summary>
        [Dependency]
        public SplitDeliveryGroupWindowViewModel ViewModel
        {
            // Reads DataContext and casts it. This returns null before a view model is set, and
            // the cast throws if DataContext holds another type.
            get => (SplitDeliveryGroupWindowViewModel)DataContext;
            set
            {
                // Unity sets this property through the Dependency attribute. Assigning the
                // instance that is already the DataContext is skipped, so the sort actions are not
                // registered a second time. Any new value must be non-null, because its handlers
                // are read right after.
                if (value != DataContext)
                {
                    DataContext = value;

                    // Register column sorts with the grids to enable sort order to be preserved.
                    GridControlBehavior.SetEndSortingAction(_availableItemsGridControl, value.OnOriginalGroupItemsGridColumnSorted);
                    // The available grid reports finished sorts to the handler for the original
                    // group's items, and the assigned grid reports to the handler for the new
                    // group's items.
                    GridControlBehavior.SetEndSortingAction(_assignedItemsGridControl, value.OnNewGroupItemsGridColumnSorted);
                }
            }
        }

        #region Event Handlers

        /// <summary>
        /// Subscribes to the CollectionChanged event on the SortInfo
        /// </summary>
        private void SyncAssignedItemsGridWithDataSource(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Runs whenever the assigned grid's SortInfo collection changes.
            DxGridHelper.SynchronizeDxGridDataWithDataSource(_assignedItemsGridControl);
        }

        /// <summary>
        /// Subscribes to the CollectionChanged event on the SortInfo
        /// </summary>
        private void SyncAvailableItemsGridWithDataSource(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            // Runs whenever the available grid's SortInfo collection changes.
            DxGridHelper.SynchronizeDxGridDataWithDataSource(_availableItemsGridControl);
        }

        /// <summary>
        /// Sets drag/drop properties on the grid control.
        /// </summary>
        private void SetDragAndDropProperties(GridControl gridControl)
        {
            // FindResource throws if the key cannot be found. The as-cast gives null if the
            // resource is found but is not a DataTemplate.
            var drag = FindResource("dragAdornerDataTemplate") as DataTemplate;
            DragDropHelper.SetDragDropTemplate(gridControl, drag);
            // Each grid is both a drag source and a drop target, so rows can go either way between
            // the grids or be reordered inside one. The shared validator decides what each drop
            // does.
            DragDropHelper.SetIsDragSource(gridControl, true);
            DragDropHelper.SetIsDropTarget(gridControl, true);
            DragDropHelper.SetTargetAdorner(gridControl, DropTargetAdornerType.None);
            DragDropHelper.SetDropTargetValidation(gridControl, _dropTargetValidator);
        }

        /// <summary>
        /// Adds additional functionality when the split delivery group window loads.
        /// </summary>
        private void SplitDeliveryGroupWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Both grids get the same drag/drop settings and the same validator instance.
            SetDragAndDropProperties(_availableItemsGridControl);
            SetDragAndDropProperties(_assignedItemsGridControl);
            // IsLoaded is already true inside the Loaded handler, so these calls set the initial
            // enabled state of both button pairs.
            EnableDisableUpDownButtons(_availableItemsGridControl);
            EnableDisableUpDownButtons(_assignedItemsGridControl);
        }

        /// <summary>
        /// Unwires any event handlers used by the split delivery group window.
        /// </summary>
        private void SplitDeliveryGroupWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            // Reverses the two subscriptions made in the constructor, so the grids' SortInfo
            // collections stop holding this window's handlers.
            _availableItemsGridControl.SortInfo.CollectionChanged -= SyncAvailableItemsGridWithDataSource;
            _assignedItemsGridControl.SortInfo.CollectionChanged -= SyncAssignedItemsGridWithDataSource;
        }

        #endregion

        #region Row Sorting

        /// <summary>
        /// Converts a <see cref="LaborWorkType"/> to a <see cref="GridColumn"/> with the appropriate binding.
        /// </summary>
        /// <param name="data">An object in which to encapsulate the conversion data.</param>
        /// <returns>An object of type <see cref="GridColumn"/> to which the results of the conversion are bound.</returns>
        private GridColumn ConvertLaborWorkTypeDataToGridColumn(object data)
        {
            // Builds one hidden, read-only column for a labor work type. Each cell shows the row's
            // WorkUnitTotalsByLaborType entry for that type. Any argument that is not a
            // LaborWorkType is rejected with an ArgumentException.
            var workType = data as LaborWorkType;
            if (workType == null)
            {
                throw new ArgumentException("Supplied argument must be a 'LaborWorkType'.");
            }

            // The "N" format gives the Guid as 32 hex digits with no hyphens. That lets the same
            // id serve as the binding indexer key, part of the element Name, and part of the
            // FieldName.
            string id = workType.Id.ToString("N");

            // The path goes through RowData.Row, the row object behind the grid cell, into the
            // dictionary entry for this work type. The value shows with three decimals, so 2.5
            // displays as "2.500".
            var workUnitBinding = new DxBindings.Binding("RowData.Row.WorkUnitTotalsByLaborType[" + id + "]")
            {
                Converter = null,
                Mode = DxBindings.BindingMode.OneWay,
                StringFormat = "{0:0.000}"
            };

            // Create a new FrameworkElementFactory with a textblock, setting the template properties accordingly.
            // Without setting these, the value's won't display correctly for a couple of the columns.
            var labourGridFactoryCell = new FrameworkElementFactory(typeof(TextBlock));
            labourGridFactoryCell.SetBinding(TextBlock.TextProperty, workUnitBinding);
            // Centers the text vertically and indents it 4 units from the left edge of the cell.
            labourGridFactoryCell.SetValue(FrameworkElement.VerticalAlignmentProperty,
                VerticalAlignment.Center);
            labourGridFactoryCell.SetValue(FrameworkElement.MarginProperty, new Thickness(4, 0, 0, 0));

            var cellTemplate = new DataTemplate();
            cellTemplate.VisualTree = labourGridFactoryCell;
            // Sealing makes the template read-only, so every cell of the column can share it.
            cellTemplate.Seal();

            // The column starts hidden, with Visible false and VisibleIndex -1, and cannot be
            // edited. Its unbound decimal FieldName "Col" plus the id keeps each work type's
            // column distinct from the others.
            var gridColumn = new GridColumn
            {
                Header = workType.Name,
                HeaderTemplate =
                    (DataTemplate)
                        Application.Current.TryFindResource(DxGridResourceKeys.NormalColumnHeaderTemplate),
                Name = "_column" + id,
                FieldName = "Col" + id,
                AllowEditing = DevExpress.Utils.DefaultBoolean.False,
                FilterPopupMode = FilterPopupMode.CheckedList,
                ColumnFilterMode = ColumnFilterMode.Value,
                SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom,
                VisibleIndex = -1,
                Visible = false,
                CellStyle = (Style)Application.Current.TryFindResource(DxGridResourceKeys.NormalColumnCellStyle),
                CellTemplate = cellTemplate,
                UnboundType = DevExpress.Data.UnboundColumnType.Decimal,
            };


            return gridColumn;
        }


        /// <summary>
        /// Returns the list that backs a grid. That is ItemsSource itself when it is an IList, or
        /// else the SourceCollection of a ListCollectionView. The result is null when neither
        /// applies. Moves write straight into this list.
        /// </summary>
        IList GetGridControlSourceList(GridControl gridControl)
        {
            var gridControlSource = gridControl.ItemsSource as IList;

            if (gridControlSource == null && gridControl.ItemsSource is DxBindings.ListCollectionView)
                gridControlSource = ((DxBindings.ListCollectionView)gridControl.ItemsSource).SourceCollection as IList;
            return gridControlSource;
        }

        /// <summary>
        /// Moves the given items from the available grid into the assigned grid's source list,
        /// starting at insertIndex and keeping the order the items had in the available grid. Each
        /// item moves only if AddToNewGroupCommand allows it, and the moved items end up selected.
        /// </summary>
        private void AddToAssignedGroup(IList groupItems, int insertIndex)
        {
            // A null or empty list moves nothing and leaves both selections as they are.
            if (groupItems == null || groupItems.Count == 0)
            {
                return;
            }

            // Copies the items so the loop works from a fixed snapshot while the source lists and
            // selections change below.
            var itemsToMove = new List<object>(groupItems.Cast<object>());

            if (itemsToMove.Any())
            {
                // Sort by current row order in original grid
                itemsToMove.Sort((a,
                    b) => (DxGridHelper.GetRowHandleFromRowObject(_availableItemsGridControl, a)
                           - DxGridHelper.GetRowHandleFromRowObject(_availableItemsGridControl, b)));

                // Sorting puts the smallest row handle first. That handle is used at the end to
                // select a nearby row, so removing the rows at handles 3 and 4 from a six-row grid
                // leaves four rows and selects handle min(3, 3) = 3.
                int firstSelectedRowHandle = DxGridHelper.GetRowHandleFromRowObject(_availableItemsGridControl, itemsToMove[0]);

                IList availableSourceList = GetGridControlSourceList(_availableItemsGridControl);
                IList assignedSourceList = GetGridControlSourceList(_assignedItemsGridControl);

                // Ensure valid insert index
                if (insertIndex < 0 || insertIndex > assignedSourceList.Count)
                {
                    // An out-of-range index means append, so -1 with five assigned items becomes
                    // 5.
                    insertIndex = assignedSourceList.Count;
                }

                // Clears the old selection so that afterwards only the rows moved by this call are
                // selected in the assigned grid.
                _assignedItemsGridControl.UnselectAll();

                int adjustedIndex = insertIndex;

                List<GroupItemModel> addedItems = new List<GroupItemModel>();

                foreach (object data in itemsToMove)
                {
                    // adjustedIndex only grows by one after an insert that also grows the list by
                    // one, so it stays within 0 to Count.
                    if (adjustedIndex >= 0 && adjustedIndex <= assignedSourceList.Count)
                    {
                        // The tuple carries the item and its target index to the command.
                        // CanExecute is checked before either list is touched, so a refused item
                        // stays in the available grid.
                        Tuple<object, int> tup = new Tuple<object, int>(data, adjustedIndex);

                        if (ViewModel.AddToNewGroupCommand.CanExecute(tup))
                        {
                            // Insert the item into the 'NewGroupItems' at the insert index
                            assignedSourceList.Insert(adjustedIndex, data);

                            // Track the index of the item as it is moved in the assigned/new group list.
                            int rowHandle = _assignedItemsGridControl.GetRowHandleByListIndex(adjustedIndex);

                            // add to selected items
                            _assignedItemsGridControl.SelectItem(rowHandle);

                            // set the focus to the item that was just added
                            _assignedItemsGridControl.CurrentItem = _assignedItemsGridControl.SelectedItem;

                            // Update the insert index
                            adjustedIndex++;

                            // Remove the item from 'OriginalGroupItems'
                            availableSourceList.Remove(data);

                            // The command runs after both source lists have changed and receives
                            // the same item and index that were checked.
                            ViewModel.AddToNewGroupCommand.Execute(tup);
                            if (tup.Item1 is GroupItemModel)
                            {
                                addedItems.Add((GroupItemModel)tup.Item1);
                            }
                        }
                    }
                }

                // Reset the selection in the collapsed grid
                _availableItemsGridControl.UnselectAll();

                // Select the next item in the list, then try to position the focus it
                if (firstSelectedRowHandle >= 0 && availableSourceList.Count > 0)
                {
                    // If possible, select row at same handle as first removed item from collapsed grid.
                    _availableItemsGridControl.SelectItem(Math.Min(firstSelectedRowHandle, availableSourceList.Count - 1));
                    _availableItemsGridControl.CurrentItem = _availableItemsGridControl.SelectedItem;
                }
                // Focus returns to the available grid whether or not a row was reselected there.
                _availableItemsGridControl.View.Focus();
            }
        }


        /// <summary>
        /// The reverse of AddToAssignedGroup. It moves items from the assigned grid back into the
        /// available grid's source list at insertIndex, in the order they had in the assigned grid.
        /// Each item moves only if RemoveFromNewGroupCommand allows it, and the moved rows end up
        /// selected in the available grid.
        /// </summary>
        private void RemoveFromAssignedGroup(IList groupItems, int insertIndex,
          bool removeAllItemsInGrid)
        {
            if (groupItems == null || groupItems.Count == 0)
            {
                return;
            }

            var itemsToMove = new List<object>(groupItems.Cast<object>());

            if (itemsToMove.Any())
            {
                //sort by order of the new group's grid
                itemsToMove.Sort((a,
                    b) => (DxGridHelper.GetRowHandleFromRowObject(_assignedItemsGridControl, a)
                           - DxGridHelper.GetRowHandleFromRowObject(_assignedItemsGridControl, b)));
                // The smallest row handle among the moved items, used at the end to select a
                // nearby remaining row in the assigned grid.
                int firstHandle = DxGridHelper.GetRowHandleFromRowObject(_assignedItemsGridControl, itemsToMove[0]);

                IList availableSourceList = GetGridControlSourceList(_availableItemsGridControl);
                IList assignedSourceList = GetGridControlSourceList(_assignedItemsGridControl);

                //ensure proper insert index
                if (insertIndex < 0 || insertIndex > availableSourceList.Count)
                {
                    // An out-of-range index means append to the end of the available list.
                    insertIndex = availableSourceList.Count;
                }

                _availableItemsGridControl.UnselectAll();

                int adjustedIndex = insertIndex;
                foreach (object data in itemsToMove)
                {
                    if (adjustedIndex >= 0 && adjustedIndex <= availableSourceList.Count)
                    {
                        // Unlike the add command, this command receives only the item, not a
                        // target index.
                        if (ViewModel.RemoveFromNewGroupCommand.CanExecute(data))
                        {
                            availableSourceList.Insert(adjustedIndex, data);

                            //track row handle of item added
                            int rowHandle = _availableItemsGridControl.GetRowHandleByListIndex(adjustedIndex);

                            //add to selected items
                            _availableItemsGridControl.SelectItem(rowHandle);

                            //set focus
                            _availableItemsGridControl.CurrentItem = _availableItemsGridControl.SelectedItem;

                            //remove from one group
                            assignedSourceList.Remove(data);

                            // Runs after the item has been inserted into the available list and
                            // removed from the assigned list.
                            ViewModel.RemoveFromNewGroupCommand.Execute(data);

                            //setup index for next item
                            if (adjustedIndex < availableSourceList.Count)
                                adjustedIndex++;
                        }
                    }
                }

                //reset selections
                _assignedItemsGridControl.UnselectAll();

                // Clamps the remembered handle to the last remaining row. For example, handle 5
                // with three rows left selects row 2.
                if (firstHandle >= 0 && assignedSourceList.Count > 0)
                {
                    _assignedItemsGridControl.SelectItem(Math.Min(firstHandle, assignedSourceList.Count - 1));
                    _assignedItemsGridControl.CurrentItem = _assignedItemsGridControl.SelectedItem;
                }

                // Focus goes to the available grid, where the moved rows are now selected.
                _availableItemsGridControl.View.Focus();
            }
        }

        /// <summary>
        /// Shifts every selected row one place up or down by swapping it with its neighbour in the
        /// source list, and reports each swap to the view model. Rows already packed against the
        /// edge stay in place. Afterwards the rows at their new handles are selected again, so
        /// repeated clicks keep moving the same block.
        /// </summary>
        private void MoveUpOrDown(bool moveUp, GridControl gridControl)
        {
            IList dxSelectedItems = gridControl.SelectedItems;

            if (dxSelectedItems.Count > 0)
            {
                List<int> affectedHandles = new List<int>();

                // Sorting is cleared so the grid's row order matches the source list order, which
                // the handle-to-index mapping below relies on.
                gridControl.ClearSorting();
                IList gridControlSource = GetGridControlSourceList(gridControl);

                // Ensure a stable ordering of moved items so move is uniform
                IList sortedObjects = CreateSortedListItems(gridControl, dxSelectedItems, moveUp);

                // Rows are handled from the top when moving up and from the bottom when moving
                // down. Each row then swaps with a row that is either unselected or has already
                // moved, so a selected block moves together.
                for (int i = 0; i < sortedObjects.Count; ++i)
                {
                    var dxObject = (DxGridRowObject)sortedObjects[i];

                    int srcIndex = gridControlSource.IndexOf(dxObject.Object);
                    int srcHandle = gridControl.GetRowHandleByListIndex(srcIndex);

                    // if moving up, subtract one. if moving down, add one
                    int destHandle = moveUp ? srcHandle - 1 : srcHandle + 1;
                    int destIndex = gridControl.GetListIndexByRowHandle(destHandle);

                    // if selection already on top/bottom (based on sort order)
                    if (srcIndex == (moveUp ? i : (gridControlSource.Count - 1) - i))
                    {
                        // The i-th row processed sits at index i from the edge only when it and
                        // every row before it are packed against that edge. For example, moving up
                        // with rows 0 and 1 selected leaves both in place. They are unselected
                        // here and selected again from affectedHandles.
                        gridControl.UnselectItem(srcHandle);
                        affectedHandles.Add(srcHandle);
                    }
                    else
                    {
                        // The swap in the source list is mirrored in the view model with the same
                        // source and destination indexes, plus a flag saying whether the available
                        // grid's list changed.
                        object tempHandle = gridControlSource[srcIndex];
                        gridControlSource[srcIndex] = gridControlSource[destIndex];
                        gridControlSource[destIndex] = tempHandle;

                        ViewModel.MoveWithinGroup(new Tuple<int, int>(srcIndex, destIndex),
                                      ReferenceEquals(gridControl, _availableItemsGridControl));

                        affectedHandles.Add(destHandle);
                    }
                }

                // After successfully changing the selections
                // in the source list, adjust selections in the grid control.
                if (affectedHandles.Any())
                {
                    // if group was moved up...
                    if (moveUp)
                    {
                        int maxHandle = affectedHandles.Max();
                        gridControl.View.ScrollIntoView(maxHandle);
                    }
                    else
                    {
                        // if group was moved down...
                        int minHandle = affectedHandles.Min();
                        gridControl.View.ScrollIntoView(minHandle);
                    }
                }

                // Reselects the moved rows at their new handles so a second click moves the same
                // rows again.
                gridControl.UnselectAll();
                foreach (int handle in affectedHandles)
                {
                    gridControl.SelectItem(handle);
                }
            }
            // Runs even when nothing was selected, so the buttons always reflect the current
            // selection.
            EnableDisableUpDownButtons(gridControl);
        }

        /// <summary>
        /// Pairs each selected object with its row handle and insertion-sorts the pairs: ascending
        /// handles for moving up, descending for moving down. For example, handles 5, 2 and 7
        /// become 2, 5, 7 for up and 7, 5, 2 for down. A handle equal to one already in the list
        /// goes after it.
        /// </summary>
        private IList CreateSortedListItems(GridControl gridControl,
            IList selectedObjects, bool moveUp)
        {

            List<DxGridRowObject> rowHandles = new List<DxGridRowObject>();
            foreach (object data in selectedObjects)
            {
                var dxObjectAndRowHandle = new DxGridRowObject(
                    DxGridHelper.GetRowHandleFromRowObject(gridControl, data),
                    data);

                if (rowHandles.Count > 0)
                {
                    //if data is already in the list.. insert it into relative position. otherwise add to end of list.
                    for (int i = 0; i < rowHandles.Count; ++i)
                    {
                        DxGridRowObject dxHandle = rowHandles[i];
                        if ((moveUp && dxObjectAndRowHandle.RowHandle < dxHandle.RowHandle) ||
                            (!moveUp && dxObjectAndRowHandle.RowHandle > dxHandle.RowHandle))
                        {
                            rowHandles.Insert(i, dxObjectAndRowHandle);
                            break;
                        }

                        // Reaching the last entry without finding a place means the new pair
                        // belongs at the end.
                        if (i == rowHandles.Count - 1)
                        {
                            rowHandles.Add(dxObjectAndRowHandle);
                            break;
                        }
                    }
                }
                else
                {
                    rowHandles.Add(dxObjectAndRowHandle);
                }
            }

            return rowHandles;
        }

        /// <summary>
        /// Enables up when any of the first n source rows is unselected, where n is the number of
        /// selected rows, and enables down the same way for the last n rows. For example, with five
        /// rows and rows 0 and 3 selected, row 1 and row 4 are unselected, so both buttons are
        /// enabled. An empty selection disables both buttons.
        /// </summary>
        private void EnableDisableUpDownButtons(GridControl gridControl)
        {
            if (IsLoaded)
            {
                IList gridControlSource = GetGridControlSourceList(gridControl);
                IList dxSelectedItems = gridControl.SelectedItems;
                bool upButtonEnabled = false;
                bool downButtonEnabled = false;

                if (dxSelectedItems != null)
                {
                    for (int i = 0; i < dxSelectedItems.Count; i++)
                    {
                        if (!dxSelectedItems.Contains(gridControlSource[i]))
                        {
                            upButtonEnabled = true;
                            break;
                        }
                    }

                    for (int i = 1; i <= dxSelectedItems.Count; i++)
                    {
                        if (!dxSelectedItems.Contains(gridControlSource[gridControlSource.Count - i]))
                        {
                            downButtonEnabled = true;
                            break;
                        }
                    }
                }

                

                // A reference comparison picks the button pair. Any grid other than the available
                // grid updates the assigned grid's buttons.
                if (gridControl == _availableItemsGridControl)
                {
                    _availableDownButton.IsEnabled = downButtonEnabled;
                    _availableUpButton.IsEnabled = upButtonEnabled;
                }
                else
                {
                    _assignedDownButton.IsEnabled = downButtonEnabled;
                    _assignedUpButton.IsEnabled = upButtonEnabled;
                }
            }
        }

        /// <summary>
        /// Wraps SelectAll in BeginSelection and EndSelection, with EndSelection in finally so the
        /// bracket always closes even if SelectAll throws.
        /// </summary>
        private void SelectAllRows(GridControl gridControl)
        {
            try
            {
                gridControl.BeginSelection();

                gridControl.SelectAll();
            }
            finally
            {
                gridControl.EndSelection();
            }
        }

        private void DeselectAll(GridControl gridControl)
        {
            gridControl.UnselectAll();
        }


        #endregion

        #region Up/Down Button Event handlers

        private void _availableDownButton_Click(object sender, RoutedEventArgs e)
        {
            MoveUpOrDown(false, _availableItemsGridControl);
        }

        private void _availableUpButton_Click(object sender, RoutedEventArgs e)
        {
            MoveUpOrDown(true, _availableItemsGridControl);
        }

        private void _availableDeselectButton_Click(object sender, RoutedEventArgs e)
        {
            DeselectAll(_availableItemsGridControl);
        }

        private void _availableSelectButton_Click(object sender, RoutedEventArgs e)
        {
            SelectAllRows(_availableItemsGridControl);
        }

        /// <summary>
        /// The available items' row menu Split: asks how many of the selected row's quantity to
        /// split off; the row keeps the rest and the part split off becomes a row of its own under
        /// it, which then goes to the new group. A row of one, or a cancelled or whole quantity,
        /// splits nothing.
        /// </summary>
        private void _availableTableViewSplitButton_Click(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            var groupItemModel = _availableItemsGridControl.SelectedItem as GroupItemModel;
            if (groupItemModel == null || groupItemModel.Quantity < 2)
            {
                return;
            }

            int quantitySelected = 0;
            // The dialog writes the chosen amount through the ref argument. The amount must fall
            // strictly between 0 and the row's quantity, so a quantity of 10 accepts 1 to 9.
            if (_projectsDialogService.ShowSplitQuantitiesDialog(groupItemModel.Reference, groupItemModel.Quantity, ref quantitySelected) != MessageBoxResult.OK
                || quantitySelected <= 0 || quantitySelected >= groupItemModel.Quantity)
            {
                return;
            }

            // For a quantity of 10 with 3 chosen, the service is asked for a remainder of 7 and a
            // split-off part of 3. A null result leaves the lists unchanged.
            GroupItemModel splitItemModel = _groupService.Split(groupItemModel, groupItemModel.Quantity - quantitySelected, quantitySelected);
            if (splitItemModel == null)
            {
                return;
            }

            // The split-off row goes directly below the row it came from. It then moves to the new
            // group only if the command allows it, and otherwise stays in the original list.
            ViewModel.OriginalGroupItems.Insert(ViewModel.OriginalGroupItems.IndexOf(groupItemModel) + 1, splitItemModel);
            if (ViewModel.AddSingleToNewGroupCommand.CanExecute(splitItemModel))
            {
                ViewModel.AddSingleToNewGroupCommand.Execute(splitItemModel);
            }
        }



        private void _assignedDownButton_Click(object sender, RoutedEventArgs e)
        {
            MoveUpOrDown(false, _assignedItemsGridControl);
        }

        private void _assignedUpButton_Click(object sender, RoutedEventArgs e)
        {
            MoveUpOrDown(true, _assignedItemsGridControl);
        }

        private void _assignedDeselectButton_Click(object sender, RoutedEventArgs e)
        {
            DeselectAll(_assignedItemsGridControl);
        }

        private void _assignedSelectButton_Click(object sender, RoutedEventArgs e)
        {
            SelectAllRows(_assignedItemsGridControl);
        }

        #endregion

        #region Grid Event handlers

        /// <summary>
        /// Every selection change refreshes the up/down buttons of the grid that changed.
        /// </summary>
        private void _assignedItemsGridControl_SelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            EnableDisableUpDownButtons(_assignedItemsGridControl);
        }

        private void _availableItemsGridControl_SelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            EnableDisableUpDownButtons(_availableItemsGridControl);
        }

        /// <summary>
        /// Both grids' custom summaries go through OnCustomSummary, with a flag that picks the
        /// grid's selection and its own totals dictionary.
        /// </summary>
        private void _availableItemsGridControl_CustomSummary(object sender, DevExpress.Data.CustomSummaryEventArgs e)
        {
            OnCustomSummary(e, true);
        }

        private void _assignedItemsGridControl_CustomSummary(object sender, DevExpress.Data.CustomSummaryEventArgs e)
        {
            OnCustomSummary(e, false);
        }

        /// <summary>
        /// Totals only the selected rows. A summary item whose string Tag is "count", compared
        /// case-insensitively, counts them, and any other Tag sums the field values that parse as
        /// decimal. For example, selected values 2.5 and 4 give 6.5, and a count over those rows
        /// gives 2.
        /// </summary>
        private void OnCustomSummary(DevExpress.Data.CustomSummaryEventArgs e, bool isForOriginal)
        {
            string name = ((GridSummaryItem)e.Item).FieldName;
            string summaryType = (string)((GridSummaryItem)e.Item).Tag;
            Dictionary<string, decimal> summaryData = isForOriginal
                                                          ? _availableItemsSummaryValues
                                                          : _assignedItemsSummaryValues;

            // The entry for this field is created or reset to zero when a total summary pass
            // starts, so totals do not carry over between passes.
            if (e.SummaryProcess == DevExpress.Data.CustomSummaryProcess.Start
                && e.IsTotalSummary)
            {
                decimal value;
                if (summaryData.TryGetValue(name, out value))
                {
                    summaryData[name] = 0;
                }
                else
                {
                    summaryData.Add(name, 0);
                }
            }
            else if (e.SummaryProcess == DevExpress.Data.CustomSummaryProcess.Calculate)
            {
                // get the value for the summary row being calculated
                decimal newSummaryValue;

                IList selectedObjects = isForOriginal
                                            ? _availableItemsGridControl.SelectedItems
                                            : _assignedItemsGridControl.SelectedItems;

                // Unselected rows are skipped, and so are fields whose entry was never created by
                // a start step.
                if (selectedObjects != null && (selectedObjects.Contains(e.Row) && summaryData.TryGetValue(name, out newSummaryValue)))
                {
                    if (summaryType.ToLower() == "count")
                    {
                        summaryData[name]++;
                    }
                    else
                    {
                        decimal rowValue;
                        // The value is converted to a string and parsed, so a null value or text
                        // that is not a number adds nothing.
                        if (e.FieldValue != null && decimal.TryParse(e.FieldValue.ToString(), out rowValue))
                        {
                            summaryData[name] += rowValue;
                        }
                    }
                }
                // else ignore it
            }
            else
            {
                decimal displayValue;
                if (e.SummaryProcess == DevExpress.Data.CustomSummaryProcess.Finalize &&
                    summaryData.TryGetValue(name, out displayValue))
                {
                    // A count is reported as an int, truncated by decimal.ToInt32, and any other
                    // total is reported as a decimal.
                    e.TotalValue = summaryType.ToLower() == "count" ? decimal.ToInt32(displayValue) : displayValue;
                }
            }
        }

        #endregion

        #region Drag/Drop

        /// <summary>
        /// Handles drops on either grid. A drop from the other grid moves rows between the groups,
        /// and a drop on the source grid reorders that grid's list.
        /// </summary>
        private sealed class SplitDropTargetValidator : DropTargetValidator
        {
            private readonly SplitDeliveryGroupWindow _userControl;

            public SplitDropTargetValidator(SplitDeliveryGroupWindow userControl)
            {
                _userControl = userControl;
            }

            public override bool CanAcceptPayload(DropInfo dropInfo)
            {
                // Only a non-empty IList of dragged objects is accepted.
                var selectedObjects = dropInfo.DragInfo.Data as IList;
                return selectedObjects != null && selectedObjects.Count > 0;
            }

            public override void ProcessDroppedObject(DropInfo dropInfo)
            {
                var dropObject = dropInfo.DragInfo.Data;
                var sourceControl = dropInfo.DragInfo.SourceControl;
                var targetControl = dropInfo.TargetControl;
                int insertionIndex = dropInfo.InsertionIndex;

                if (targetControl == null
                    || sourceControl == null
                    || dropObject == null)
                {
                    return;
                }

                //make sure we are actually working with the DxGridControl(s)...
                var sourceControlAsGrid = sourceControl as GridControl;
                var targetControlAsGrid = targetControl as GridControl;
                // Nothing happens unless both controls are GridControls and the insertion index is
                // zero or more.
                if (sourceControlAsGrid == null || targetControlAsGrid == null || insertionIndex < 0)
                {
                    return;
                }

                IList sourceControlActualSource = _userControl.GetGridControlSourceList(sourceControlAsGrid);
                IList targetControlActualSource = _userControl.GetGridControlSourceList(targetControlAsGrid);
                var selectList = dropObject as IList;

                // ignore if something is null
                if (sourceControlActualSource == null || targetControlActualSource == null
                    || selectList == null || selectList.Count <= 0)
                {
                    return;
                }


                // drag/drop from one grid to the other
                bool targetIsAvailableGrid =
                    ReferenceEquals(targetControlAsGrid, _userControl._availableItemsGridControl);
                // The source and target controls are compared by reference: different grids mean a
                // move between groups, and the same grid means a reorder.
                if (!ReferenceEquals(targetControl, sourceControl))
                {
                    MoveBetweenLists(insertionIndex, selectList, targetIsAvailableGrid);
                    return;
                }

                //move item(s) within the same grid
                MoveWithinList(targetControlAsGrid, dropObject, insertionIndex, targetControlActualSource);
            }

            /// <summary>
            /// Dropping on the available grid takes the rows out of the new group, and dropping on
            /// any other target adds them to it.
            /// </summary>
            private void MoveBetweenLists(int insertionIndex, IList selectList, bool targetIsAvailableGrid)
            {
                if (targetIsAvailableGrid)
                {
                    _userControl.RemoveFromAssignedGroup(selectList, insertionIndex, false);
                    return;
                }

                _userControl.AddToAssignedGroup(selectList, insertionIndex);
            }

            /// <summary>
            /// Reorders the target grid's own list, selects the dropped objects again, and scrolls
            /// to the first one.
            /// </summary>
            private void MoveWithinList(GridControl targetControl, object dropObject, int insertionIndex, IList targetList)
            {

                //NOTE: for more info on the functionality (and restrictions) of this code  see: http://www.devexpress.com/Support/Center/p/T260075.aspx
                var selectedObjects = dropObject as IEnumerable<object>;
                if (selectedObjects == null)
                {
                    return;
                }

                // Copies the dragged objects into a list that the loops below work from.
                var selectedList = selectedObjects.ToList<object>();

                MoveSelectedItems(insertionIndex, targetList, selectedList);

                //resync the selections
                targetControl.UnselectAll();
                foreach (object o in selectedList)
                {
                    var index = targetList.IndexOf(o);
                    // Each object's list index is passed to SelectItem.
                    targetControl.SelectItem(index);
                }

                targetControl.View.ScrollIntoView(selectedObjects.FirstOrDefault());
            }

            /// <summary>
            /// Processes the items in their current list order. An item at or after the insertion
            /// point is removed and reinserted at newIndex, and newIndex then advances. An item
            /// before it is inserted first and then removed, which shifts later entries left. For
            /// example, moving D to index 1 in A,B,C,D gives A,D,B,C, and moving A to index 3 gives
            /// B,C,A,D.
            /// </summary>
            private void MoveSelectedItems(int newIndex, IList targetList, List<object> selectedList)
            {
                if (!selectedList.Any())
                {
                    return;
                }

                var orderedList = selectedList.OrderBy(t => targetList.IndexOf(t));

                foreach (object dataObject in orderedList)
                {
                    var intId = targetList.IndexOf(dataObject);

                    //if we're moving "up"...
                    if (intId > (newIndex - 1))
                    {
                        targetList.RemoveAt(intId);
                        targetList.Insert(newIndex, dataObject);
                        newIndex++;
                        continue;
                    }

                    //if we're moving "down"...
                    if (intId < (newIndex - 1))
                    {
                        targetList.Insert(newIndex, dataObject);
                        targetList.RemoveAt(intId);
                        continue;
                    }
                }

                // need to clear this to ensure sorting is not allowed (otherwise it blows up)    http://www.devexpress.com/Support/Center/p/T260075.aspx
                _userControl._availableItemsGridControl.ClearSorting();
                // Sorting is cleared on both grids, not just the target, so neither grid reorders
                // rows over the order just set.
                _userControl._assignedItemsGridControl.ClearSorting();
            }
        }

        #endregion
    }
}
