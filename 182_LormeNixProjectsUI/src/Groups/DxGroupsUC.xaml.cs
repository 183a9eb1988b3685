/*
 * Lets a user move group items between an available-items grid and an assigned-items grid, and
 * reorder the assigned (or loose) items, by drag-and-drop, add/remove commands, a clear button and
 * up/down buttons. The host supplies the DevExpress grids and its ICommands through dependency
 * properties. Setting a grid wires it for drag-and-drop with the nested validator, and the
 * available grid is also tagged so a drop can tell which side it landed on. Each move edits the
 * grids' own source lists first and then reports to the host: additions as (item, index) tuples,
 * removals as the bare item, reorders as (old index, new index) tuples. Adds, removals and up/down
 * moves end with GroupChangesCompleteCommand, while special-orders and image-window options are
 * exposed as bindable flags through INotifyPropertyChanged.
 */
using DevExpress.Xpf.Grid;
using LormeNix.Common.UI.DragAndDrop;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.UI.Helpers;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using Prism.Commands;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace LormeNix.Projects.UI.Groups
{
    /// <summary>
    /// Interaction logic for DxGroupsUC.xaml
    /// </summary>
    public partial class DxGroupsUC : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Host command for additions: CanExecute is asked with a Tuple of (item, target index)
        /// before the item is inserted, and Execute gets the same tuple after the item is already
        /// in the assigned list. It is called without a null check.
        /// </summary>
        public static DependencyProperty AddToAssignedGroupCommandProperty =
            DependencyProperty.Register("AddToAssignedGroupCommand", typeof(ICommand), typeof(DxGroupsUC));

        /// <summary>
        /// Host command for removals: CanExecute and Execute both receive the bare item, and
        /// Execute runs after the item has already moved to the available list.
        /// </summary>
        public static DependencyProperty RemoveFromAssignedGroupCommandProperty =
            DependencyProperty.Register("RemoveFromAssignedGroupCommand", typeof(ICommand), typeof(DxGroupsUC));

        /// <summary>
        /// Receives a Tuple of (old list index, new list index) for every single reorder step,
        /// after the local list has been changed, so the host can repeat the same step on its own
        /// data.
        /// </summary>
        public static DependencyProperty MoveWithinGroupCommandProperty =
           DependencyProperty.Register("MoveWithinGroupCommand", typeof(ICommand), typeof(DxGroupsUC));

        /// <summary>
        /// Optional; after an add it gets the list of GroupItemModel items that were accepted, and
        /// only when its CanExecute agrees.
        /// </summary>
        public static DependencyProperty SetItemTrackingPointsToParentsCommandProperty =
          DependencyProperty.Register("SetItemTrackingPointsToParentsCommand", typeof(ICommand), typeof(DxGroupsUC));

        /// <summary>
        /// Executed with null at the end of every add, removal and up/down move, so hosts should
        /// bind it before those actions can happen.
        /// </summary>
        public static DependencyProperty GroupChangesCompleteCommandProperty =
           DependencyProperty.Register("GroupChangesCompleteCommand", typeof(ICommand), typeof(DxGroupsUC));

        /// <summary>
        /// Optional; gets the working List&lt;object&gt; of items before anything is added, and the
        /// add then uses that same list, so items the command puts in or takes out change what is
        /// moved. If the list ends up empty, the add stops.
        /// </summary>
        public static DependencyProperty AddAssociatedItemsCommandProperty =
          DependencyProperty.Register("AddAssociatedItemsCommand", typeof(ICommand), typeof(DxGroupsUC));

        /// <summary>
        /// Optional counterpart for removals, receiving the working list in the same way before
        /// anything is removed.
        /// </summary>
        public static DependencyProperty RemoveAssociatedItemsCommandProperty =
       DependencyProperty.Register("RemoveAssociatedItemsCommand", typeof(ICommand), typeof(DxGroupsUC));

        /// <summary>
        /// Setting this grid configures it for drag-and-drop through AvailableGridValueChanged and
        /// stamps its Tag.
        /// </summary>
        public static DependencyProperty AvailableGroupItemsGridProperty =
          DependencyProperty.Register("AvailableGroupItemsGrid", typeof(GridControl), typeof(DxGroupsUC), new PropertyMetadata(null, new PropertyChangedCallback(AvailableGridValueChanged)));

        /// <summary>
        /// Setting this grid configures drag-and-drop and auto-scrolling, and hooks its sort
        /// changes through AssignedGridValueChanged.
        /// </summary>
        public static DependencyProperty AssignedGroupItemsGridProperty =
         DependencyProperty.Register("AssignedGroupItemsGrid", typeof(GridControl), typeof(DxGroupsUC), new PropertyMetadata(null, new PropertyChangedCallback(AssignedGridValueChanged)));

        /// <summary>
        /// Only sort changes are hooked for this grid; it gets no drag-and-drop setup here, but
        /// when present it becomes the grid the up/down buttons act on (see SortingGrid).
        /// </summary>
        public static DependencyProperty LooseItemsGridProperty =
        DependencyProperty.Register("LooseItemsGrid", typeof(GridControl), typeof(DxGroupsUC), new PropertyMetadata(null, new PropertyChangedCallback(LooseItemsGridValueChanged)));

        public static DependencyProperty ItemDetailsGridProperty =
        DependencyProperty.Register("ItemDetailsGrid", typeof(GridControl), typeof(DxGroupsUC));

        /// <summary>
        /// Its change callback refreshes DisplaySpecialOrdersOnlyOption, which depends on whether
        /// this command is set.
        /// </summary>
        public static DependencyProperty ShowSpecialOrdersOnlyCommandProperty =
         DependencyProperty.Register("ShowSpecialOrdersOnlyCommand", typeof(ICommand), typeof(DxGroupsUC), new PropertyMetadata(null, new PropertyChangedCallback(ShowSpecialOrdersOnlyCommandChanged)));


        public static DependencyProperty ReverseAssignedItemsCommandProperty =
         DependencyProperty.Register("ReverseAssignedItemsCommand", typeof(ICommand), typeof(DxGroupsUC));

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string info)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        public ICommand RemoveFromAssignedGroupCommand
        {
            get { return (ICommand)GetValue(RemoveFromAssignedGroupCommandProperty); }
            set { SetValue(RemoveFromAssignedGroupCommandProperty, value); }
        }

        public ICommand AddToAssignedGroupCommand
        {
            get { return (ICommand)GetValue(AddToAssignedGroupCommandProperty); }
            set { SetValue(AddToAssignedGroupCommandProperty, value); }
        }

        public ICommand AddAssociatedItemsCommand
        {
            get { return (ICommand)GetValue(AddAssociatedItemsCommandProperty); }
            set { SetValue(AddAssociatedItemsCommandProperty, value); }
        }

        public ICommand RemoveAssociatedItemsCommand
        {
            get { return (ICommand)GetValue(RemoveAssociatedItemsCommandProperty); }
            set { SetValue(RemoveAssociatedItemsCommandProperty, value); }
        }

        public ICommand SetItemTrackingPointsToParentsCommand
        {
            get { return (ICommand)GetValue(SetItemTrackingPointsToParentsCommandProperty); }
            set { SetValue(SetItemTrackingPointsToParentsCommandProperty, value); }
        }

        public ICommand GroupChangesCompleteCommand
        {
            get { return (ICommand)GetValue(GroupChangesCompleteCommandProperty); }
            set { SetValue(GroupChangesCompleteCommandProperty, value); }
        }

        public ICommand MoveWithinGroupCommand
        {
            get { return (ICommand)GetValue(MoveWithinGroupCommandProperty); }
            set { SetValue(MoveWithinGroupCommandProperty, value); }
        }

        public GridControl AvailableGroupItemsGrid
        {
            get { return (GridControl)GetValue(AvailableGroupItemsGridProperty); }
            set { SetValue(AvailableGroupItemsGridProperty, value); }
        }

        public GridControl AssignedGroupItemsGrid
        {
            get { return (GridControl)GetValue(AssignedGroupItemsGridProperty); }
            set { SetValue(AssignedGroupItemsGridProperty, value); }
        }

        public GridControl LooseItemsGrid
        {
            get { return (GridControl)GetValue(LooseItemsGridProperty); }
            set { SetValue(LooseItemsGridProperty, value); }
        }

        public GridControl ItemDetailsGrid
        {
            get { return (GridControl)GetValue(ItemDetailsGridProperty); }
            set { SetValue(ItemDetailsGridProperty, value); }
        }

        public ICommand ShowSpecialOrdersOnlyCommand
        {
            get { return (ICommand)GetValue(ShowSpecialOrdersOnlyCommandProperty); }
            set { SetValue(ShowSpecialOrdersOnlyCommandProperty, value); }
        }

        public ICommand ReverseAssignedItemsCommand
        {
            get { return (ICommand)GetValue(ReverseAssignedItemsCommandProperty); }
            set { SetValue(ReverseAssignedItemsCommandProperty, value); }
        }

        /// <summary>
        /// Backed by ShowImageWindowCommandProperty, which is registered further down in the class.
        /// </summary>
        public ICommand ShowImageWindowCommand
        {
            get { return (ICommand)GetValue(ShowImageWindowCommandProperty); }
            set { SetValue(ShowImageWindowCommandProperty, value); }
        }

        /// <summary>
        /// Up/Down moves act on the loose-items grid when one is supplied, otherwise on the
        /// assigned grid; a drag within the assigned grid clears that grid's sorting.
        /// </summary>
        public GridControl SortingGrid
        {
            get
            {
                if (LooseItemsGrid != null)
                {
                    return LooseItemsGrid;
                }
                return AssignedGroupItemsGrid;
            }
        }

        /// <summary>
        /// Fixed width used by the size-changed handler to reserve space when capping the third
        /// column.
        /// </summary>
        private readonly double _availableGroupsItemWidth = 140;
        /// <summary>
        /// Written to the available grid's Tag when that grid is set, and compared against a drop
        /// target's Tag to decide between removing and adding.
        /// </summary>
        private static readonly string AVAILABLE_GROUP_ITEMS_GRID_TAG = "AvailableGroupItemsGrid";
        /// <summary>
        /// These commands are created once in the constructor and exposed through read-only
        /// properties for XAML bindings.
        /// </summary>
        private readonly DelegateCommand _gridSelectionChangedCommand;
        private readonly DelegateCommand<object> _addGroupItemCommand;
        private readonly DelegateCommand<object> _removeGroupItemCommand;
        private readonly DelegateCommand _specialOrdersOnlyCommand;
        /// <summary>
        /// A single validator instance is shared by every grid that SetDragAndDropProperties
        /// configures, and it holds a back reference to this control.
        /// </summary>
        private readonly DropTargetValidator _dxGroupsUCDropTargetValidator;
        /// <summary>
        /// Backing field for ShowSpecialOrdersOnly; its value is what SpecialOrdersOnly passes to
        /// the host command.
        /// </summary>
        private bool _showSpecialOrdersOnly;

        #region DropTargetValidation
        /// <summary>
        /// Drop handler plugged into DragDropHelper: it decides which drags a grid accepts and
        /// turns a drop into an add, a removal or a reorder.
        /// </summary>
        private class DxGroupsUCDropTargetValidation : DropTargetValidator
        {
            private DxGroupsUC _groupsUC;

            public DxGroupsUCDropTargetValidation(DxGroupsUC groupsUC)
            {
                _groupsUC = groupsUC;
            }

            /// <summary>
            /// Accepts a drag only if its data is a non-empty IList holding at least one
            /// GroupItemModel or GroupPieceModel; other element types may be mixed in and still
            /// pass.
            /// </summary>
            public override bool CanAcceptPayload(DropInfo dropInfo)
            {
                var objList = dropInfo.DragInfo.Data as IList;
                var isListOfGroupItems = objList != null &&
                    objList.Count > 0 &&
                    (objList.OfType<GroupItemModel>().Any() || objList.OfType<GroupPieceModel>().Any());

                return isListOfGroupItems;
            }

            public override void ProcessDroppedObject(DropInfo dropInfo)
            {
                var data = dropInfo.DragInfo.Data;
                var insertionIndex = dropInfo.InsertionIndex;
                // Only a non-negative insertion index is acted on; any other drop falls through
                // every branch and changes nothing.
                if (insertionIndex >= 0)
                {
                    var dragList = data as IList;
                    if (dragList != null && dragList.Count > 0)
                    {
                        var sourceControl = dropInfo.DragInfo.SourceControl as GridControl;
                        if (sourceControl != null)
                        {
                            var selectList = dragList;
                            var targetControl = dropInfo.TargetControl as GridControl;
                            // Both grids must expose a source list that GetGridControlSourceList
                            // can resolve, or the drop is ignored.
                            if (targetControl != null && _groupsUC.GetGridControlSourceList(sourceControl) != null)
                            {
                                var targetList = _groupsUC.GetGridControlSourceList(targetControl);
                                if (targetList != null)
                                {
                                    // A drop landing on the available grid means "take out of the
                                    // group"; a drop from another grid onto any other grid means
                                    // "add to the group".
                                    var isTargetAvailableGrid = targetControl.Tag?.ToString() == AVAILABLE_GROUP_ITEMS_GRID_TAG;
                                    // ProcessingDroppedObject is exposed publicly as true while
                                    // the drop changes the lists and runs the host commands, and
                                    // it is reset in both branches below.
                                    _groupsUC.ProcessingDroppedObject = true;
                                    if (targetControl != sourceControl)
                                    {
                                        // We MUST pass in the selectList here because if the InsertionIndex is -1 then we need that to append to the end.
                                        // If we Materialize it here it'll be in the wrong order in the object list
                                        MoveBetweenLists(insertionIndex, selectList, isTargetAvailableGrid);
                                        // After a cross-grid move, both grids' total summaries are
                                        // refreshed because both lists changed size.
                                        _groupsUC.ProcessingDroppedObject = false;
                                        sourceControl.UpdateTotalSummary();
                                        targetControl.UpdateTotalSummary();
                                    }
                                    else
                                    {
                                        // Dropping inside the available grid never reorders it;
                                        // only the other grids reorder their items.
                                        if (!isTargetAvailableGrid)
                                        {
                                            MoveWithinList(targetControl, data, insertionIndex, targetList);
                                        }
                                        _groupsUC.ProcessingDroppedObject = false;
                                        targetControl.UpdateTotalSummary();
                                    }
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// The direction is taken from the target alone; the dragged list goes to the control's
            /// add or remove routine with the drop's insertion index.
            /// </summary>
            private void MoveBetweenLists(int insertionIndex, IList selectList, bool targetIsAvailableGrid)
            {
                if (targetIsAvailableGrid)
                {
                    _groupsUC.RemoveFromSelectedGroup(selectList, insertionIndex);
                }
                else
                {
                    _groupsUC.AddToSelectedGroup(selectList, insertionIndex);
                }
            }

            /// <summary>
            /// Copies the dragged items into a new list before reordering, reorders targetList,
            /// then selects each moved item at its new position and scrolls to the first dragged
            /// item. Non-enumerable drag data is ignored.
            /// </summary>
            private void MoveWithinList(GridControl targetControl, object dropObject, int insertionIndex, IList targetList)
            {
                var selectedList = dropObject as IEnumerable<object>;
                if (selectedList == null)
                {
                    return;
                }

                var newList = selectedList.ToList();

                MoveSelectedItems(insertionIndex, targetList, newList);

                targetControl.UnselectAll();
                foreach (var obj in newList)
                {
                    targetControl.SelectItem(targetList.IndexOf(obj));
                }

                targetControl.View.ScrollIntoView(selectedList.FirstOrDefault());
            }

            /// <summary>
            /// Items are taken in their current list order. One that lies after the insertion point
            /// is removed and reinserted at newIndex, which then advances, and one that lies before
            /// it is inserted first and then removed. For example, [A,B,C,D,E] with B and D dropped
            /// at 4 gives [A,C,D,B,E] and then [A,C,B,D,E], sending (1,3) and (2,3). An item
            /// sitting directly before the insertion point (index == newIndex - 1) is left where it
            /// is.
            /// </summary>
            private void MoveSelectedItems(int newIndex, IList targetList, List<object> selectedList)
            {
                if (!selectedList.Any())
                {
                    return;
                }

                // Sort the list of items being moved so that they are in the order in the target list.  If this
                // foreach is allowed to enumerate through the selectedList in random order then the newIndex value may
                // become screwed up as the different items are moved.
                foreach (var item in selectedList.OrderBy(t => targetList.IndexOf(t)))
                {
                    var index = targetList.IndexOf(item);
                    if (index > newIndex - 1)
                    {
                        targetList.RemoveAt(index);
                        targetList.Insert(newIndex, item);
                        // For moves toward the top, the reported target is newIndex itself; for
                        // example, D and E dropped at 1 in [A,B,C,D,E] send (3,1) and then (4,2).
                        _groupsUC.MoveWithinGroupCommand.Execute(Tuple.Create(index, newIndex));
                        ++newIndex;
                    }
                    else if (index < newIndex - 1)
                    {
                        targetList.Insert(newIndex, item);
                        targetList.RemoveAt(index);
                        // Inserting before removing shifts the item's final position down by one,
                        // so newIndex - 1 is reported as its destination and newIndex stays the
                        // same for the next item.
                        _groupsUC.MoveWithinGroupCommand.Execute(Tuple.Create(index, newIndex - 1));
                    }
                }
                // Now that we've moved the items, clear the sorting on the grid.
                _groupsUC.AssignedGroupItemsGrid.ClearSorting();
            }
        }
        #endregion

        /// <summary>
        /// The validator needs this instance, and the four commands wrap private methods of this
        /// control; all are exposed through the read-only properties below.
        /// </summary>
        public DxGroupsUC()
        {
            InitializeComponent();
            _dxGroupsUCDropTargetValidator = new DxGroupsUCDropTargetValidation(this);
            _gridSelectionChangedCommand = new DelegateCommand(EnableDisableUpDownButtons);
            _addGroupItemCommand = new DelegateCommand<object>(AddGroupItem);
            _removeGroupItemCommand = new DelegateCommand<object>(RemoveGroupItem);
            _specialOrdersOnlyCommand = new DelegateCommand(SpecialOrdersOnly);
        }

        /// <summary>
        /// A null new grid is ignored. The Tag set here is the string that ProcessDroppedObject
        /// compares to recognise the available grid as a drop target.
        /// </summary>
        private static void AvailableGridValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var gridControl = e.NewValue as GridControl;
            if (gridControl != null)
            {
                var dxGroupsUC = (DxGroupsUC)d;
                SetDragAndDropProperties(dxGroupsUC, gridControl);
                gridControl.Tag = AVAILABLE_GROUP_ITEMS_GRID_TAG;
            }
        }

        /// <summary>
        /// Besides the shared drag-and-drop setup, this grid auto-scrolls while dragging, and any
        /// change to its sort descriptions calls DxGridHelper.SynchronizeDxGridDataWithDataSource
        /// for this grid.
        /// </summary>
        private static void AssignedGridValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var gridControl = e.NewValue as GridControl;
            if (gridControl != null)
            {
                var dxGroupsUC = (DxGroupsUC)d;
                SetDragAndDropProperties(dxGroupsUC, gridControl);
                DragDropHelper.SetAutoScrollingEnabled(gridControl, true);
                gridControl.SortInfo.CollectionChanged += (x, y) => DxGridHelper.SynchronizeDxGridDataWithDataSource(gridControl);
            }
        }

        /// <summary>
        /// Only the sort-change hook is attached here, so this grid is neither a drag source nor a
        /// drop target by this code.
        /// </summary>
        private static void LooseItemsGridValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var gridControl = e.NewValue as GridControl;
            if (gridControl != null)
            {
                gridControl.SortInfo.CollectionChanged += (x, y) => DxGridHelper.SynchronizeDxGridDataWithDataSource(gridControl);
            }
        }

        /// <summary>
        /// FindResource throws when "dragAdornerDataTemplate" cannot be found, and a resource of
        /// another type becomes a null template. Each configured grid is both a drag source and a
        /// drop target with the shared validator, so drags in either direction between the
        /// available and assigned grids reach ProcessDroppedObject.
        /// </summary>
        private static void SetDragAndDropProperties(DxGroupsUC groupsUC, GridControl gridControl)
        {
            var dragDataTemplate = groupsUC.FindResource("dragAdornerDataTemplate") as DataTemplate;
            DragDropHelper.SetDragDropTemplate(gridControl, dragDataTemplate);
            DragDropHelper.SetIsDragSource(gridControl, true);
            DragDropHelper.SetIsDropTarget(gridControl, true);
            DragDropHelper.SetTargetAdorner(gridControl, DropTargetAdornerType.Line);
            DragDropHelper.SetDropTargetValidation(gridControl, groupsUC.DxGroupsUCDropTargetValidator);
        }

        /// <summary>
        /// DisplaySpecialOrdersOnlyOption has no storage of its own, so bindings are told to
        /// re-read it whenever the command changes.
        /// </summary>
        private static void ShowSpecialOrdersOnlyCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var thisObject = d as DxGroupsUC;
            if (thisObject != null)
            {
                thisObject.OnPropertyChanged("DisplaySpecialOrdersOnlyOption");
            }
        }

        /// <summary>
        /// Expects the sender to be a Grid with at least three column definitions, and caps the
        /// third column at whatever width the other two leave. For example, 140 * 0.13 = 18.2
        /// rounds to 18, giving a reserve of 158; a 1000-wide grid whose second column is 200 then
        /// gives MaxWidth = 1000 - (158 + 200) = 642.
        /// </summary>
        private void _mainDxGroupsUCGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var grid = sender as Grid;
            double splitterValue = Math.Round(_availableGroupsItemWidth * 0.13, 0);
            var colLength = _availableGroupsItemWidth + splitterValue;
            var thirdColumnMax = grid.ActualWidth - (colLength + grid.ColumnDefinitions.ElementAt(1).ActualWidth);
            grid.ColumnDefinitions.ElementAt(2).MaxWidth = thirdColumnMax;
        }

        private void _selectAllButton_Click(object sender, RoutedEventArgs e)
        {
            SelectAllRows(AssignedGroupItemsGrid);
        }

        private void _avSelectAllButton_Click(object sender, RoutedEventArgs e)
        {
            SelectAllRows(AvailableGroupItemsGrid);
        }

        /// <summary>
        /// BeginSelection and EndSelection batch the selection into one change, and the finally
        /// block ends the batch even if SelectAll throws.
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

        private void DeselectAllItemsInGroup(GridControl gridControl)
        {
            gridControl.UnselectAll();
        }

        private void _avDeselectAllButton_Click(object sender, RoutedEventArgs e)
        {
            DeselectAllItemsInGroup(AvailableGroupItemsGrid);
        }

        private void _assignedDeselectAllButton_Click(object sender, RoutedEventArgs e)
        {
            DeselectAllItemsInGroup(AssignedGroupItemsGrid);
        }

        private void UpButton_Click(object sender, RoutedEventArgs e)
        {
            MoveUpOrDown(true);
        }

        private void DownButton_Click(object sender, RoutedEventArgs e)
        {
            MoveUpOrDown(false);
        }

        /// <summary>
        /// Works on SortingGrid: it clears sorting, orders the selection so the item nearest the
        /// moving edge goes first, and then swaps each item one place with its neighbour in the
        /// source list. For example, [A,B,C,D] with B and D selected, moving up, gives [B,A,C,D]
        /// with (1,0) and then [B,A,D,C] with (3,2), leaving rows 0 and 2 selected.
        /// </summary>
        private void MoveUpOrDown(bool moveUp)
        {
            var selectedRows = SortingGrid.SelectedItems;
            if (selectedRows.Count > 0)
            {
                List<int> newDestinationRowHandles = new List<int>();
                // Sorting is cleared first so that the grid order and the row-handle arithmetic
                // below follow the source list's own order.
                SortingGrid.ClearSorting();
                IList gridList = GetGridControlSourceList(SortingGrid);
                IList sortedListItems = CreateSortedListItems(SortingGrid, selectedRows, moveUp);
                for (int index = 0; index < sortedListItems.Count; index++)
                {
                    var dxGridRowObject = (DxGridRowObject)sortedListItems[index];
                    var selectedRowsListIndex = gridList.IndexOf(dxGridRowObject.Object);
                    var selectedRowsRowHandle = SortingGrid.GetRowHandleByListIndex(selectedRowsListIndex);
                    var destinationRowHandle = moveUp ? selectedRowsRowHandle - 1 : selectedRowsRowHandle + 1;

                    // An item already packed against the edge is not swapped; when moving up, the
                    // k-th item in order counts as packed if it sits at list index k. Rows 0 and 1
                    // selected when moving up therefore both stay put, and their handles are still
                    // collected so that they are reselected.
                    var destinationRowListIndex = SortingGrid.GetListIndexByRowHandle(destinationRowHandle);
                    // Deselect any items that are already in their proper order
                    if (selectedRowsListIndex == (moveUp ? index : (gridList.Count - 1) - index))
                    {
                        SortingGrid.UnselectItem(selectedRowsRowHandle);
                        newDestinationRowHandles.Add(selectedRowsRowHandle);
                    }
                    else
                    {
                        // Swap the item to the new position
                        var item = gridList[selectedRowsListIndex];
                        // Swaps the two list entries in place and reports the pair of list indices
                        // to the host as the move.
                        gridList[selectedRowsListIndex] = gridList[destinationRowListIndex];
                        gridList[destinationRowListIndex] = item;
                        MoveWithinGroupCommand.Execute(new Tuple<int, int>(selectedRowsListIndex, destinationRowListIndex));

                        newDestinationRowHandles.Add(destinationRowHandle);
                    }
                }

                if (newDestinationRowHandles.Any())
                {
                    // Moving up scrolls to the lowest moved row and moving down to the highest, so
                    // the whole moved block tends to stay in view.
                    int lastRowToMove = newDestinationRowHandles.Max();
                    int firstRowMoved = newDestinationRowHandles.Min();
                    if (moveUp)
                    {
                        SortingGrid.View.ScrollIntoView(lastRowToMove);  // to avoid grid jumping
                    }
                    else
                    {
                        SortingGrid.View.ScrollIntoView(firstRowMoved); // to avoid grid jumping
                    }
                }
                // Selection is rebuilt from the destination handles (or unchanged handles) so that
                // the moved items stay selected for the next click.
                SortingGrid.UnselectAll();
                foreach (var handle in newDestinationRowHandles)
                {
                    SortingGrid.SelectItem(handle);
                }
            }

            // Both of these run even when nothing was selected: the buttons are re-evaluated and
            // the host is told the changes are complete.
            EnableDisableUpDownButtons();
            GroupChangesCompleteCommand.Execute(null);
        }

        /// <summary>
        /// Create a sorted list information for rows based on rowHandle and the object if the items
        /// from a row in the correct order of precedence according to moveUp by processing the 
        /// selected rows in SelectedItems and inserting the row into the list where it should be ordered.
        /// </summary>
        /// <param name="gridControl">GridControl</param>
        /// <param name="moveUp">True if the selection is moving up</param>
        /// <returns>Sorted list of rows</returns>
        private IList CreateSortedListItems(GridControl gridControl, IList selectedObjects, bool moveUp)
        {
            // An insertion sort on row handle: ascending when moving up, descending when moving
            // down. For example, selected handles 5, 2, 7 give [2,5,7] for up, and for down 5 then
            // 2 gives [5,2], then 7 goes in front to give [7,5,2].
            var sortedListItems = new List<DxGridRowObject>();
            foreach (var selectedObject in selectedObjects)
            {
                var selectedObjectRowHandle = DxGridHelper.GetRowHandleFromRowObject(gridControl, selectedObject);
                var selectedObjectListItem = new DxGridRowObject(selectedObjectRowHandle, selectedObject);
                if (sortedListItems.Count > 0)
                {
                    for (int sortedListItem = 0; sortedListItem < sortedListItems.Count; sortedListItem++)
                    {
                        var idealInsertedRowHandle = sortedListItems[sortedListItem];
                        var selectedObjectCurrentRowHandle = selectedObjectListItem.RowHandle;
                        if (moveUp && selectedObjectCurrentRowHandle < idealInsertedRowHandle.RowHandle || !moveUp && selectedObjectCurrentRowHandle > idealInsertedRowHandle.RowHandle)
                        {
                            sortedListItems.Insert(sortedListItem, selectedObjectListItem);
                            break;
                        }

                        if (sortedListItem == (sortedListItems.Count - 1))
                        {
                            sortedListItems.Add(selectedObjectListItem);
                            break;
                        }
                    }
                }
                else
                {
                    sortedListItems.Add(selectedObjectListItem);
                }
            }
            return sortedListItems;
        }

        /// <summary>
        /// Up is enabled only if some position among the first N source items (N = selected count)
        /// holds an unselected item, so that a selection packed at the top disables it; Down checks
        /// the last N the same way. With five items and positions 0 and 1 selected, Up is off and
        /// Down is on. With no selection, both stay off.
        /// </summary>
        private void EnableDisableUpDownButtons()
        {
            var gridControl = SortingGrid;
            IList gridSource = GetGridControlSourceList(gridControl);
            IList selectedItems = gridControl.SelectedItems;
            bool enableUpButton = false;
            bool enableDownButton = false;

            for (int index = 0; index < selectedItems.Count; index++)
            {
                if (selectedItems.Contains(gridSource[index]) == false)
                {
                    enableUpButton = true;
                    break;
                }
            }

            for (int index = 1; index <= selectedItems.Count; index++)
            {
                var sourceItemObject = gridSource[gridSource.Count - index];
                if (selectedItems.Contains(sourceItemObject) == false)
                {
                    enableDownButton = true;
                    break;
                }
            }

            // The assigned-panel and shared up/down buttons are always given the same state.
            _assignedDownButton.IsEnabled = enableDownButton;
            _downButton.IsEnabled = enableDownButton;
            _upButton.IsEnabled = enableUpButton;
            _assignedUpButton.IsEnabled = enableUpButton;
        }

        /// <summary>
        /// Passes the assigned grid's own source list; RemoveFromSelectedGroup copies it before
        /// removing, and index 0 places the removed items at the top of the available list in their
        /// assigned order.
        /// </summary>
        private void _assignedClearButton_Click(object sender, RoutedEventArgs e)
        {
            var readWriteSelectList = GetGridControlSourceList(AssignedGroupItemsGrid);
            RemoveFromSelectedGroup(readWriteSelectList, 0);
        }

        /// <summary>
        /// A parameter that is not an IList becomes null and the add does nothing; index -1 makes
        /// AddToSelectedGroup append to the end of the assigned list.
        /// </summary>
        private void AddGroupItem(object parameter)
        {
            var groupItemsList = parameter as IList;

            AddToSelectedGroup(groupItemsList, -1);
        }

        /// <summary>
        /// As with adding, a non-IList parameter is a no-op, and index -1 appends the items to the
        /// end of the available list.
        /// </summary>
        private void RemoveGroupItem(object parameter)
        {
            var groupItemsList = parameter as IList;

            RemoveFromSelectedGroup(groupItemsList, -1);
        }

        /// <summary>
        /// Caches row-handle lookups per item, because the sort comparator asks for both items'
        /// handles on every comparison; the dictionary keys use the items' own equality.
        /// </summary>
        private int GetHandleForItem(GridControl gridControl, Dictionary<object, int> rowHandles, object item)
        {
            int handle;
            if (!rowHandles.TryGetValue(item, out handle))
            {
                handle = DxGridHelper.GetRowHandleFromRowObject(gridControl, item);
                rowHandles[item] = handle;
            }

            return handle;
        }

        /// <summary>
        /// Sorts the items by their row in the available grid, moves each one the host accepts into
        /// the assigned list at consecutive positions, and removes it from the available list. It
        /// then reselects the available row where the first item used to be, focuses the available
        /// grid and notifies the host. An index below 0 or past the end appends; for example, with
        /// three assigned items, -1 becomes 3.
        /// </summary>
        private void AddToSelectedGroup(IList groupItems, int insertIndex)
        {
            if (groupItems == null || groupItems.Count == 0)
            {
                return;
            }

            var items = groupItems.Cast<object>().ToList();

            if (AddAssociatedItemsCommand != null)
            {
                AddAssociatedItemsCommand.Execute(items);
            }

            if (!items.Any())
            {
                return;
            }

            // Avoid duplicate expensive calls through dataSource of GetRowHandleFromRowObject
            var rowHandles = new Dictionary<object, int>();

            // The first item being dragged/dropped is needed later on in the routine.  But now that we've
            // excluded the items that are already in the group, we want to get a row handle from the first
            // item that actually exists in the available groups list.
            items.Sort((a, b) => GetHandleForItem(AvailableGroupItemsGrid, rowHandles, a) - GetHandleForItem(AvailableGroupItemsGrid, rowHandles, b));
            // This is the handle of the topmost moved row before removal; once the rows are gone,
            // the next remaining row slides into that position and gets selected.
            var firstItemRowHandle = DxGridHelper.GetRowHandleFromRowObject(AvailableGroupItemsGrid, items[0]);

            var readOnlySelectList = GetGridControlSourceList(AvailableGroupItemsGrid);
            var readWriteSelectList = GetGridControlSourceList(AssignedGroupItemsGrid);
            if (insertIndex < 0 || insertIndex > readWriteSelectList.Count)
            {
                insertIndex = readWriteSelectList.Count;
            }

            AssignedGroupItemsGrid.UnselectAll();

            int idealInsertIndex = insertIndex;

            var modifiedItems = new List<GroupItemModel>();
            foreach (var groupItem in items)
            {
                if (idealInsertIndex >= 0 && idealInsertIndex <= readWriteSelectList.Count)
                {
                    var packet = new Tuple<object, int>(groupItem, idealInsertIndex);
                    // An item the host rejects is neither inserted nor removed, and the insertion
                    // index does not advance, so the accepted items still land next to each other.
                    if (AddToAssignedGroupCommand.CanExecute(packet))
                    {
                        // The local lists are updated before the host command runs, and each
                        // inserted row is selected and made current as it arrives, so every added
                        // item ends up selected.
                        readWriteSelectList.Insert(idealInsertIndex, groupItem);
                        var index = AssignedGroupItemsGrid.GetRowHandleByListIndex(idealInsertIndex);
                        AssignedGroupItemsGrid.SelectItem(index);
                        AssignedGroupItemsGrid.CurrentItem = AssignedGroupItemsGrid.SelectedItem;
                        ++idealInsertIndex;

                        readOnlySelectList.Remove(groupItem);
                        AddToAssignedGroupCommand.Execute(packet);
                        // Tuples are immutable, so Item1 is the item itself; only GroupItemModel
                        // items are collected for the tracking-points command.
                        var modifiedItem = packet.Item1 as GroupItemModel;
                        if (modifiedItem != null)
                        {
                            modifiedItems.Add(modifiedItem);
                        }
                    }
                }
            }

            AvailableGroupItemsGrid.UnselectAll();
            // The previous position is clamped to the last remaining row; for example, a first
            // handle of 4 with 3 items left selects row 2.
            if (firstItemRowHandle >= 0 && readOnlySelectList.Count > 0)
            {
                AvailableGroupItemsGrid.SelectItem(Math.Min(firstItemRowHandle, readOnlySelectList.Count - 1));
                AvailableGroupItemsGrid.CurrentItem = AvailableGroupItemsGrid.SelectedItem;
            }

            AvailableGroupItemsGrid.View.Focus();

            // Completion is announced before the tracking-points command, so that command runs
            // after the host has finished handling the group change.
            GroupChangesCompleteCommand.Execute(null);

            if (SetItemTrackingPointsToParentsCommand != null && SetItemTrackingPointsToParentsCommand.CanExecute(modifiedItems))
            {
                SetItemTrackingPointsToParentsCommand.Execute(modifiedItems);
            }
        }

        /// <summary>
        /// Mirrors AddToSelectedGroup in the other direction: items are sorted by assigned-grid row
        /// and inserted into the available list at consecutive positions. Each one is removed from
        /// the assigned list only if RemoveFromAssignedGroupCommand.CanExecute allows it. No
        /// tracking-points command is run after a removal.
        /// </summary>
        private void RemoveFromSelectedGroup(IList groupItems, int insertIndex)
        {
            if (groupItems == null || groupItems.Count == 0)
            {
                return;
            }

            var items = groupItems.Cast<object>().ToList();

            if (RemoveAssociatedItemsCommand != null)
            {
                RemoveAssociatedItemsCommand.Execute(items);
            }

            if (!items.Any())
            {
                return;
            }

            // Avoid duplicate expensive calls through dataSource of GetRowHandleFromRowObject
            var rowHandles = new Dictionary<object, int>();

            // The first item being dragged/dropped is needed later on in the routine, so order the items
            // by their position in the assigned groups list.
            items.Sort((a, b) => GetHandleForItem(AssignedGroupItemsGrid, rowHandles, a) - GetHandleForItem(AssignedGroupItemsGrid, rowHandles, b));
            var firstItemRowHandle = DxGridHelper.GetRowHandleFromRowObject(AssignedGroupItemsGrid, items[0]);

            var readOnlySelectList = GetGridControlSourceList(AvailableGroupItemsGrid);
            var readWriteSelectList = GetGridControlSourceList(AssignedGroupItemsGrid);
            // The index is clamped against the available list, which is where items are being
            // inserted.
            if (insertIndex < 0 || insertIndex > readOnlySelectList.Count)
            {
                insertIndex = readOnlySelectList.Count;
            }

            AvailableGroupItemsGrid.UnselectAll();

            int idealInsertIndex = insertIndex;
            foreach (var assignedGroupItem in items)
            {
                // The host's CanExecute veto is checked together with the index bounds; a rejected
                // item stays in the assigned list and does not take up a slot.
                if (idealInsertIndex >= 0 && idealInsertIndex <= readOnlySelectList.Count && RemoveFromAssignedGroupCommand.CanExecute(assignedGroupItem))
                {
                    readOnlySelectList.Insert(idealInsertIndex, assignedGroupItem);
                    var index = AvailableGroupItemsGrid.GetRowHandleByListIndex(idealInsertIndex);
                    AvailableGroupItemsGrid.SelectItem(index);
                    AvailableGroupItemsGrid.CurrentItem = AvailableGroupItemsGrid.SelectedItem;

                    readWriteSelectList.Remove(assignedGroupItem);
                    RemoveFromAssignedGroupCommand.Execute(assignedGroupItem);

                    if (idealInsertIndex < readOnlySelectList.Count)
                    {
                        ++idealInsertIndex;
                    }
                }
            }

            AssignedGroupItemsGrid.UnselectAll();
            // As with adding, the row at the first removed item's old position (clamped to the
            // last row) is reselected, here in the assigned grid.
            if (firstItemRowHandle >= 0 && readWriteSelectList.Count > 0)
            {
                AssignedGroupItemsGrid.SelectItem(Math.Min(firstItemRowHandle, readWriteSelectList.Count - 1));
                AssignedGroupItemsGrid.CurrentItem = AssignedGroupItemsGrid.SelectedItem;
            }

            AvailableGroupItemsGrid.View.Focus();

            GroupChangesCompleteCommand.Execute(null);
        }

        /// <summary>
        /// Returns the grid's ItemsSource when it is an IList. A ListCollectionView is unwrapped to
        /// its SourceCollection, so edits go to the underlying collection rather than the view. Any
        /// other source gives null.
        /// </summary>
        private IList GetGridControlSourceList(GridControl gridControl)
        {
            var list = gridControl.ItemsSource as IList;
            if (list == null && gridControl.ItemsSource is ListCollectionView)
            {
                list = (gridControl.ItemsSource as ListCollectionView).SourceCollection as IList;
            }
            return list;
        }

        /// <summary>
        /// True once a host has bound ShowSpecialOrdersOnlyCommand;
        /// ShowSpecialOrdersOnlyCommandChanged raises the change notification.
        /// </summary>
        public bool DisplaySpecialOrdersOnlyOption
        {
            get
            {
                return ShowSpecialOrdersOnlyCommand != null;
            }
        }

        /// <summary>
        /// Raises PropertyChanged only on a real change. Setting the flag does not run the host
        /// command; SpecialOrdersOnlyCommand does that, passing the current value.
        /// </summary>
        public bool ShowSpecialOrdersOnly
        {
            get
            {
                return _showSpecialOrdersOnly;
            }
            set
            {
                if (_showSpecialOrdersOnly != value)
                {
                    _showSpecialOrdersOnly = value;
                    OnPropertyChanged("ShowSpecialOrdersOnly");
                }
            }
        }

        /// <summary>
        /// Executes the host command with the current flag, and does nothing when no host command
        /// is bound.
        /// </summary>
        private void SpecialOrdersOnly()
        {
            if (ShowSpecialOrdersOnlyCommand != null)
            {
                ShowSpecialOrdersOnlyCommand.Execute(ShowSpecialOrdersOnly);
            }
        }

        /// <summary>
        /// Bound from XAML; its parameter should be the IList of items to add.
        /// </summary>
        public ICommand AddGroupItemCommand
        {
            get
            {
                return _addGroupItemCommand;
            }
        }

        public ICommand RemoveGroupItemCommand
        {
            get
            {
                return _removeGroupItemCommand;
            }
        }

        public ICommand GridSelectionChangedCommand
        {
            get
            {
                return _gridSelectionChangedCommand;
            }
        }

        public ICommand SpecialOrdersOnlyCommand
        {
            get
            {
                return _specialOrdersOnlyCommand;
            }
        }

        /// <summary>
        /// The shared validator that SetDragAndDropProperties installs on each configured grid.
        /// </summary>
        public LormeNix.Common.UI.DragAndDrop.DropTargetValidator DxGroupsUCDropTargetValidator
        {
            get
            {
                return _dxGroupsUCDropTargetValidator;
            }
        }

        /// <summary>
        /// Component resource keys scoped to DxGroupsUC, so that XAML can look up the table views
        /// defined under these ids.
        /// </summary>
        public static ResourceKey AvailableTableViewKey
        {
            get
            {
                return _availableTableViewKey;
            }
        }

        private static readonly ResourceKey _availableTableViewKey = new ComponentResourceKey(typeof(DxGroupsUC), "_availableTableView");

        public static ResourceKey AssignedTableViewKey
        {
            get
            {
                return _assignedTableViewKey;
            }
        }

        private static readonly ResourceKey _assignedTableViewKey = new ComponentResourceKey(typeof(DxGroupsUC), "_assignedTableView");

        public static ResourceKey LooseTableViewKey
        {
            get
            {
                return _looseTableViewKey;
            }
        }

        private static readonly ResourceKey _looseTableViewKey = new ComponentResourceKey(typeof(DxGroupsUC), "_looseTableView");

        public static ResourceKey ItemDetailsTableViewKey
        {
            get
            {
                return _itemDetailsTableViewKey;
            }
        }

        private static readonly ResourceKey _itemDetailsTableViewKey = new ComponentResourceKey(typeof(DxGroupsUC), "_itemDetailsTableView");

        /// <summary>
        /// True only when GroupType is Truss; GroupTypeChanged raises the change notification for
        /// bindings.
        /// </summary>
        public bool DisplayImageWindowOption
        {
            get
            {
                return GroupType == GroupType.Truss;
            }
        }

        public static DependencyProperty ShowImageWindowCommandProperty =
           DependencyProperty.Register("ShowImageWindowCommand", typeof(ICommand), typeof(DxGroupsUC));

        public GroupType GroupType
        {
            get { return (GroupType)GetValue(GroupTypeProperty); }
            set { SetValue(GroupTypeProperty, value); }
        }

        /// <summary>
        /// Defaults to GroupType.Unknown, which keeps DisplayImageWindowOption false until a host
        /// sets a type.
        /// </summary>
        public static DependencyProperty GroupTypeProperty =
          DependencyProperty.Register("GroupType", typeof(GroupType), typeof(DxGroupsUC),
            new PropertyMetadata(GroupType.Unknown, new PropertyChangedCallback(GroupTypeChanged)));

        private static void GroupTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var thisObject = d as DxGroupsUC;
            if (thisObject != null)
            {
                thisObject.OnPropertyChanged("DisplayImageWindowOption");
            }
        }

        /// <summary>
        /// Set only by the drop validator: true while a cross-grid or within-grid drop is being
        /// applied, and false again afterwards.
        /// </summary>
        public bool ProcessingDroppedObject { get; private set; }
    }
}
