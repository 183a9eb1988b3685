/*
 * Attaches a left-button preview handler to a data grid cell so that a single press on a writable
 * cell that is not being edited focuses it and selects the cell or its row before the grid handles
 * the click. Setting the attached flag to true subscribes the handler, and setting it to false
 * removes it. The handler walks the visual tree to find the owning grid and row, and in full-row
 * mode leaves selection alone when Ctrl is held.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;

namespace LormeNix.Foundation.UI.Behaviors
{
   /// <summary>
   /// Makes the WpfDataGrid single-click editable
   /// </summary>
   public static class WpfDataGridSingleClickBehavior
   {
      #region Public Stuff
      /// <summary>
      /// IsWpfDataGridSingleClickBehaviorActive Attached Dependency Property
      /// </summary>
      public static readonly DependencyProperty IsWpfDataGridSingleClickBehaviorActiveProperty =
          DependencyProperty.RegisterAttached("IsWpfDataGridSingleClickBehaviorActive",
              typeof(bool),
              typeof(WpfDataGridSingleClickBehavior),
              new UIPropertyMetadata(false, OnIsWpfDataGridSingleClickBehaviorActiveChanged));

      /// <summary>
      /// Gets the IsWpfDataGridSingleClickBehaviorActive property.
      /// </summary>
      public static bool GetIsWpfDataGridSingleClickBehaviorActive(DataGridCell dataGridCell)
      {
         return (bool)dataGridCell.GetValue(IsWpfDataGridSingleClickBehaviorActiveProperty);
      }

      /// <summary>
      /// Sets the IsWpfDataGridSingleClickBehaviorActive property in a ViewModel friendly way
      /// </summary>
      public static void SetIsWpfDataGridSingleClickBehaviorActive(DataGridCell dataGridCell, bool value)
      {
         dataGridCell.SetValue(IsWpfDataGridSingleClickBehaviorActiveProperty, value);
      }
      #endregion

      #region Private Stuff
      /// <summary>
      /// Handles changes to the OnIsWpfDataGridSingleClickBehaviorActive property.
      /// </summary>
      private static void OnIsWpfDataGridSingleClickBehaviorActiveChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
      {
         // Only Control targets are wired, so any other element that sets the flag is ignored; the
         // handler itself acts only when the sender is a DataGridCell.
         UIElement control = target as UIElement;
         if(control != null && control is Control)
         {
            ControlHandler(control as Control, e);
         }
      }

      private static void ControlHandler(Control control, DependencyPropertyChangedEventArgs e)
      {
         // The change callback runs only when the value actually changes, so setting true
         // repeatedly does not subscribe the handler twice.
         if((bool)e.NewValue)
         {
            control.PreviewMouseLeftButtonDown += control_PreviewMouseLeftButtonDown;
         }
         else
         {
            control.PreviewMouseLeftButtonDown -= control_PreviewMouseLeftButtonDown;
         }
      }

      /// <summary>
      /// Checks the element itself first, then each visual parent; returns null when nothing
      /// matches or when a parent is not a UIElement.
      /// </summary>
      private static T FindVisualParent<T>(UIElement element) where T : UIElement
      {
         UIElement parent = element;
         while(parent != null)
         {
            if(parent is T correctlyTyped)
            {
               return correctlyTyped;
            }

            parent = VisualTreeHelper.GetParent(parent) as UIElement;
         }
         return null;
      }

      private static void control_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
      {
         if(sender is DataGridCell cell && !cell.IsEditing && !cell.IsReadOnly)
         {
            if(!cell.IsFocused && (Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.Control)
            {
               cell.Focus();
            }

            DataGrid dataGrid = FindVisualParent<DataGrid>(cell);
            if(dataGrid != null)
            {
               // Any selection unit other than FullRow selects just the clicked cell; FullRow
               // selects the cell's row instead.
               if(dataGrid.SelectionUnit != DataGridSelectionUnit.FullRow)
               {
                  if(!cell.IsSelected)
                  {
                     cell.IsSelected = true;
                  }
               }
               else
               {
                  DataGridRow row = FindVisualParent<DataGridRow>(cell);
                  if(row != null && !row.IsSelected)
                  {
                     // With Ctrl held, a row that is not yet selected is left unselected here;
                     // without Ctrl, Extended mode first clears the selection so the clicked row
                     // ends up as the only selected one.
                     if((Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.Control)
                     {
                        if(dataGrid.SelectionMode == DataGridSelectionMode.Extended)
                        {
                           dataGrid.SelectedItems.Clear();
                        }
                        row.IsSelected = true;
                     }
                  }
               }
            }
         }
      }
      #endregion
   }
}
