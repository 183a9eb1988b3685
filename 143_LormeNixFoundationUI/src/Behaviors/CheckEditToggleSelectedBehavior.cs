using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;

namespace LormeNix.Foundation.UI.Behaviors
{
   /// <summary>
   /// Gives every row that was selected when a grid cell's check box was pressed the check box's
   /// new state.
   /// </summary>
   public class CheckEditToggleSelectedBehavior : BaseUpdateSelectedRowsBehavior<CheckEdit>
   {
      protected override void OnAttached()
      {
         _cellData = AssociatedObject.DataContext as EditGridCellData;
         if (_cellData != null)
         {
            _tableView = _cellData.View as TableView;
            if (_tableView != null)
            {
               AssociatedObject.PreviewMouseLeftButtonDown += AssociatedObject_PreviewMouseLeftButtonDown;
               AssociatedObject.EditValueChanged += AssociatedObject_EditValueChanged;
            }
         }
      }

      protected override void OnDetaching()
      {
         AssociatedObject.PreviewMouseLeftButtonDown -= AssociatedObject_PreviewMouseLeftButtonDown;
         AssociatedObject.EditValueChanged -= AssociatedObject_EditValueChanged;
      }

      private void AssociatedObject_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
      {
         _selectedRowHandles = _tableView.DataControl.GetSelectedRowHandles();
         IsBulkUpdating = _selectedRowHandles.Length > 1;
      }

      private void AssociatedObject_EditValueChanged(object sender, EditValueChangedEventArgs e)
      {
         if (CanEdit && _tableView.DataControl is GridControl gridControl)
         {
            BulkGridUpdateRowFilter filter = CreateFilter(gridControl);
            foreach (int rowHandle in _selectedRowHandles)
            {
               if (!filter.FilteredRowHandles.Contains(rowHandle))
               {
                  gridControl.SetCellValue(rowHandle, _cellData.Column, e.NewValue);
               }

               gridControl.SelectItem(rowHandle);
            }
         }

         IsBulkUpdating = false;
      }
   }
}
