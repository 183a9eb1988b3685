/*
 * Code-behind for a user control that hosts the grid of standard list items and exposes its
 * DataContext as the input view model. A PreviewKeyDown handler catches keys before the grid sees
 * them: Return reports the selection with focus moved on, Up/Down or Alt+P/Alt+S step the focused
 * row, and Alt+D requests adding all items.
 */
using DevExpress.Xpf.Grid;
using LormeNix.Admin.UI.Shared;
using LormeNix.Administration.BusinessEntities.StandardItemLists;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;

namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
    public partial class StandardItemListInputUC : UserControl
    {
        public StandardItemListInputUC()
        {
            InitializeComponent();
            this.PreviewKeyDown += StandardItemListUC_PreviewKeyDown;
        }
        public StandardItemListInputViewModel ViewModel
        {
            get { return (StandardItemListInputViewModel)DataContext; }
            set
            {
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }

        public void FocusStdListItemsUC(bool moveFocusToNextItem)
        {
            // Advances only if a visible row exists past the focused handle; with 3 visible rows,
            // handle 1 moves to 2, but handle 2 stays put.
            if (moveFocusToNextItem && _stdListItemsUC.ItemsGrid.VisibleRowCount > _stdListItemsUC.ItemsTableView.FocusedRowHandle + 1)
            {
                _stdListItemsUC.ItemsTableView.FocusedRowHandle += 1;
            }
            _stdListItemsUC.ItemsGrid.SelectItem(_stdListItemsUC.ItemsTableView.FocusedRowHandle);
            _stdListItemsUC.ItemsTableView.Focus();
            _stdListItemsUC.ItemsTableView.ShowEditor();
        }

        private void StandardItemListUC_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (ViewModel.StandardItemListUCViewModel.SelectedItem != null)
                {
                    // Passing true asks subscribers to move focus on; the view model publishes
                    // only when this item's index differs from its current cursor.
                    ViewModel.OnSelectedItemChanged(new List<FacilityItemListItem>() { ViewModel.StandardItemListUCViewModel.SelectedItem }, true);
                }
            }
            else if (e.Key == Key.Up || isAltKeyPressed(e) && e.KeyboardDevice.IsKeyDown(Key.P))
            {
                // The active editor is closed before moving, then selection is cleared and
                // reapplied so that only the newly focused row is selected.
                _stdListItemsUC.ItemsTableView.CloseEditor();
                _stdListItemsUC.ItemsTableView.MovePrevRow();
                _stdListItemsUC.ItemsGrid.UnselectAll();
                _stdListItemsUC.ItemsGrid.SelectItem(_stdListItemsUC.ItemsTableView.FocusedRowHandle);
            }
            else if (e.Key == Key.Down || isAltKeyPressed(e) && e.KeyboardDevice.IsKeyDown(Key.S))
            {
                _stdListItemsUC.ItemsTableView.CloseEditor();
                _stdListItemsUC.ItemsTableView.MoveNextRow();
                _stdListItemsUC.ItemsGrid.UnselectAll();
                _stdListItemsUC.ItemsGrid.SelectItem(_stdListItemsUC.ItemsTableView.FocusedRowHandle);
            }
            else if (isAltKeyPressed(e) && e.KeyboardDevice.IsKeyDown(Key.D))
            {
                ViewModel.AddAllItem();
            }
            else
            {
                // Other keys return here without setting Handled, so the grid still receives them.
                return;
            }
            e.Handled = true;
        }

        private bool isAltKeyPressed(KeyEventArgs e)
        {
            // Requires Alt alone; Alt combined with Ctrl or Shift does not match.
            if (e.KeyboardDevice.Modifiers == ModifierKeys.Alt)
            {
                return true;
            }

            return false;
        }
    }
}
