/*
 * Copies the date entered in a DateEdit grid cell into the same column of every selected row of a
 * DevExpress grid. Selected row handles are captured when the editor gains keyboard focus. An
 * Enter or Return key-up, or the popup closing, then writes the editor's value into each captured
 * row the filter does not exclude, calling SetCellValue directly without moving focus.
 */
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;

namespace LormeNix.Foundation.UI.Behaviors
{
   public class DateEditUpdateSelectedBehavior : BaseUpdateSelectedRowsBehavior<DateEdit>
   {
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
         int[] selectedRowHandles = _tableView.DataControl.GetSelectedRowHandles();
         _selectedRowHandles = selectedRowHandles;

         // Two or more selected rows mark a bulk update; a single row, or none, does not.
         IsBulkUpdating = selectedRowHandles.Length > 1;
      }

      private void AssociatedObject_KeyUp(object sender, KeyEventArgs e)
      {
         if (e.Key == Key.Enter || e.Key == Key.Return)
         {
            ProcessNewDateValue();
         }
      }

      private void AssociatedObject_PopupClosed(object sender, ClosePopupEventArgs e)
      {
         ProcessNewDateValue();
      }

      private void ProcessNewDateValue()
      {
         if (CanEdit)
         {
            if (_tableView.DataControl is GridControl gridControl)
            {
               BulkGridUpdateRowFilter bulkUpdateRowFiltering = CreateFilter(gridControl);

               foreach (int rowHandle in _selectedRowHandles)
               {
                  // only need to update the ones that are not being filtered out
                  if (!bulkUpdateRowFiltering.FilteredRowHandles.Contains(rowHandle))
                  {
                     // EditValue is read again on every iteration, so each row receives the
                     // editor's current value.
                     gridControl.SetCellValue(rowHandle, _cellData.Column, AssociatedObject.EditValue);
                  }
                  // Every captured row is selected again, including rows the filter excluded.
                  gridControl.SelectItem(rowHandle);
               }
            }
         }
         // The bulk flag is cleared on every call, whether or not any cells were written.
         IsBulkUpdating = false;
      }
   }
}
