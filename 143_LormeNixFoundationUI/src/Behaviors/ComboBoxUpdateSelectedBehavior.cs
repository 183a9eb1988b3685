/*
 * Copies the value chosen in a ComboBoxEdit grid cell into the same column of every selected row
 * of a DevExpress grid. When the editor gains keyboard focus, it snapshots the selected row
 * handles and marks a bulk update if there is more than one. An Enter or Return key-up, or the
 * popup closing, then runs ProcessNewSelection, which writes the editor's value to each row in the
 * snapshot that the filter does not exclude.
 */
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;

namespace LormeNix.Foundation.UI.Behaviors
{
   public class ComboBoxUpdateSelectedBehavior : BaseUpdateSelectedRowsBehavior<ComboBoxEdit>
   {
      /// <summary>
      /// Handlers are attached only when the DataContext is an EditGridCellData whose View is a
      /// TableView; otherwise the behavior does nothing.
      /// </summary>
      protected override void OnAttached()
      {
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
         // The snapshot taken here is what ProcessNewSelection later loops over. For example,
         // three selected rows give a length of 3 and IsBulkUpdating becomes true, while one row
         // leaves it false.
         int[] selectedRowHandles = _tableView.DataControl.GetSelectedRowHandles();
         _selectedRowHandles = selectedRowHandles;

         IsBulkUpdating = selectedRowHandles.Length > 1;
      }

      private void AssociatedObject_KeyUp(object sender, KeyEventArgs e)
      {
         if (e.Key == Key.Enter || e.Key == Key.Return)
         {
            ProcessNewSelection();
         }
      }

      private void AssociatedObject_PopupClosed(object sender, ClosePopupEventArgs e)
      {
         ProcessNewSelection();
      }

      private void ProcessNewSelection()
      {
         if (CanEdit)
         {
            if (_tableView.DataControl is GridControl gridControl)
            {
               // The loop moves focus to each target row, so the original focused row is saved and
               // restored afterwards.
               int originalFocusedRowHandle = _tableView.FocusedRowHandle;

               object selectedValue = AssociatedObject.EditValue;

               BulkGridUpdateRowFilter bulkUpdateRowFiltering = CreateFilter(gridControl);

               foreach (int rowHandle in _selectedRowHandles)
               {
                  // Each row not excluded is focused and its editor opened, and the value is
                  // written both through SetCellValue and into the active editor before the editor
                  // is closed, so the editor commits the same value.
                  if (!bulkUpdateRowFiltering.FilteredRowHandles.Contains(rowHandle))
                  {
                     _tableView.FocusedRowHandle = rowHandle;
                     _tableView.ShowEditor();
                     gridControl.SetCellValue(rowHandle, _cellData.Column, selectedValue);
                     if (_tableView.ActiveEditor != null)
                     {
                        _tableView.ActiveEditor.EditValue = selectedValue;
                     }
                     _tableView.CloseEditor();
                  }
                  // Every row in the snapshot is selected again, filtered or not, so the selection
                  // survives the focus changes.
                  gridControl.SelectItem(rowHandle);
               }
               _tableView.FocusedRowHandle = originalFocusedRowHandle;
            }
         }
         // The bulk flag is cleared even when CanEdit is false or the grid is not a GridControl.
         IsBulkUpdating = false;
      }
   }
}
