/*
 * Lets a LookUpEdit used as a grid cell editor apply its chosen value to every selected row at
 * once. When the editor is about to receive keyboard focus, the grid's selected row handles are
 * saved and IsBulkUpdating is set. Pressing Enter or closing the popup then writes the editor's
 * value into the same column of each saved row that the inherited filter does not exclude. The
 * rows are then reselected and focus returns to the original row.
 */
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.LookUp;

namespace LormeNix.Foundation.UI.Behaviors
{
    public class LookUpEditUpdateSelectedBehavior : BaseUpdateSelectedRowsBehavior<LookUpEdit>
    {
        protected override void OnAttached()
        {
            // Handlers are attached only when the editor sits in an EditGridCellData whose view is
            // a TableView; otherwise the behavior stays inert.
            _cellData = AssociatedObject.DataContext as EditGridCellData;
            if (_cellData != null)
            {
                _tableView = _cellData.View as TableView;
                if (_tableView != null)
                {
                    AssociatedObject.PreviewGotKeyboardFocus += AssociatedObject_PreviewGotKeyboardFocus;
                    AssociatedObject.KeyUp += AssociatedObject_KeyUp;
                    AssociatedObject.PopupClosed += AssociatedObject_PopupClosed;
                }
            }
        }

        protected override void OnDetaching()
        {
            AssociatedObject.PreviewGotKeyboardFocus -= AssociatedObject_PreviewGotKeyboardFocus;
            AssociatedObject.KeyUp -= AssociatedObject_KeyUp;
            AssociatedObject.PopupClosed -= AssociatedObject_PopupClosed;
        }

        private void AssociatedObject_PreviewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var selectedRowHandles = _tableView.DataControl.GetSelectedRowHandles();
            _selectedRowHandles = selectedRowHandles;
            // Example: three selected rows give a length of 3 and set IsBulkUpdating, while a
            // single selected row leaves it false.
            IsBulkUpdating = selectedRowHandles.Length > 1;
        }

        private void AssociatedObject_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                ProcessNewSelection();
            }
        }

        private void AssociatedObject_PopupClosed(object sender, DevExpress.Xpf.Editors.ClosePopupEventArgs e)
        {
            ProcessNewSelection();
        }

        private void ProcessNewSelection()
        {
            if (CanEdit && _tableView.DataControl is GridControl)
            {
                var grid = _tableView.DataControl as GridControl;
                var currentRow = _tableView.FocusedRowHandle;
                var newValue = AssociatedObject.EditValue;
                BulkGridUpdateRowFilter rowFilter = CreateFilter(grid);
                // Each unfiltered row is focused, its editor opened, the cell set and the active
                // editor given the same value before it is closed. Rows listed in
                // FilteredRowHandles keep their value but are still reselected.
                foreach (var row in _selectedRowHandles)
                {
                    if (rowFilter.FilteredRowHandles.Contains(row) == false)
                    {
                        _tableView.FocusedRowHandle = row;
                        _tableView.ShowEditor();
                        grid.SetCellValue(row, (GridColumn)_cellData.Column, newValue);
                        if (_tableView.ActiveEditor != null)
                        {
                            _tableView.ActiveEditor.EditValue = newValue;
                        }
                        _tableView.CloseEditor();
                    }

                    // reselect
                    grid.SelectItem(row);
                }

                // Restores the row that had focus before the loop moved focus from row to row.
                _tableView.FocusedRowHandle = currentRow;
            }

            // Reset on every path, including when CanEdit is false and nothing was written.
            IsBulkUpdating = false;
        }
    }
}
