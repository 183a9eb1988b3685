using System.Windows.Input;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;

namespace LormeNix.Foundation.UI.Behaviors
{
   /// <summary>
   /// Copies text typed in a grid cell to every row that was selected when the editor gained
   /// focus, once the edit is confirmed with Enter or focus leaves the editor.
   /// </summary>
   public class TextEditUpdateSelectedBehavior : BaseUpdateSelectedRowsBehavior<TextEdit>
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
               AssociatedObject.LostKeyboardFocus += AssociatedObject_LostKeyboardFocus;
            }
         }
      }

      protected override void OnDetaching()
      {
         AssociatedObject.PreviewGotKeyboardFocus -= AssociatedObject_PreviewGotKeyboardFocus;
         AssociatedObject.KeyUp -= AssociatedObject_KeyUp;
         AssociatedObject.LostKeyboardFocus -= AssociatedObject_LostKeyboardFocus;
      }

      private void AssociatedObject_PreviewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
      {
         _selectedRowHandles = _tableView.DataControl.GetSelectedRowHandles();
         IsBulkUpdating = _selectedRowHandles.Length > 1;
      }

      private void AssociatedObject_KeyUp(object sender, KeyEventArgs e)
      {
         if (e.Key == Key.Enter || e.Key == Key.Return)
         {
            ProcessNewTextValue();
         }
      }

      private void AssociatedObject_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
      {
         ProcessNewTextValue();
      }

      private void ProcessNewTextValue()
      {
         if (CanEdit && _tableView.DataControl is GridControl gridControl)
         {
            BulkGridUpdateRowFilter filter = CreateFilter(gridControl);
            foreach (int rowHandle in _selectedRowHandles)
            {
               if (!filter.FilteredRowHandles.Contains(rowHandle))
               {
                  gridControl.SetCellValue(rowHandle, _cellData.Column, AssociatedObject.EditValue);
               }

               gridControl.SelectItem(rowHandle);
            }
         }

         IsBulkUpdating = false;
      }
   }
}
