/*
 * Dialog window for editing a list of values in a data grid, keeping keyboard focus on the input
 * in the first cell of the current or newly selected row. The constructor defers the first focus
 * move to the dispatcher, and selection changes call the same MoveFocusToCellInput. That method
 * realizes the row and its first cell by scrolling and applying the template when they are not yet
 * generated, then focuses the element from GetNextFocusable. A colour popup gets focus once it has
 * opened, and the help context chosen at construction is exposed read-only.
 */
using System;
using System.Windows;
using ActiproSoftware.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Media;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using LormeNix.Reporting.View.Designer;
using System.Windows.Threading;

namespace LormeNix.Reporting.View
{
    /// <summary>
    /// Interaction logic for EditMultiValueListExWindow.xaml
    /// </summary>
    public partial class EditMultiValueListExWindow : BaseWindow
    {
        /// <summary>
        /// Set once in the constructor; the parameterless constructor uses EditMultipleValues.
        /// </summary>
        private readonly HelpContextKey _helpContext;
        private void OnColourSettingPopupOpened(object sender, RoutedEventArgs e)
        {
            if (e.Source is PopupEditBox popupEdit)
            {
                if (popupEdit.PopupContent is PopupColoursUC popupItem)
                {
                    // Deferred to ContextIdle, so the popup content takes focus only after pending
                    // layout and rendering work for the opened popup has run; Func<bool> matches
                    // the bool return of Focus.
                    this.Dispatcher.BeginInvoke(new Func<bool>(popupItem.Focus), DispatcherPriority.ContextIdle);
                }
            }
        }

        #region Constructor

        public EditMultiValueListExWindow() : 
            this(HelpContextKey.EditMultipleValues)
        {
        }

        public EditMultiValueListExWindow(HelpContextKey helpContext)
        {
            _helpContext = helpContext;

            this.InitializeComponent();
            WindowHelper.MakeDialogWindow(this);
            // Queued at Input priority, so the focus move runs on the dispatcher after
            // construction finishes rather than inside the constructor.
            this.Dispatcher.BeginInvoke((Action) (SelectInitialCellInput), DispatcherPriority.Input);
        }
        #endregion

        #region Properties

        public HelpContextKey HelpContext
        {
            get { return _helpContext; }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Moves the focus to the input of the current item.
        /// </summary>
        private void SelectInitialCellInput()
        {
            if (this._valuesDataGrid.CurrentItem != null)
            {
                MoveFocusToCellInput(this._valuesDataGrid, this._valuesDataGrid.CurrentItem);
            }
        }

        /// <summary>
        /// Called when the selection is changed.
        /// </summary>
        private void DataGridSelectedCellsChanged(object sender, System.Windows.Controls.SelectedCellsChangedEventArgs e)
        {
            System.Windows.Controls.DataGrid dataGrid = sender as System.Windows.Controls.DataGrid;
            // Only the first added cell is used. A change that only removes cells has no added
            // cells and moves no focus.
            if ((dataGrid != null) && (e.AddedCells.Count > 0))
            {
                DataGridCellInfo newSelection = e.AddedCells[0];
                if (newSelection.Item != null)
                {
                    MoveFocusToCellInput(dataGrid, newSelection.Item);
                }
            }
        }

        /// <summary>
        /// Moves the focus to the input within the first cell of the row of the given item.
        /// </summary>
        private static void MoveFocusToCellInput(System.Windows.Controls.DataGrid dataGrid, object item)
        {
            // A row that has not been generated yet, for example because it is scrolled out of
            // view, has no container, so the item is scrolled into view and the lookup is tried
            // once more.
            DataGridRow row = dataGrid.ItemContainerGenerator.ContainerFromItem(item) as DataGridRow;
            if (row == null)
            {
                dataGrid.ScrollIntoView(item);
                row = dataGrid.ItemContainerGenerator.ContainerFromItem(item) as DataGridRow;
            }
            if (row != null)
            {
                DataGridCellsPresenter cellsPresenter = VisualTreeHelperExtended.GetDescendant<DataGridCellsPresenter>(row, 0);
                if (cellsPresenter == null)
                {
                    // The CellsPresenter is not present until the row template has been applied
                    row.ApplyTemplate();
                    cellsPresenter = VisualTreeHelperExtended.GetDescendant<DataGridCellsPresenter>(row, 0);
                }
                DataGridCell cell = null;
                if (cellsPresenter != null)
                {
                    // Index 0 is the first column's cell. If it is not generated, the grid scrolls
                    // to that item and first column and looks again, which needs the grid to have
                    // at least one column.
                    cell = cellsPresenter.ItemContainerGenerator.ContainerFromIndex(0) as DataGridCell;
                    if (cell == null)
                    {
                        dataGrid.ScrollIntoView(item, dataGrid.Columns[0]);
                        cell = cellsPresenter.ItemContainerGenerator.ContainerFromIndex(0) as DataGridCell;
                    }
                }
                if (cell != null)
                {
                    UIElement nextFocusable = VisualTreeHelperExtended.GetNextFocusable(cell, dataGrid);
                    // The element is focused later at Input priority instead of immediately.
                    dataGrid.Dispatcher.BeginInvoke(new Action(delegate
                    {
                        nextFocusable.Focus();
                    }), System.Windows.Threading.DispatcherPriority.Input);
                }
            }
        }

        #endregion

        #region Public enums

        /// <summary>
        /// Chosen through the constructor and read back through HelpContext.
        /// </summary>
        public enum HelpContextKey
        {
            EditMultipleValues,
            EditAllowedColumnTypes,
        }
        #endregion
    }
}
