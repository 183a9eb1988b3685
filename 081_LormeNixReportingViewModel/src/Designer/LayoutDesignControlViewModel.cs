/*
 * Keeps a flat, ordered list of the visual design items below one report part, and exposes the
 * table and matrix editing commands that a layout design surface binds to. The constructor fills
 * DesignItems by a depth-first walk. After that, VisualItemsAdded events grow the list,
 * VisualItemDeleted events shrink it, and the list's CollectionChanged handler hooks or unhooks
 * those events and sets IsSelectable from the shared SelectionManager. Edits find the target's
 * ancestor table or matrix, open an undo/redo change context, register that container, change it,
 * then select a new or neighbouring item. Lazily created nested commands are refreshed through
 * RequestInvalidateRequery.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.ViewModel.Commands;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// The main designer view model is held for the object's whole life and is dereferenced without
    /// null checks in the collection handler, the selection refresh and the commands, so it has to
    /// be passed to the constructor. The report part passed in is the root whose descendants are
    /// tracked. The deletion handler ignores items whose DesignReportPart ancestor, as found by
    /// TryFindAncestor, is a different part.
    /// </summary>
    public class LayoutDesignControlViewModel : BaseViewModel
    {
        private DesignerViewModel _designerViewModel;
        private DesignerMainViewModel _designerMainViewModel;
        private DesignReportPart _reportPart;
        /// <summary>
        /// Holds all tracked items in depth-first order. OnVisualItemsAdded tries to keep a table's
        /// descendants grouped after the table in this order, which the code's own comments call
        /// the tabbing order.
        /// </summary>
        private ObservableCollection<VisualDesignItem> _designItems;
        /// <summary>
        /// Backing fields for the lazily built command objects below. Each stays null until its
        /// property is first read, and RequestInvalidateRequery skips null ones, since no control
        /// can be listening to a command that does not exist yet.
        /// </summary>
        private DeleteTableColumnCmd _deleteTableColumnCommand;
        private InsertTableColumnAfterCmd _insertTableColumnAfterCommand;
        private InsertTableColumnBeforeCmd _insertTableColumnBeforeCommand;
        private InsertTableRowAboveCmd _insertTableRowAboveCommand;
        private InsertTableRowBelowCmd _insertTableRowBelowCommand;
        private AddTableRowCmd _addTableRowCommand;
        private DeleteTableRowCmd _deleteTableRowCommand;
        private InsertTableGroupHeaderCmd _insertTableGroupHeaderCommand;
        private InsertTableGroupFooterCmd _insertTableGroupFooterCommand;
        private DeleteTableGroupCmd _deleteTableGroupCommand;
        private CreateTableGroupCmd _createTableGroupCommand;
        private EditTableGroupCmd _editTableGroupCommand;
        private SelectLayoutItemCmd _selectLayoutItemCommand;

        /// <summary>
        /// Setters here and below raise PropertyChanged only when a different reference is
        /// assigned, so assigning the same instance again causes no rebinding.
        /// </summary>
        public DesignerViewModel DesignerViewModel
        {
            get { return _designerViewModel; }
            set
            {
                if (_designerViewModel != value)
                {
                    _designerViewModel = value;
                    OnPropertyChanged("DesignerViewModel");
                }
            }
        }
        public DesignerMainViewModel DesignerMainViewModel
        {
            get { return _designerMainViewModel; }
            set
            {
                if (_designerMainViewModel != value)
                {
                    _designerMainViewModel = value;
                    OnPropertyChanged("DesignerMainViewModel");
                }
            }
        }
        public DesignReportPart ReportPart
        {
            get { return _reportPart; }
            set
            {
                if (_reportPart != value)
                {
                    _reportPart = value;
                    OnPropertyChanged("ReportPart");
                }
            }
        }
        /// <summary>
        /// The setter only swaps the reference and notifies. The CollectionChanged handler that
        /// wires item events is attached in the constructor, before the first assignment, not here.
        /// </summary>
        public ObservableCollection<VisualDesignItem> DesignItems
        {
            get { return _designItems; }
            set
            {
                if (_designItems != value)
                {
                    _designItems = value;
                    OnPropertyChanged("DesignItems");
                }
            }
        }
        /// <summary>
        /// Created on first read and then cached, so every binding shares one instance and a later
        /// UpdateCanExecute call reaches the same object the UI listens to.
        /// </summary>
        public ICommand DeleteTableColumnCommand
        {
            get
            {
                if (_deleteTableColumnCommand == null)
                    _deleteTableColumnCommand = new DeleteTableColumnCmd(this);
                return _deleteTableColumnCommand;
            }
        }
        public ICommand InsertTableColumnAfterCommand
        {
            get
            {
                if (_insertTableColumnAfterCommand == null)
                    _insertTableColumnAfterCommand = new InsertTableColumnAfterCmd(this);
                return _insertTableColumnAfterCommand;
            }
        }
        public ICommand InsertTableColumnBeforeCommand
        {
            get
            {
                if (_insertTableColumnBeforeCommand == null)
                    _insertTableColumnBeforeCommand = new InsertTableColumnBeforeCmd(this);
                return _insertTableColumnBeforeCommand;
            }
        }
        public ICommand InsertTableRowAboveCommand
        {
            get
            {
                if (_insertTableRowAboveCommand == null)
                    _insertTableRowAboveCommand = new InsertTableRowAboveCmd(this);
                return _insertTableRowAboveCommand;
            }
        }
        public ICommand InsertTableRowBelowCommand
        {
            get
            {
                if (_insertTableRowBelowCommand == null)
                    _insertTableRowBelowCommand = new InsertTableRowBelowCmd(this);
                return _insertTableRowBelowCommand;
            }
        }
        public ICommand AddTableRowCommand
        {
            get
            {
                if (_addTableRowCommand == null)
                    _addTableRowCommand = new AddTableRowCmd(this);
                return _addTableRowCommand;
            }
        }
        public ICommand DeleteTableRowCommand
        {
            get
            {
                if (_deleteTableRowCommand == null)
                    _deleteTableRowCommand = new DeleteTableRowCmd(this);
                return _deleteTableRowCommand;
            }
        }
        public ICommand InsertTableGroupHeaderCommand
        {
            get
            {
                if (_insertTableGroupHeaderCommand == null)
                    _insertTableGroupHeaderCommand = new InsertTableGroupHeaderCmd(this);
                return _insertTableGroupHeaderCommand;
            }
        }
        public ICommand InsertTableGroupFooterCommand
        {
            get
            {
                if (_insertTableGroupFooterCommand == null)
                    _insertTableGroupFooterCommand = new InsertTableGroupFooterCmd(this);
                return _insertTableGroupFooterCommand;
            }
        }
        public ICommand DeleteTableGroupCommand
        {
            get
            {
                if (_deleteTableGroupCommand == null)
                    _deleteTableGroupCommand = new DeleteTableGroupCmd(this);
                return _deleteTableGroupCommand;
            }
        }
        public ICommand CreateTableGroupCommand
        {
            get
            {
                if (_createTableGroupCommand == null)
                    _createTableGroupCommand = new CreateTableGroupCmd(this);
                return _createTableGroupCommand;
            }
        }
        public ICommand EditTableGroupCommand
        {
            get
            {
                if (_editTableGroupCommand == null)
                    _editTableGroupCommand = new EditTableGroupCmd(this);
                return _editTableGroupCommand;
            }
        }
        public ICommand SelectLayoutItemCommand
        {
            get
            {
                if (_selectLayoutItemCommand == null)
                    _selectLayoutItemCommand = new SelectLayoutItemCmd(this);
                return _selectLayoutItemCommand;
            }
        }

        /// <summary>
        /// Built eagerly in the constructor as DelegateCommand instances over the methods below.
        /// RequestInvalidateRequery does not touch them, so how their CanExecute is re-evaluated
        /// depends on DelegateCommand itself.
        /// </summary>
        public ICommand ToggleTableRearrangeModeCommand { get; private set; }
        public ICommand DuplicateTableColumnCommand { get; private set; }
        public ICommand MoveTableColumnLeftCommand { get; private set; }
        public ICommand MoveTableColumnRightCommand { get; private set; }
        public ICommand DuplicateTableRowCommand { get; private set; }
        public ICommand MoveTableRowUpCommand { get; private set; }
        public ICommand MoveTableRowDownCommand { get; private set; }
        public ICommand AddMatrixCellAfterCommand { get; private set; }
        public ICommand AddMatrixCellBeforeCommand { get; private set; }
        public ICommand DeleteMatrixCellCommand { get; private set; }
        public ICommand AddInnerMatrixGroupingCommand { get; private set; }
        public ICommand AddOuterMatrixGroupingCommand { get; private set; }
        public ICommand DeleteMatrixGroupingCommand { get; private set; }
        /// <summary>
        /// Its CanExecute predicate also writes the subtotal state into a checkable ribbon
        /// parameter, so querying it changes the button's check mark.
        /// </summary>
        public ICommand ToggleGroupSubtotal { get; private set; }

        public LayoutDesignControlViewModel(DesignReportPart reportPart, DesignerViewModel dvm, DesignerMainViewModel dmvm)
        {
            // Fields are set directly instead of through the properties, so no PropertyChanged is
            // raised while the object is still being built.
            _reportPart = reportPart;
            _designerViewModel = dvm;
            _designerMainViewModel = dmvm;

            // Commands given a second delegate get a CanExecute predicate; the others get only the
            // action.
            ToggleTableRearrangeModeCommand = new DelegateCommand(ToggleTableRearrangeMode);
            DuplicateTableColumnCommand = new DelegateCommand(DuplicateTableColumn);
            MoveTableColumnLeftCommand = new DelegateCommand(MoveTableColumnLeft, CanMoveTableColumnLeft);
            MoveTableColumnRightCommand = new DelegateCommand(MoveTableColumnRight, CanMoveTableColumnRight);
            DuplicateTableRowCommand = new DelegateCommand(DuplicateTableRow);
            MoveTableRowUpCommand = new DelegateCommand(MoveTableRowUp, CanMoveTableRowUp);
            MoveTableRowDownCommand = new DelegateCommand(MoveTableRowDown, CanMoveTableRowDown);
            AddMatrixCellAfterCommand = new DelegateCommand(OnAddMatrixCellAfter);
            AddMatrixCellBeforeCommand = new DelegateCommand(OnAddMatrixCellBefore);
            DeleteMatrixCellCommand = new DelegateCommand(OnDeleteMatrixCell, CanExecuteDeleteMatrixCell);
            AddInnerMatrixGroupingCommand = new DelegateCommand(OnAddInnerMatrixGrouping);
            AddOuterMatrixGroupingCommand = new DelegateCommand(OnAddOuterMatrixGrouping);
            DeleteMatrixGroupingCommand = new DelegateCommand(OnDeleteMatrixGrouping, CanExecuteDeleteMatrixGrouping);
            ToggleGroupSubtotal = new DelegateCommand(OnToggleGroupSubtotal, CanExecuteToggleGroupSubtotal);

            // The handler is attached before the collection is filled, so each Add during the walk
            // hooks VisualItemDeleted and VisualItemsAdded on that item and sets its IsSelectable.
            // That handler reads _designerMainViewModel, which is why the field is assigned first.
            var visualItems = new ObservableCollection<VisualDesignItem>();
            visualItems.CollectionChanged += OnDesignItemsCollectionChanged;
            // The part's own VisualItemsAdded event covers additions directly under the part.
            // Additions deeper down reach the same handler through the subscription made on each
            // tracked item.
            _reportPart.VisualItemsAdded += OnVisualItemsAdded;
            
            // Walks the part depth-first, adding its descendants but not the part itself.
            EnumerateVisualChildren(_reportPart, visualItems);
            DesignItems = visualItems;

            // Raises CanExecuteChanged for whichever of the create-group, delete-column and
            // delete-row commands already exist.
            RequestInvalidateRequery("Commands");
        }

        /// <summary>
        /// Removes a deleted item only when its DesignReportPart ancestor is this view model's
        /// part, and the Remove raises CollectionChanged, which unhooks the item's events. Sources
        /// that are not VisualDesignItem instances are ignored.
        /// </summary>
        private void OnVisualItemDeleted(object source, EventArgs e)
        {
            VisualDesignItem item = source as VisualDesignItem;
            if (item != null)
            {
                DesignReportPart layoutParent;
                if (item.TryFindAncestor(out layoutParent) && layoutParent == _reportPart)
                    _designItems.Remove(item);
            }
        }

        /// <summary>
        /// Maps the collection action to two flags: Add hooks the new items, Remove unhooks the old
        /// ones, and Reset sets both. Replace and Move set neither, so those actions change no
        /// event wiring.
        /// </summary>
        private void OnDesignItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            bool added = false;
            bool removed = false;
            if (e.Action == NotifyCollectionChangedAction.Add)
                added = true;
            else if (e.Action == NotifyCollectionChangedAction.Remove)
                removed = true;
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                added = true;
                removed = true;
            }

            // Unhooking runs before hooking, so an item listed among both the old and the new
            // items ends with one subscription per event rather than two.
            if (removed)
            {
                foreach (object item in e.OldItems)
                {
                    VisualDesignItem visualItem = item as VisualDesignItem;
                    if (visualItem != null)
                    {
                        visualItem.VisualItemDeleted -= OnVisualItemDeleted;
                        visualItem.VisualItemsAdded -= OnVisualItemsAdded;
                    }
                }
            }
            if (added)
            {
                // Read once per batch, so every added item gets IsSelectable from the same current
                // rule; OnUpdateSelectionFilterState applies that rule again later.
                SelectionManager selectionManager = _designerMainViewModel.SelectionManager;
                foreach (object item in e.NewItems)
                {
                    VisualDesignItem visualItem = item as VisualDesignItem;
                    if (visualItem != null)
                    {
                        visualItem.VisualItemDeleted += OnVisualItemDeleted;
                        visualItem.VisualItemsAdded += OnVisualItemsAdded;
                        visualItem.IsSelectable = selectionManager.IsItemSelectable(visualItem);
                    }
                }
            }
        }

        /// <summary>
        /// Subscribed on the report part and on every tracked item, so an addition anywhere in the
        /// tree lands here. Each added item is collected together with all of its descendants. The
        /// collected items are then split into items appended at the end and items that belong
        /// under a table already in the list, which are slotted in near that table.
        /// </summary>
        private void OnVisualItemsAdded(object source, VisualItemsAddedEventArgs e)
        {
            List<VisualDesignItem> newbies = new List<VisualDesignItem>();
            foreach (VisualDesignItem item in e.AddedItems)
            {
                newbies.Add(item);
                EnumerateVisualChildren(item, newbies);
            }

            // When the event carried no items, nothing is added and the commands are not
            // refreshed.
            if (newbies.Count > 0)
            {
                // Reorder our tabbing if some newbies are children of attached design parts.
                // Add tables (and all its children) later, at the end.
                List<DesignTable> delayedTables = new List<DesignTable>();
                // Iterates backwards because items are removed from newbies inside the loop, and
                // walking from the end keeps the remaining indices valid. An untracked item whose
                // DesignTable ancestor is already tracked is taken out, and its table is recorded
                // once.
                for (int index = (newbies.Count - 1); index >= 0; index--)
                {
                    VisualDesignItem item = newbies[index];
                    if (!_designItems.Contains(item))
                    {
                        DesignTable table;
                        if (item.TryFindAncestor(out table) && _designItems.Contains(table))
                        {
                            if (!delayedTables.Contains(table))
                                delayedTables.Add(table);

                            newbies.Remove(item);
                        }
                    }
                }

                // Integrate newbies that are not children of existing design parts.
                if (newbies.Count > 0)
                {
                    // The remaining items keep their depth-first order and are appended. The
                    // Contains check skips items already tracked, so the list gets no duplicates.
                    foreach (VisualDesignItem item in newbies)
                    {
                        if (!_designItems.Contains(item))
                            _designItems.Add(item);
                    }
                }

                // Integrate newbies that are children of existing design parts.
                if (delayedTables.Count > 0)
                {
                    for (int index = 0; index < delayedTables.Count; index++)
                    {
                        // All of the table's descendants are enumerated again, not only the new
                        // ones, so the walk below can match tracked and untracked children in tree
                        // order.
                        List<VisualDesignItem> children = new List<VisualDesignItem>();
                        EnumerateVisualChildren(delayedTables[index], children);

                        List<VisualDesignItem> orphaned = new List<VisualDesignItem>();
                        foreach (VisualDesignItem item in children)
                        {
                            if (!_designItems.Contains(item))
                                orphaned.Add(item);
                        }

                        // Starts at the table's own position; Math.Max turns a not-found -1 into
                        // 0.
                        int childIndex = Math.Max(_designItems.IndexOf(delayedTables[index]), 0);
                        // Walks the tracked list from the table onwards, in step with the table's
                        // children. An orphaned child is inserted right after the tracked item at
                        // childIndex, and a child equal to the tracked item there advances the
                        // source position. childIndex moves on every pass. For example, with
                        // tracked [T, B], children [A, B] and orphan A, the first pass inserts A
                        // at index 1, giving [T, A, B], and the loop ends because no orphans
                        // remain.
                        for (int sourceIndex = 0; childIndex < _designItems.Count && sourceIndex < children.Count && orphaned.Count > 0;)
                        {
                            VisualDesignItem child = children[sourceIndex];
                            if (orphaned.Contains(child))
                            {
                                _designItems.Insert(childIndex + 1, child);
                                orphaned.Remove(child);
                                sourceIndex++;
                            }
                            else if (_designItems[childIndex].Equals(child))
                            {
                                // Advance to the next child in the source list.
                                sourceIndex++;
                            }
                            childIndex++;
                        }

                        // Orphans still left when the walk reached the end of either list are
                        // appended at the end, in tree order.
                        while (orphaned.Count > 0)
                        {
                            _designItems.Add(orphaned[0]);
                            orphaned.RemoveAt(0);
                        }
                    }
                }

                // Row or column counts may have changed, so the delete and create-group commands
                // re-evaluate CanExecute.
                RequestInvalidateRequery("Commands");
            }
        }

        /// <summary>
        /// Applies SelectionManager's current rule again to every tracked item. New items already
        /// get this check when they join the collection, so this pass matters when the rule itself
        /// changes.
        /// </summary>
        internal void OnUpdateSelectionFilterState()
        {
            // Update all design items.
            SelectionManager selectionManager = _designerMainViewModel.SelectionManager;
            foreach (VisualDesignItem item in _designItems)
                item.IsSelectable = selectionManager.IsItemSelectable(item);
        }

        /// <summary>
        /// Dispatches on an exact, case-sensitive name. "DeleteTableColumn" and "DeleteTableRow"
        /// refresh one command each, and "Commands" refreshes the create-group, delete-column and
        /// delete-row commands. Any other name, null included, does nothing.
        /// </summary>
        public void RequestInvalidateRequery(string propertyName)
        {
            if (propertyName == "DeleteTableColumn")
            {
                if (_deleteTableColumnCommand != null)
                    _deleteTableColumnCommand.UpdateCanExecute();
            }
            else if (propertyName == "DeleteTableRow")
            {
                if (_deleteTableRowCommand != null)
                    _deleteTableRowCommand.UpdateCanExecute();
            }
            else if (propertyName == "Commands")
            {
                if (_createTableGroupCommand != null)
                    _createTableGroupCommand.UpdateCanExecute();
                if (_deleteTableColumnCommand != null)
                    _deleteTableColumnCommand.UpdateCanExecute();
                if (_deleteTableRowCommand != null)
                    _deleteTableRowCommand.UpdateCanExecute();
            }
        }

        #region Private methods

        /// <summary>
        /// Pre-order recursion that adds each child followed by its whole subtree, never the
        /// starting item. For a parent P with children A and B, where A has a child A1, the
        /// collection receives A, A1, B. The recursion depth equals the depth of the visual tree.
        /// </summary>
        private static void EnumerateVisualChildren(VisualDesignItem parent, ICollection<VisualDesignItem> children)
        {
            foreach (VisualDesignItem item in parent.EnumerateVisualChildren())
            {
                children.Add(item);
                EnumerateVisualChildren(item, children);
            }
        }

        /// <summary>
        /// Shows the group editor modally on the group's Grouping and applies the edited
        /// expressions only when the dialog returns true; false or null leaves the group unchanged.
        /// Unlike EditTableGroupCmd, it opens no change context.
        /// </summary>
        private void EditTableGroup(DesignTableGroup group)
        {
            EditDesignGroupViewModel viewModel = new EditDesignGroupViewModel(group.Grouping, true, false);
            EditDesignGroupWindow window = new EditDesignGroupWindow();
            window.DataContext = viewModel;
            bool? dialogResult = window.ShowDialog();
            if (dialogResult == true)
            {
                group.UpdateGroupExpressions(viewModel.Grouping);
            }
        }

        /// <summary>
        /// Does nothing unless the parameter is an ObservableItem with a DesignMatrix ancestor. The
        /// true flag makes AddMatrixCell insert after the target.
        /// </summary>
        private void OnAddMatrixCellAfter(object parameter)
        {
            ObservableItem item = parameter as ObservableItem;
            DesignMatrix matrix;
            if (item != null && item.TryFindAncestor(out matrix))
                AddMatrixCell(item, matrix, true);
        }

        /// <summary>
        /// Same checks as OnAddMatrixCellAfter, but passes false so the insert goes before the
        /// target.
        /// </summary>
        private void OnAddMatrixCellBefore(object parameter)
        {
            ObservableItem item = parameter as ObservableItem;
            DesignMatrix matrix;
            if (item != null && item.TryFindAncestor(out matrix))
                AddMatrixCell(item, matrix, false);
        }

        /// <summary>
        /// Handles a column target first and a row target second; any other type opens no change
        /// context and changes nothing. "After" is turned into "before the next sibling", and null
        /// is passed when the target is last. With three rows and the target at index 1, count is
        /// 2, so the new row goes before row 2. At index 2 InsertRow(null) is used, and at -1 (row
        /// not found in the matrix) nothing is inserted. The new item is selected only after the
        /// change context has been disposed.
        /// </summary>
        private void AddMatrixCell(ObservableItem target, DesignMatrix matrix, bool isAfter)
        {
            VisualDesignItem newItem = null;

            DesignMatrixColumn column = target as DesignMatrixColumn;
            if (column == null)
            {
                DesignMatrixRow row = target as DesignMatrixRow;
                if (row != null)
                {
                    using (IDocumentChangeContext c = RecordChanges("UndoRedo_AddMatrixRow"))
                    {
                        // The matrix is registered as the change source before the insert runs,
                        // inside the same using block.
                        c.AddChangeSource(matrix);

                        if (isAfter)
                        {
                            int index = matrix.MatrixRows.IndexOf(row);
                            int count = matrix.MatrixRows.Count - 1;
                            if (index >= count)
                                newItem = matrix.InsertRow(null);
                            else if (index >= 0)
                                newItem = matrix.InsertRow(matrix.MatrixRows[index + 1]);
                        }
                        else
                            newItem = matrix.InsertRow(row);
                    }
                }
            }
            else
            {
                using (IDocumentChangeContext c = RecordChanges("UndoRedo_AddMatrixColumn"))
                {
                    c.AddChangeSource(matrix);

                    if (isAfter)
                    {
                        int index = matrix.MatrixColumns.IndexOf(column);
                        int count = matrix.MatrixColumns.Count - 1;
                        if (index >= count)
                            newItem = matrix.InsertColumn(null);
                        else if (index >= 0)
                            newItem = matrix.InsertColumn(matrix.MatrixColumns[index + 1]);
                    }
                    else
                        newItem = matrix.InsertColumn(column);
                }
            }

            if (newItem != null)
                _designerMainViewModel.SelectionManager.SelectItem(newItem);
        }

        /// <summary>
        /// Allows deletion only while the matrix would keep at least one row or column, so with a
        /// single column, Count &gt; 1 is false. A parameter of neither type, or one without a
        /// matrix ancestor, gives false.
        /// </summary>
        private bool CanExecuteDeleteMatrixCell(object parameter)
        {
            DesignMatrixColumn column = parameter as DesignMatrixColumn;
            if (column == null)
            {
                DesignMatrixRow row = parameter as DesignMatrixRow;
                DesignMatrix matrix;
                if (row != null && row.TryFindAncestor(out matrix))
                    return matrix.MatrixRows.Count > 1;
            }
            else
            {
                DesignMatrix matrix;
                if (column.TryFindAncestor(out matrix))
                    return matrix.MatrixColumns.Count > 1;
            }

            return false;
        }

        /// <summary>
        /// After removing a row or column, selects the one before it, clamped into the remaining
        /// range. Deleting index 0 of three rows leaves two and selects min(max(-1, 0), 1) = 0, the
        /// new first row. Deleting index 2 selects min(1, 1) = 1, the new last row.
        /// </summary>
        private void OnDeleteMatrixCell(object parameter)
        {
            ObservableItem item = parameter as ObservableItem;
            DesignMatrix matrix;
            if (item != null && item.TryFindAncestor(out matrix))
            {
                VisualDesignItem newItem = null;

                DesignMatrixColumn column = item as DesignMatrixColumn;
                if (column == null)
                {
                    DesignMatrixRow row = item as DesignMatrixRow;
                    if (row != null)
                    {
                        using (IDocumentChangeContext c = RecordChanges("UndoRedo_DeleteMatrixRow"))
                        {
                            c.AddChangeSource(matrix);

                            // IndexOf runs before RemoveRow because the neighbour is computed from
                            // the deleted row's old position.
                            int index = matrix.MatrixRows.IndexOf(row);
                            if (index >= 0)
                            {
                                matrix.RemoveRow(row);

                                // Adjust the indices.
                                index = Math.Min(Math.Max(index - 1, 0), matrix.MatrixRows.Count - 1);
                                newItem = matrix.MatrixRows[index];
                            }
                        }
                    }
                }
                else
                {
                    using (IDocumentChangeContext c = RecordChanges("UndoRedo_DeleteMatrixColumn"))
                    {
                        c.AddChangeSource(matrix);

                        int index = matrix.MatrixColumns.IndexOf(column);
                        if (index >= 0)
                        {
                            matrix.RemoveColumn(column);

                            // Adjust the indices.
                            index = Math.Min(Math.Max(index - 1, 0), matrix.MatrixColumns.Count - 1);
                            newItem = matrix.MatrixColumns[index];
                        }
                    }
                }

                if (newItem != null)
                    _designerMainViewModel.SelectionManager.SelectItem(newItem);
            }
        }

        /// <summary>
        /// An inner grouping passes true, so the new grouping goes after the target in its list.
        /// </summary>
        private void OnAddInnerMatrixGrouping(object parameter)
        {
            ObservableItem item = parameter as ObservableItem;
            DesignMatrix matrix;
            if (item != null && item.TryFindAncestor(out matrix))
                AddMatrixGroup(item, matrix, true);
        }

        /// <summary>
        /// An outer grouping passes false, so the new grouping goes before the target.
        /// </summary>
        private void OnAddOuterMatrixGrouping(object parameter)
        {
            ObservableItem item = parameter as ObservableItem;
            DesignMatrix matrix;
            if (item != null && item.TryFindAncestor(out matrix))
                AddMatrixGroup(item, matrix, false);
        }

        /// <summary>
        /// Mirrors AddMatrixCell for groupings, checking for a column grouping first and then a row
        /// grouping. With two row groupings and the target at index 0, count is 1, so the new
        /// grouping is inserted before grouping 1. A target at the last index uses
        /// InsertRowGrouping(null).
        /// </summary>
        private void AddMatrixGroup(ObservableItem target, DesignMatrix matrix, bool isAfter)
        {
            VisualDesignItem newItem = null;

            DesignColumnGrouping grouping = target as DesignColumnGrouping;
            if (grouping == null)
            {
                DesignRowGrouping rowGrouping = target as DesignRowGrouping;
                if (rowGrouping != null)
                {
                    using (IDocumentChangeContext c = RecordChanges("UndoRedo_AddMatrixRowGrouping"))
                    {
                        c.AddChangeSource(matrix);

                        if (isAfter)
                        {
                            int index = matrix.RowGroupings.IndexOf(rowGrouping);
                            int count = matrix.RowGroupings.Count - 1;
                            if (index >= count)
                                newItem = matrix.InsertRowGrouping(null);
                            else if (index >= 0)
                                newItem = matrix.InsertRowGrouping(matrix.RowGroupings[index + 1]);
                        }
                        else
                            newItem = matrix.InsertRowGrouping(rowGrouping);
                    }
                }
            }
            else
            {
                using (IDocumentChangeContext c = RecordChanges("UndoRedo_AddMatrixColumnGrouping"))
                {
                    c.AddChangeSource(matrix);

                    if (isAfter)
                    {
                        int index = matrix.ColumnGroupings.IndexOf(grouping);
                        int count = matrix.ColumnGroupings.Count - 1;
                        if (index >= count)
                            newItem = matrix.InsertColumnGrouping(null);
                        else if (index >= 0)
                            newItem = matrix.InsertColumnGrouping(matrix.ColumnGroupings[index + 1]);
                    }
                    else
                        newItem = matrix.InsertColumnGrouping(grouping);
                }
            }

            if (newItem != null)
                _designerMainViewModel.SelectionManager.SelectItem(newItem);
        }

        /// <summary>
        /// True only if another grouping on the same axis is dynamic, so deleting this one still
        /// leaves a dynamic grouping. With row groupings [G1 dynamic, G2 static], deleting G2 is
        /// allowed because G1 remains. Deleting G1 is refused because only the static G2 would
        /// remain. ReferenceEquals skips the target itself whatever Equals does.
        /// </summary>
        private bool CanExecuteDeleteMatrixGrouping(object parameter)
        {
            ObservableItem item = parameter as ObservableItem;
            DesignMatrix matrix;
            if (item != null && item.TryFindAncestor(out matrix))
            {
                DesignColumnGrouping grouping = parameter as DesignColumnGrouping;
                if (grouping == null)
                {
                    DesignRowGrouping rowGrouping = parameter as DesignRowGrouping;
                    if (rowGrouping != null)
                    {
                        foreach (DesignRowGrouping g in matrix.RowGroupings)
                        {
                            if (!ReferenceEquals(g, rowGrouping) && g.IsDynamic)
                                return true;
                        }
                    }
                }
                else
                {
                    foreach (DesignColumnGrouping g in matrix.ColumnGroupings)
                    {
                        if (!ReferenceEquals(g, grouping) && g.IsDynamic)
                            return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Removes the grouping inside a recorded change, then selects the grouping before it,
        /// clamped into range, as OnDeleteMatrixCell does for cells.
        /// </summary>
        private void OnDeleteMatrixGrouping(object parameter)
        {
            ObservableItem item = parameter as ObservableItem;
            DesignMatrix matrix;
            if (item != null && item.TryFindAncestor(out matrix))
            {
                VisualDesignItem newItem = null;

                // Get the index of the item being deleted.
                DesignColumnGrouping grouping = item as DesignColumnGrouping;
                if (grouping == null)
                {
                    DesignRowGrouping rowGrouping = item as DesignRowGrouping;
                    if (rowGrouping != null)
                    {
                        using (IDocumentChangeContext c = RecordChanges("UndoRedo_DeleteMatrixRowGrouping"))
                        {
                            c.AddChangeSource(matrix);

                            int index = matrix.RowGroupings.IndexOf(rowGrouping);
                            if (index >= 0)
                            {
                                matrix.RemoveRowGrouping(rowGrouping);

                                // Adjust the indices.
                                index = Math.Min(Math.Max(index - 1, 0), matrix.RowGroupings.Count - 1);
                                newItem = matrix.RowGroupings[index];
                            }
                        }
                    }
                }
                else
                {
                    using (IDocumentChangeContext c = RecordChanges("UndoRedo_DeleteMatrixColumnGrouping"))
                    {
                        c.AddChangeSource(matrix);

                        int index = matrix.ColumnGroupings.IndexOf(grouping);
                        if (index >= 0)
                        {
                            matrix.RemoveColumnGrouping(grouping);

                            // Adjust the indices.
                            index = Math.Min(Math.Max(index - 1, 0), matrix.ColumnGroupings.Count - 1);
                            newItem = matrix.ColumnGroupings[index];
                        }
                    }
                }

                if (newItem != null)
                    _designerMainViewModel.SelectionManager.SelectItem(newItem);
            }
        }

        /// <summary>
        /// Builds a UI-state snapshot from the main view model and opens a change record on the
        /// report's UndoRedo under the given resource key. Callers dispose the returned context
        /// with using, which closes the record. VisualEditorCommand.RecordChanges does the same,
        /// with a key fixed per command class.
        /// </summary>
        private IDocumentChangeContext RecordChanges(string descriptionKey)
        {
            DesignReport report = _designerMainViewModel.DesignReport;
            IUiState uiState = DesignerUiState.Create(_designerMainViewModel);
            return report.UndoRedo.RecordChangeResource(descriptionKey, uiState, false);
        }
        
        /// <summary>
        /// Any parameter that is not checkable returns false. A checkable one returns true only
        /// when its tag is a dynamic grouping, whose check state is then synced.
        /// </summary>
        private bool CanExecuteToggleGroupSubtotal(object parameter)
        {
            // Runs on every requery, so each time CanExecute is asked, the ribbon button's check
            // mark is set from the grouping's current IsSubtotalVisible.
            ICheckableCommandParameter ccp = parameter as ICheckableCommandParameter;
            if (ccp == null)
                return false;

            // A column grouping is tried first; a non-dynamic column grouping returns false
            // without trying the row path.
            DesignColumnGrouping group = ccp.Tag as DesignColumnGrouping;
            if (group == null)
            {
                DesignRowGrouping rowGroup = ccp.Tag as DesignRowGrouping;
                if (rowGroup != null && rowGroup.IsDynamic)
                {
                    ccp.IsChecked = rowGroup.DynamicRows.IsSubtotalVisible;
                    ccp.Handled = true;   // We handle setting IsChecked - so prevent ribbon from changing it for us.
                    return true;
                }
            }
            else if (group.IsDynamic)
            {
                ccp.IsChecked = group.DynamicColumns.IsSubtotalVisible;
                ccp.Handled = true;   // We handle setting IsChecked - so prevent ribbon from changing it for us.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Applies the same type and dynamic checks as CanExecuteToggleGroupSubtotal, then inverts
        /// IsSubtotalVisible inside a recorded change. A non-dynamic grouping is left alone.
        /// </summary>
        private void OnToggleGroupSubtotal(object parameter)
        {
            ICheckableCommandParameter ccp = parameter as ICheckableCommandParameter;
            if (ccp != null)
            {
                DesignColumnGrouping group = ccp.Tag as DesignColumnGrouping;
                if (group == null)
                {
                    DesignRowGrouping rowGroup = ccp.Tag as DesignRowGrouping;
                    if (rowGroup != null && rowGroup.IsDynamic)
                    {
                        using (IDocumentChangeContext c = RecordChanges("UndoRedo_ToggleMatrixSubtotal"))
                        {
                            DesignDynamicRows rows = rowGroup.DynamicRows;
                            // Only this one property is registered as the change source, not the
                            // whole matrix, and it is registered before the value flips.
                            c.AddPropertyChangeSource(rows, "IsSubtotalVisible");

                            rows.IsSubtotalVisible = !rows.IsSubtotalVisible;
                        }
                    }
                }
                else if (group.IsDynamic)
                {
                    using (IDocumentChangeContext c = RecordChanges("UndoRedo_ToggleMatrixSubtotal"))
                    {
                        DesignDynamicColumns columns = group.DynamicColumns;
                        c.AddPropertyChangeSource(columns, "IsSubtotalVisible");

                        columns.IsSubtotalVisible = !columns.IsSubtotalVisible;
                    }
                }
            }
        }

        /// <summary>
        /// Flips the table's rearrange flag directly, with no change record and no change to the
        /// selection; other parameter types are ignored.
        /// </summary>
        private void ToggleTableRearrangeMode(object parameter)
        {
            DesignTable table = parameter as DesignTable;
            if (table != null)
                table.InRearrangeMode = !table.InRearrangeMode;
        }

        /// <summary>
        /// Clears the selection first, then selects the duplicate, so if Duplicate returns null the
        /// selection stays empty. The delete-column command is refreshed because the table now has
        /// one more column.
        /// </summary>
        public void DuplicateTableColumn(object parameter)
        {
            DesignTableColumn column = parameter as DesignTableColumn;
            DesignTable table;
            if (column != null && column.TryFindAncestor(out table))
            {
                using (IDocumentChangeContext c = RecordChanges("UndoRedo_DuplicateTableColumn"))
                {
                    c.AddChangeSource(table);

                    SelectionManager selectionManager = DesignerMainViewModel.SelectionManager;
                    selectionManager.ClearSelection();

                    DesignTableColumn duplicate = column.Duplicate();
                    if (duplicate != null)
                    {
                        selectionManager.AddToSelection(duplicate);
                        RequestInvalidateRequery("DeleteTableColumn");
                    }
                }
            }
        }

        /// <summary>
        /// True only when the column is found in its table at index 1 or later. The first column
        /// (index 0) and a column missing from the list (-1) give false.
        /// </summary>
        public bool CanMoveTableColumnLeft(object parameter)
        {
            DesignTableColumn column = parameter as DesignTableColumn;
            DesignTable table;
            return (column != null && column.TryFindAncestor(out table) && table.Columns.IndexOf(column) > 0);
        }

        /// <summary>
        /// The position is not checked again here; CanMoveTableColumnLeft gates the command. The
        /// same column is selected again after the move, so the selection follows it.
        /// </summary>
        public void MoveTableColumnLeft(object parameter)
        {
            DesignTableColumn column = parameter as DesignTableColumn;
            DesignTable table;
            if (column != null && column.TryFindAncestor(out table))
            {
                using (IDocumentChangeContext c = RecordChanges("UndoRedo_MoveTableColumnLeft"))
                {
                    c.AddChangeSource(table);

                    SelectionManager selectionManager = DesignerMainViewModel.SelectionManager;
                    selectionManager.ClearSelection();

                    column.MoveColumnLeft();
                    selectionManager.AddToSelection(column);
                }
            }
        }

        /// <summary>
        /// Allows the move only for 0 &lt;= index &lt; Count - 1, so with three columns, index 1
        /// may move and index 2, the last, may not.
        /// </summary>
        public bool CanMoveTableColumnRight(object parameter)
        {
            DesignTableColumn column = parameter as DesignTableColumn;
            DesignTable table;
            if (column != null && column.TryFindAncestor(out table))
            {
                int index = table.Columns.IndexOf(column);
                return (0 <= index && index < (table.Columns.Count - 1));
            }

            return false;
        }

        public void MoveTableColumnRight(object parameter)
        {
            DesignTableColumn column = parameter as DesignTableColumn;
            DesignTable table;
            if (column != null && column.TryFindAncestor(out table))
            {
                using (IDocumentChangeContext c = RecordChanges("UndoRedo_MoveTableColumnRight"))
                {
                    c.AddChangeSource(table);

                    SelectionManager selectionManager = DesignerMainViewModel.SelectionManager;
                    selectionManager.ClearSelection();

                    column.MoveColumnRight();
                    selectionManager.AddToSelection(column);
                }
            }
        }

        /// <summary>
        /// Follows the same sequence as DuplicateTableColumn, but for rows, and refreshes the
        /// delete-row command afterwards.
        /// </summary>
        public void DuplicateTableRow(object parameter)
        {
            DesignTableRow row = parameter as DesignTableRow;
            DesignTable table;
            if (row != null && row.TryFindAncestor(out table))
            {
                using (IDocumentChangeContext c = RecordChanges("UndoRedo_DuplicateTableRow"))
                {
                    c.AddChangeSource(table);

                    SelectionManager selectionManager = DesignerMainViewModel.SelectionManager;
                    selectionManager.ClearSelection();

                    DesignTableRow duplicate = row.Duplicate();
                    if (duplicate != null)
                    {
                        selectionManager.AddToSelection(duplicate);
                        RequestInvalidateRequery("DeleteTableRow");
                    }
                }
            }
        }

        /// <summary>
        /// Measures the position inside the row's DesignTablePart, not the whole table, so the
        /// first row of any part cannot move up even when another part lies above it.
        /// </summary>
        public bool CanMoveTableRowUp(object parameter)
        {
            DesignTableRow row = parameter as DesignTableRow;
            DesignTablePart tablePart;
            return (row != null && row.TryFindAncestor(out tablePart) && tablePart.TableRows.IndexOf(row) > 0);
        }

        /// <summary>
        /// The change source is the whole DesignTable, while CanMoveTableRowUp checks the row's
        /// position inside its part.
        /// </summary>
        public void MoveTableRowUp(object parameter)
        {
            DesignTableRow row = parameter as DesignTableRow;
            DesignTable table;
            if (row != null && row.TryFindAncestor(out table))
            {
                using (IDocumentChangeContext c = RecordChanges("UndoRedo_MoveTableRowUp"))
                {
                    c.AddChangeSource(table);

                    SelectionManager selectionManager = DesignerMainViewModel.SelectionManager;
                    selectionManager.ClearSelection();

                    row.MoveRowUp();
                    selectionManager.AddToSelection(row);
                }
            }
        }

        /// <summary>
        /// Uses the part's rows, so with two rows in a part, index 0 may move down and index 1 may
        /// not.
        /// </summary>
        public bool CanMoveTableRowDown(object parameter)
        {
            DesignTableRow row = parameter as DesignTableRow;
            DesignTablePart tablePart;
            if (row != null && row.TryFindAncestor(out tablePart))
            {
                int index = tablePart.TableRows.IndexOf(row);
                return (0 <= index && index < (tablePart.TableRows.Count - 1));
            }

            return false;
        }

        /// <summary>
        /// Mirrors MoveTableRowUp using MoveRowDown, with CanMoveTableRowDown gating it.
        /// </summary>
        public void MoveTableRowDown(object parameter)
        {
            DesignTableRow row = parameter as DesignTableRow;
            DesignTable table;
            if (row != null && row.TryFindAncestor(out table))
            {
                using (IDocumentChangeContext c = RecordChanges("UndoRedo_MoveTableRowDown"))
                {
                    c.AddChangeSource(table);

                    SelectionManager selectionManager = DesignerMainViewModel.SelectionManager;
                    selectionManager.ClearSelection();

                    row.MoveRowDown();
                    selectionManager.AddToSelection(row);
                }
            }
        }

        #endregion

        #region VisualEditorCommand class

        /// <summary>
        /// Base class for the lazily created commands. Each subclass passes its undo description
        /// key to the constructor, and RecordChanges opens a change record under that key.
        /// UpdateCanExecute raises CanExecuteChanged so bound controls query again. Subclasses that
        /// do not override CanExecute keep the BaseCommand result.
        /// </summary>
        private abstract class VisualEditorCommand : BaseCommand<LayoutDesignControlViewModel>
        {
            private string _descriptionKey;

            public VisualEditorCommand(LayoutDesignControlViewModel viewModel, string descriptionKey)
                : base(viewModel)
            {
                _descriptionKey = descriptionKey;
            }

            public void UpdateCanExecute()
            {
                OnCanExecuteChanged(new EventArgs());
            }

            /// <summary>
            /// Reads the outer view model's private field, which a nested class is allowed to do;
            /// the field has to be set before any command runs.
            /// </summary>
            protected internal IDocumentChangeContext RecordChanges()
            {
                DesignReport report = ViewModel._designerMainViewModel.DesignReport;
                IUiState uiState = DesignerUiState.Create(ViewModel._designerMainViewModel);
                return report.UndoRedo.RecordChangeResource(_descriptionKey, uiState, false);
            }
        }

        #endregion

        #region DeleteTableColumnCmd class

        /// <summary>
        /// Keeps at least one column in a table: CanExecute refuses when the column's parent table
        /// has only one.
        /// </summary>
        private class DeleteTableColumnCmd : VisualEditorCommand
        {
            public DeleteTableColumnCmd(LayoutDesignControlViewModel viewModel)
                : base(viewModel, "UndoRedo_DeleteTableColumn")
            {
            }

            public override bool CanExecute(object parameter)
            {
                bool result = base.CanExecute(parameter);

                DesignTableColumn column = parameter as DesignTableColumn;
                if (column == null)
                    result = false;
                else
                {
                    // The column's DesignParent is cast to DesignTable, and its column count
                    // decides the result; two or more columns enable the command.
                    DesignTable table = (column.DesignParent as DesignTable);
                    result = (table.Columns.Count > 1);
                }

                return result;
            }

            /// <summary>
            /// Picks the item to select before deleting: the next column if the first one goes,
            /// otherwise the previous one, and the table itself when it has a single column. With
            /// columns [C0, C1, C2], deleting C0 selects C1 and deleting C2 also selects C1.
            /// </summary>
            public override void Execute(object parameter)
            {
                DesignTableColumn column = parameter as DesignTableColumn;
                if (column != null)
                {
                    VisualDesignItem newItem = null;

                    DesignTable table = (column.DesignParent as DesignTable);
                    if (table != null)
                    {
                        newItem = table;

                        // Select adjacent column if any
                        if (table.Columns.Count > 1)
                        {
                            int index = table.Columns.IndexOf(column);
                            if (index == 0)
                                newItem = table.Columns[1];
                            else if (index > 0)
                                newItem = table.Columns[index - 1];
                        }
                    }

                    // The selection moves off the column before the change context opens and
                    // before Delete runs, so the removed column is not selected when it goes.
                    SelectionManager selectionManager = ViewModel.DesignerMainViewModel.SelectionManager;
                    if (newItem == null)
                        selectionManager.ClearSelection();
                    else
                        selectionManager.SelectItem(newItem);

                    // Only the deletion itself is recorded under this command's undo key.
                    using (IDocumentChangeContext c = RecordChanges())
                    {
                        c.AddChangeSource(table);

                        column.Delete();
                    }
                    
                    // Refreshes this command after the count drops, so once the table is down to
                    // one column the command is disabled.
                    UpdateCanExecute();
                }
            }
        }

        #endregion

        #region InsertTableColumnBeforeCmd class

        /// <summary>
        /// Inserts a column in front of the target and selects it. The Before and After classes
        /// share one undo description key.
        /// </summary>
        private class InsertTableColumnBeforeCmd : VisualEditorCommand
        {
            public InsertTableColumnBeforeCmd(LayoutDesignControlViewModel viewModel)
                : base(viewModel, "UndoRedo_InsertTableColumn")
            {
            }

            public override void Execute(object parameter)
            {
                DesignTableColumn column = parameter as DesignTableColumn;
                DesignTable table;
                if (column != null && column.TryFindAncestor(out table))
                {
                    using (IDocumentChangeContext c = RecordChanges())
                    {
                        c.AddChangeSource(table);

                        SelectionManager selectionManager = ViewModel.DesignerMainViewModel.SelectionManager;
                        selectionManager.ClearSelection();

                        // The selection is cleared before the insert so that only the new column
                        // ends up selected; if no column is returned, the selection stays empty.
                        DesignTableColumn newColumn = column.InsertColumnBefore();
                        if (newColumn != null)
                        {
                            selectionManager.AddToSelection(newColumn);
                            // Going from one column to two makes deletion possible, so the
                            // delete-column command is told to query again.
                            ViewModel.RequestInvalidateRequery("DeleteTableColumn");
                        }
                    }
                }
            }
        }
        #endregion

        #region InsertTableColumnAfterCmd class

        /// <summary>
        /// Same as InsertTableColumnBeforeCmd, but calls InsertColumnAfter.
        /// </summary>
        private class InsertTableColumnAfterCmd : VisualEditorCommand
        {
            public InsertTableColumnAfterCmd(LayoutDesignControlViewModel viewModel)
                : base(viewModel, "UndoRedo_InsertTableColumn")
            {
            }

            public override void Execute(object parameter)
            {
                DesignTableColumn column = parameter as DesignTableColumn;
                DesignTable table;
                if (column != null && column.TryFindAncestor(out table))
                {
                    using (IDocumentChangeContext c = RecordChanges())
                    {
                        c.AddChangeSource(table);

                        SelectionManager selectionManager = ViewModel.DesignerMainViewModel.SelectionManager;
                        selectionManager.ClearSelection();

                        DesignTableColumn newColumn = column.InsertColumnAfter();
                        if (newColumn != null)
                        {
                            selectionManager.AddToSelection(newColumn);
                            ViewModel.RequestInvalidateRequery("DeleteTableColumn");
                        }
                    }
                }
            }
        }
        #endregion

        #region InsertTableRowAboveCmd class

        /// <summary>
        /// Inserts a row above the target row, selects it, and lets the delete-row command query
        /// again. Both row-insert classes and AddTableRowCmd share one undo key.
        /// </summary>
        private class InsertTableRowAboveCmd : VisualEditorCommand
        {
            public InsertTableRowAboveCmd(LayoutDesignControlViewModel viewModel)
                : base(viewModel, "UndoRedo_InsertTableRow")
            {
            }

            public override void Execute(object parameter)
            {
                DesignTableRow row = parameter as DesignTableRow;
                DesignTable table;
                if (row != null && row.TryFindAncestor(out table))
                {
                    using (IDocumentChangeContext c = RecordChanges())
                    {
                        c.AddChangeSource(table);

                        SelectionManager selectionManager = ViewModel.DesignerMainViewModel.SelectionManager;
                        selectionManager.ClearSelection();

                        DesignTableRow newRow = row.InsertRowAbove();
                        if (newRow != null)
                        {
                            selectionManager.AddToSelection(newRow);
                            ViewModel.RequestInvalidateRequery("DeleteTableRow");
                        }
                    }
                }
            }
        }
        #endregion

        #region InsertTableRowBelowCmd class

        /// <summary>
        /// Same as InsertTableRowAboveCmd, but calls InsertRowBelow.
        /// </summary>
        private class InsertTableRowBelowCmd : VisualEditorCommand
        {
            public InsertTableRowBelowCmd(LayoutDesignControlViewModel viewModel)
                : base(viewModel, "UndoRedo_InsertTableRow")
            {
            }

            public override void Execute(object parameter)
            {
                DesignTableRow row = parameter as DesignTableRow;
                DesignTable table;
                if (row != null && row.TryFindAncestor(out table))
                {
                    using (IDocumentChangeContext c = RecordChanges())
                    {
                        c.AddChangeSource(table);

                        SelectionManager selectionManager = ViewModel.DesignerMainViewModel.SelectionManager;
                        selectionManager.ClearSelection();

                        DesignTableRow newRow = row.InsertRowBelow();
                        if (newRow != null)
                        {
                            selectionManager.AddToSelection(newRow);
                            ViewModel.RequestInvalidateRequery("DeleteTableRow");
                        }
                    }
                }
            }
        }
        #endregion

        #region AddTableRowCmd class

        /// <summary>
        /// Takes a table part rather than a row and inserts at index TableRows.Count, after the
        /// part's last row; an empty part gets its row at index 0. The new row is selected with
        /// SelectItem and no prior ClearSelection.
        /// </summary>
        private class AddTableRowCmd : VisualEditorCommand
        {
            public AddTableRowCmd(LayoutDesignControlViewModel viewModel)
                : base(viewModel, "UndoRedo_InsertTableRow")
            {
            }

            public override void Execute(object parameter)
            {
                DesignTablePart tablePart = parameter as DesignTablePart;
                DesignTable table;
                if (tablePart != null && tablePart.TryFindAncestor(out table))
                {
                    using (IDocumentChangeContext c = RecordChanges())
                    {
                        c.AddChangeSource(table);

                        DesignTableRow newRow = tablePart.InsertRow(tablePart.TableRows.Count);
                        if (newRow != null)
                        {
                            ViewModel.RequestInvalidateRequery("DeleteTableRow");
                            ViewModel.DesignerMainViewModel.SelectionManager.SelectItem(newRow);
                        }
                    }
                }
            }
        }
        #endregion

        #region DeleteTableRowCmd class

        /// <summary>
        /// Guards how many rows may be deleted. A row in a group header or footer can go only while
        /// header and footer together hold more than one row. A row in the table's Details part can
        /// go only while Details has two or more. Rows in the table's other parts keep the base
        /// result.
        /// </summary>
        private class DeleteTableRowCmd : VisualEditorCommand
        {
            public DeleteTableRowCmd(LayoutDesignControlViewModel viewModel)
                : base(viewModel, "UndoRedo_DeleteTableRow")
            {
            }

            public override bool CanExecute(object parameter)
            {
                bool result = base.CanExecute(parameter);

                DesignTableRow row = parameter as DesignTableRow;
                if (row == null)
                    result = false;
                else
                {
                    // The row's DesignParent is cast to DesignTablePart, and the part's own parent
                    // decides which rule applies.
                    DesignTablePart part = (row.DesignParent as DesignTablePart);
                    DesignTableGroup group = (part.DesignParent as DesignTableGroup);
                    // With a group header of one row and an empty footer, the sum is 1 and
                    // deletion is refused; with one row in each, it is 2 and deletion is allowed.
                    // A Details part with one row gives false.
                    if (group == null)
                    {
                        DesignTable table = (part.DesignParent as DesignTable);
                        if (ReferenceEquals(part, table.Details) && part.TableRows.Count < 2)
                            result = false;
                    }
                    else
                        result = (group.Header.TableRows.Count + group.Footer.TableRows.Count > 1);
                }

                return result;
            }

            /// <summary>
            /// Chooses what to select before deleting: the next row if the first row goes,
            /// otherwise the previous one, and the part's parent (a group or the table) when the
            /// part has a single row. Unlike column deletion, the selection change and the delete
            /// both happen inside the recorded change.
            /// </summary>
            public override void Execute(object parameter)
            {
                DesignTableRow row = parameter as DesignTableRow;
                DesignTable table;
                if (row != null && row.TryFindAncestor(out table))
                {
                    using (IDocumentChangeContext c = RecordChanges())
                    {
                        c.AddChangeSource(table);

                        VisualDesignItem newItem = null;

                        DesignTablePart part = (row.DesignParent as DesignTablePart);
                        if (part != null)
                        {
                            newItem = part.DesignParent as VisualDesignItem;

                            // Select adjcent row or part if any
                            if (part.TableRows.Count > 1)
                            {
                                int index = part.TableRows.IndexOf(row);
                                if (index == 0)
                                    newItem = part.TableRows[1];
                                else if (index > 0)
                                    newItem = part.TableRows[index - 1];
                            }
                        }
                        
                        SelectionManager selectionManager = ViewModel.DesignerMainViewModel.SelectionManager;
                        if (newItem == null)
                            selectionManager.ClearSelection();
                        else
                            selectionManager.SelectItem(newItem);

                        row.Delete();
                        
                        // Refreshes this command afterwards so the row limits in CanExecute are
                        // checked against the new counts.
                        UpdateCanExecute();
                    }
                }
            }
        }

        #endregion

        #region InsertTableGroupHeaderCmd class

        /// <summary>
        /// Adds a row at index 0, the top of the group's header, and selects it.
        /// </summary>
        private class InsertTableGroupHeaderCmd : VisualEditorCommand
        {
            public InsertTableGroupHeaderCmd(LayoutDesignControlViewModel viewModel)
                : base(viewModel, "UndoRedo_InsertTableGroupHeader")
            {
            }

            public override void Execute(object parameter)
            {
                DesignTableGroup group = parameter as DesignTableGroup;
                DesignTable table;
                if (group != null && group.TryFindAncestor(out table))
                {
                    using (IDocumentChangeContext c = RecordChanges())
                    {
                        c.AddChangeSource(table);

                        DesignTableRow row = group.Header.InsertRow(0);
                        if (row != null)
                            ViewModel.DesignerMainViewModel.SelectionManager.SelectItem(row);
                    }
                }
            }
        }
        #endregion

        #region InsertTableGroupFooterCmd class

        /// <summary>
        /// Adds a row at index Footer.TableRows.Count, the bottom of the group's footer, and
        /// selects it.
        /// </summary>
        private class InsertTableGroupFooterCmd : VisualEditorCommand
        {
            public InsertTableGroupFooterCmd(LayoutDesignControlViewModel viewModel)
                : base(viewModel, "UndoRedo_InsertTableGroupFooter")
            {
            }

            public override void Execute(object parameter)
            {
                DesignTableGroup group = parameter as DesignTableGroup;
                DesignTable table;
                if (group != null && group.TryFindAncestor(out table))
                {
                    using (IDocumentChangeContext c = RecordChanges())
                    {
                        c.AddChangeSource(table);

                        DesignTableRow row = group.Footer.InsertRow(group.Footer.TableRows.Count);
                        if (row != null)
                            ViewModel.DesignerMainViewModel.SelectionManager.SelectItem(row);
                    }
                }
            }
        }
        #endregion

        #region DeleteTableGroupCmd class

        /// <summary>
        /// Selects the next group if the first one goes, otherwise the previous one, and the table
        /// when it has a single group; then it deletes the group inside the recorded change. With
        /// groups [G0, G1], deleting G0 selects G1 and deleting G1 selects G0.
        /// </summary>
        private class DeleteTableGroupCmd : VisualEditorCommand
        {
            public DeleteTableGroupCmd(LayoutDesignControlViewModel viewModel)
                : base(viewModel, "UndoRedo_DeleteTableGroup")
            {
            }

            public override void Execute(object parameter)
            {
                DesignTableGroup group = parameter as DesignTableGroup;
                DesignTable table;
                if (group != null && group.TryFindAncestor(out table))
                {
                    using (IDocumentChangeContext c = RecordChanges())
                    {
                        c.AddChangeSource(table);

                        VisualDesignItem newItem = null;

                        newItem = table as VisualDesignItem;

                        // Select adjcent group or table if any
                        if (table.Groups.Count > 1)
                        {
                            int index = table.Groups.IndexOf(group);
                            if (index == 0)
                                newItem = table.Groups[1];
                            else if (index > 0)
                                newItem = table.Groups[index - 1];
                        }

                        SelectionManager selectionManager = ViewModel.DesignerMainViewModel.SelectionManager;
                        if (newItem == null)
                            selectionManager.ClearSelection();
                        else
                            selectionManager.SelectItem(newItem);

                        group.Delete();
                    }
                }
            }
        }
        #endregion

        #region CreateTableGroupCmd class

        /// <summary>
        /// Creates a group, shows the group editor modally while the change context is still open,
        /// and commits only when the dialog returns true.
        /// </summary>
        private class CreateTableGroupCmd : VisualEditorCommand
        {
            public CreateTableGroupCmd(LayoutDesignControlViewModel viewModel)
                : base(viewModel, "UndoRedo_AddTableGroup")
            {
            }

            public override void Execute(object parameter)
            {
                DesignTable table = parameter as DesignTable;
                if (table != null)
                {
                    using (IDocumentChangeContext c = RecordChanges())
                    {
                        c.AddChangeSource(table);

                        DesignTableGroup tableGroup = table.CreateTableGroup();
                        if (tableGroup != null)
                        {
                            EditDesignGroupViewModel viewModel = new EditDesignGroupViewModel(tableGroup.Grouping, true, true);
                            EditDesignGroupWindow window = new EditDesignGroupWindow();
                            window.DataContext = viewModel;
                            bool? dialogResult = window.ShowDialog();
                            if (dialogResult == true)
                            {
                                // On a true result, the expressions are applied, the group is
                                // added to the table's Groups, the table is told its layout
                                // changed, and the group is selected.
                                tableGroup.UpdateGroupExpressions(viewModel.Grouping);
                                table.Groups.Add(tableGroup);
                                table.OnLayoutChanged();
                                ViewModel.DesignerMainViewModel.SelectionManager.SelectItem(tableGroup);
                            }
                            else
                            {
                                // On cancel or close, the group is never added to the table, and
                                // its grouping name is removed from the report's
                                // DesignGroupingNames so the discarded group leaves no name
                                // behind. If the table has no report, nothing is removed.
                                DesignReport report = table.GetDesignReport();
                                if (report != null)
                                    report.DesignGroupingNames.Remove(tableGroup.Grouping.Name);
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region EditTableGroupCmd class

        /// <summary>
        /// Records the change against the group's Grouping rather than the table and shows the
        /// editor modally. On a true result it applies the expressions and refreshes the main view
        /// model's data models. On cancel the group stays as it was, though the change context is
        /// still opened and disposed.
        /// </summary>
        private class EditTableGroupCmd : VisualEditorCommand
        {
            public EditTableGroupCmd(LayoutDesignControlViewModel viewModel)
                : base(viewModel, "UndoRedo_EditTableGroup")
            {
            }

            public override void Execute(object parameter)
            {
                DesignTableGroup group = parameter as DesignTableGroup;
                if (group != null)
                {
                    using (IDocumentChangeContext c = RecordChanges())
                    {
                        c.AddChangeSource(group.Grouping);

                        EditDesignGroupViewModel viewModel = new EditDesignGroupViewModel(group.Grouping, true, false);
                        EditDesignGroupWindow window = new EditDesignGroupWindow();
                        window.DataContext = viewModel;
                        bool? dialogResult = window.ShowDialog();
                        if (dialogResult == true)
                        {
                            group.UpdateGroupExpressions(viewModel.Grouping);
                            ViewModel.DesignerMainViewModel.RefreshDataModels();
                        }
                    }
                }
            }
        }
        #endregion

        #region SelectLayoutItemCmd class

        /// <summary>
        /// Derives from BaseCommand directly, with no undo key and no change record, so selecting
        /// an item is not recorded. Parameters that are not LayoutDesignItem are ignored.
        /// </summary>
        private class SelectLayoutItemCmd : BaseCommand<LayoutDesignControlViewModel>
        {
            public SelectLayoutItemCmd(LayoutDesignControlViewModel viewModel)
                : base(viewModel)
            {
            }

            public override void Execute(object parameter)
            {
                LayoutDesignItem item = parameter as LayoutDesignItem;
                if (item != null)
                    ViewModel.DesignerMainViewModel.SelectionManager.SelectItem(item);
            }
        }

        #endregion
    }
}
