/*
 * Drives a tree that shows where the current live preview selection sits inside the report layout.
 * Each time the selection manager reports a LivePreviewSelection change while live preview is on,
 * the tree is rebuilt upward from the first selected item, and RootItems is refilled with that
 * single top entry. The new selection entry is published through SelectedItems only after the
 * dispatcher reaches context-idle priority. Going the other way, picking a node runs
 * SelectedItemChangedCommand, which marks the node selected and passes its hosted item back to the
 * selection manager.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;

using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Layout;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// The View Model for the <see cref="LivePreviewSummaryUC"/> 
    /// </summary>
    public class LivePreviewSummaryUCViewModel : BaseViewModel
    {
        #region Constructors / Destructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="designerMainViewModel"></param>
        public LivePreviewSummaryUCViewModel(DesignerMainViewModel designerMainViewModel)
        {
            // Created once and afterwards only cleared or refilled, so views bound to RootItems
            // keep the same collection instance.
            _rootItems = new ObservableCollection<LivePreviewSummaryItem>();

            _designerMainViewModel = designerMainViewModel;

            SelectedItemChangedCommand = new DelegateCommand(SelectionChanged);

            // Every tree rebuild starts from this event.
            _designerMainViewModel.SelectionManager.LivePreviewSelectionChanged
                += OnLivePreviewItemChanged;

        }

        #endregion

        #region Public Properties

        public DesignerMainViewModel DesignerMainViewModel
        {
            get
            {
                return _designerMainViewModel;
            }
        }

        /// <summary>
        /// Gets the RootItems
        /// </summary>
        public ObservableCollection<LivePreviewSummaryItem> RootItems
        {
            get { return _rootItems; }
        }

        /// <summary>
        /// Gets or sets the SelectedItem.
        /// </summary>
        public LivePreviewSummaryItem SelectedItem
        {
            get
            {
                return _selectedItem;
            }

            set
            {
                this.UpdateNonEntityProperty<
                    LivePreviewSummaryItem>(
                        "SelectedItem", ref _selectedItem, value);
            }
        }

        /// <summary>
        /// Gets or sets the SelectedLivePreviewItem.
        /// </summary>
        public object SelectedLivePreviewItem
        {
            get
            {
                return _selectedLivePreviewItem;
            }

            set
            {
                this.UpdateNonEntityProperty("SelectedLivePreviewItem", ref _selectedLivePreviewItem, value);
            }
        }

        /// <summary>
        /// Gets or sets the SelectedItems.
        /// </summary>
        public IList<object> SelectedItems
        {
            get
            {
                return _selectedItems;
            }

            // Always turns insert mode off. The stored list is replaced only when the new value
            // holds exactly one non-null item, and it is copied, so later changes to the caller's
            // list do not reach it. Null, empty or multi-item values and a single null item leave
            // the previous list in place.
            set
            {
                // If the count is zero, there was no software initiated selection change,
                // so we can simply set IsInInsertMode to false.  This prevents us from
                // consuming the mouse up event
                DesignerMainViewModel.SelectionManager.IsInInsertMode = false;

                // If the item was already selected, and the editing behavior is to
                // select only on click, the new selection count will be zero.
                // We don't want to trash the selection in that case.
                // However, we do want to re-enter single-select mode when the 
                // selection count is one.
                if (value != null)
                {
                    IList<object> selectedItems = value as IList<object>;
                    if (selectedItems.Count == 1)
                    {
                        if (selectedItems[0] == null)
                        {
                            // do nothing
                            return;
                        }
                        else
                        {
                            _selectedItems = new List<object>(selectedItems);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the SelectedItemChangedCommand
        /// </summary>
        public ICommand SelectedItemChangedCommand { get; private set; }

        #endregion

        #region Private Methods

        /// <summary>
        /// Selects the specified item in the UI.
        /// </summary>
        private void SelectionChanged(object parameter)
        {
            // Only LivePreviewSummaryItem parameters act. The previously selected node is unmarked
            // before the new one is marked, so this command leaves at most one node with
            // IsSelected set. The selection manager then selects the design item the node hosts.
            LivePreviewSummaryItem liveSummaryItem = parameter as LivePreviewSummaryItem;
            if (liveSummaryItem != null)
            {
                if (SelectedItem != null)
                {
                    SelectedItem.IsSelected = false;
                }
                liveSummaryItem.IsSelected = true;
                SelectedItem = liveSummaryItem;

                DesignerMainViewModel.SelectionManager.SelectItem(liveSummaryItem.HostedItem);
            }
        }

        private void OnLivePreviewItemChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property changes, and any change while live preview is off, leave the tree as
            // it is.
            if (DesignerMainViewModel.InLivePreviewMode && e.PropertyName == "LivePreviewSelection")
            {
                RefreshItemTree();
            }
        }


        private void RefreshItemTree()
        {
            LivePreviewSummaryItem treeItem;

            // A fresh empty list replaces the stored selection at once, so SelectedItems reads
            // empty until the deferred callback below adds the new entry.
            List<object> refreshSelection = new List<object>();
            _selectedItems = refreshSelection;
            // Only the first current selection is shown in the tree, even when several items are
            // selected.
            var selectedItems = _designerMainViewModel.SelectionManager.CurrentSelections;

            if (selectedItems != null && selectedItems.Count > 0)
            {
                treeItem = new LivePreviewSummaryItem(selectedItems[0]);

                BuildItemsHierarchy(treeItem);
                SelectedLivePreviewItem = treeItem;

                // The entry is added, and SelectedItems announced, at ContextIdle priority on this
                // thread's dispatcher, after queued work of higher priority such as layout and
                // rendering of the rebuilt tree. The callback adds to the list captured here, so
                // if another refresh has replaced the stored list in the meantime, the addition no
                // longer shows through SelectedItems.
                Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
                {
                    refreshSelection.Add(treeItem);

                    OnPropertyChanged("SelectedItems");
                }), DispatcherPriority.ContextIdle);
            }
            else
            {
                // With no selection the tree is emptied and listeners see the empty list at once.
                ClearItemsHierarchy();

                OnPropertyChanged("SelectedItems");
            }
        }

        private void ClearItemsHierarchy()
        {
            _rootItems.Clear();
        }
        /// <summary>
        /// Builds the tree bottom-up by climbing VisualParent links from the selected item's hosted
        /// design item. Each step wraps the current visual parent in a new entry through AddParent,
        /// so treeItem always ends as the highest entry. The climb stops before a DesignReport
        /// parent, which never appears in the tree, or at an item with no parent. If the hosted
        /// item has no parent at all, the selected item itself becomes the root.
        /// </summary>
        private void BuildItemsHierarchy(LivePreviewSummaryItem selectedItem)
        {

            // Any earlier tree is discarded first, so RootItems holds exactly one root after each
            // build.
            _rootItems.Clear();

            // Kept across iterations: the cell that owns the item one step below a row, used to
            // find that row's column index.
            DesignTableCell tableCell = null;
            DesignMatrixCell matrixCell = null;

            // A matrix row or column found at a static level; it is inserted under the next parent
            // entry and then reset.
            VisualDesignItem attachVisual = null;

            LivePreviewSummaryItem treeItem = selectedItem;

            for (VisualDesignItem visualItem = selectedItem.HostedItem;
                 visualItem.VisualParent != null; visualItem = visualItem.VisualParent)
            {
                if (visualItem.VisualParent is DesignReport)
                    break;

                // Corner levels are skipped: the walk moves onto the corner, so the next entry
                // added is for the corner's own parent.
                if (visualItem.VisualParent is DesignCorner)
                {
                    visualItem = visualItem.VisualParent;
                }
                else if (visualItem.VisualParent is DesignStaticRow)
                {
                    // For an item in a static row, the row's position in its row grouping picks
                    // the matching matrix row; for example, the static row at index 1 attaches
                    // MatrixRows[1]. The static row level itself is then skipped, as with a
                    // corner.
                    DesignStaticRow staticRow = visualItem.VisualParent as DesignStaticRow;
                    DesignRowGrouping grouping = staticRow.DesignParent as DesignRowGrouping;

                    int staticRowIndex = grouping.StaticRows.IndexOf(staticRow);

                    if (staticRowIndex != -1 &&
                        grouping.TryFindAncestor<DesignMatrix>(out DesignMatrix matrix))
                    {
                        attachVisual = matrix.MatrixRows[staticRowIndex];
                    }

                    visualItem = visualItem.VisualParent;
                }
                else if (visualItem.VisualParent is DesignStaticColumn)
                {
                    // Static columns work the same way, picking MatrixColumns by the column's
                    // position in StaticColumns.
                    DesignStaticColumn staticColumn = visualItem.VisualParent as DesignStaticColumn;
                    DesignColumnGrouping grouping = staticColumn.DesignParent as DesignColumnGrouping;

                    int staticColumnIndex = grouping.StaticColumns.IndexOf(staticColumn);

                    if (staticColumnIndex != -1 &&
                        grouping.TryFindAncestor<DesignMatrix>(out DesignMatrix matrix))
                    {
                        attachVisual = matrix.MatrixColumns[staticColumnIndex];
                    }

                    visualItem = visualItem.VisualParent;
                }

                // Rows keep the cell recorded on the step below. Every other level overwrites both
                // cells, leaving each null unless its design parent is that kind of cell.
                if (!(visualItem is DesignTableRow ||
                      visualItem is DesignMatrixRow))
                {
                    tableCell = visualItem.DesignParent as DesignTableCell;
                    matrixCell = visualItem.DesignParent as DesignMatrixCell;
                }

                // The entry for this level's visual parent becomes the new current entry.
                treeItem = treeItem.AddParent(visualItem.VisualParent);

                if (attachVisual != null)
                {
                    // Reset after use, so the attached matrix row or column is inserted only once.
                    treeItem.InsertChild(attachVisual);
                    attachVisual = null;
                }

                // When the walk is on a table row and a cell was remembered, the cell's position
                // in the row names the table column to show. For example, a cell at index 2
                // inserts designTable.Columns[2] under the entry just added. A cell not found in
                // the row, or a row with no table ancestor, adds nothing.
                if (visualItem is DesignTableRow)
                {
                    if (tableCell != null)
                    {
                        DesignTableRow tableRow = visualItem as DesignTableRow;

                        // get column
                        int rowColumnIndex = tableRow.DesignTableCells.IndexOf(tableCell);

                        if (rowColumnIndex != -1 &&
                            tableRow.TryFindAncestor<DesignTable>(out DesignTable designTable))
                        {
                            treeItem.InsertChild(designTable.Columns[rowColumnIndex]);
                        }
                    }
                }
                else if (visualItem is DesignMatrixRow &&
                            matrixCell != null)
                {
                    // The matrix case works the same way, indexing MatrixColumns by the cell's
                    // position in MatrixCells.
                    DesignMatrixRow matrixRow = visualItem as DesignMatrixRow;

                    // get column
                    int rowColumnIndex = matrixRow.MatrixCells.IndexOf(matrixCell);

                    if (rowColumnIndex != -1 &&
                        matrixRow.TryFindAncestor<DesignMatrix>(out DesignMatrix designMatrix))
                    {
                        treeItem.InsertChild(designMatrix.MatrixColumns[rowColumnIndex]);
                    }
                }
            }
            // Only the top entry is added; the lower levels hang below it.
            _rootItems.Add(treeItem);
        }

        #endregion

        #region Fields

        // The DesignerMainViewModel
        private readonly DesignerMainViewModel _designerMainViewModel;

        // The collection of root items
        private readonly ObservableCollection<LivePreviewSummaryItem> _rootItems;

        // The selected item
        private LivePreviewSummaryItem _selectedItem;

        // The list of selected items
        private List<object> _selectedItems;

        // The selected live preview item
        private object _selectedLivePreviewItem;

        #endregion
    }
}
