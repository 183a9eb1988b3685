/*
 * Shows transaction status block details in a WPF tab through the "_transactionStatusBlockDetails"
 * CollectionViewSource resource, with the Unity-injected view model as its DataContext. Once the
 * tab has loaded, the view gets a custom sort, and the valid-for-production column is collapsed
 * when the view model turns that option off. SetFocusOnValueField finds a detail's position in the
 * sorted view and gets its row and cell through GetRow and GetCell, scrolling them into view when
 * they are virtualized, then focuses the TextBox inside the cell. Refresh commits any pending edit
 * before it re-sorts.
 */
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.UI.Attributes;
using LormeNix.Foundation.UI.Behaviors;
using LormeNix.Foundation.UI.Helpers;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Unity;

namespace LormeNix.Admin.UI.Configuration
{
    /// <summary>
    /// Interaction logic for OrderTransactionStatusListView.xaml
    /// </summary>
    [FusionInjectionAttribute("NumberingSchemes", 1)]
    public partial class OrderTransactionStatusListView : TabItem, IOrderTransactionStatusListView
    {
        public OrderTransactionStatusListView()
        {
            InitializeComponent();

            // The work is done in Loaded and not in the constructor because Unity fills the
            // [Dependency] property only after construction, and the handler reads ViewModel.
            this.Loaded += this.OrderTransactionStatusListView_Loaded;
        }

        [Dependency]
        public OrderTransactionStatusListViewModel ViewModel
        {
            get
            {
                return (OrderTransactionStatusListViewModel)this.DataContext;
            }

            set
            {
                // The assignment is skipped when the same instance is already the DataContext.
                if (value != this.DataContext)
                    this.DataContext = value;
            }
        }

        public void SetFocusOnValueField(TransactionStatusBlockDetail transactionStatusBlockDetail)
        {
            ICollectionView collectionViewSource = ((CollectionViewSource)(this.Resources["_transactionStatusBlockDetails"])).View;
            // The index comes from the sorted view, so it is the item's position after CustomSort
            // has been applied.
            int rowIndex = ((ListCollectionView)collectionViewSource).IndexOf(transactionStatusBlockDetail);
            // The column's index in the Columns collection is used, as the cells follow it; the
            // display position changes when the user reorders columns.
            int columnIndex = _dgTransactionStatuses.Columns.IndexOf(_statusNameColumn);
            var cell = this.GetCell(rowIndex, columnIndex);
            // The cell is null when no row container could be produced for the index, and then
            // nothing is focused.
            if (cell != null)
            {
                // Focus is set only when a TextBox is found inside the cell.
                TextBox control = GetVisualChildAndObjectByTypeHelper.GetObjectByType(cell, typeof(TextBox)) as TextBox;
                if (control != null)
                {
                    control.Focus();
                }
            }
        }

        public void Refresh()
        {
            ICollectionView collectionViewSource = ((CollectionViewSource)(this.Resources["_transactionStatusBlockDetails"])).View;
            if (collectionViewSource is ListCollectionView listCollectionView)
            {
                // ListCollectionView does not allow Refresh while an edit or add is in progress,
                // so any pending edit is committed first.
                listCollectionView.CommitEdit();
                listCollectionView.Refresh();
            }
        }

        #region Private Methods

        private DataGridCell GetCell(int rowIdx, int colIdx)
        {
            var row = this.GetRow(rowIdx);

            if (row != null)
            {
                DataGridCellsPresenter presenter = GetVisualChildAndObjectByTypeHelper.GetVisualChild<DataGridCellsPresenter>(row);

                // The cells presenter makes one container per column, and columns that are off
                // screen may have none yet.
                DataGridCell cell = presenter.ItemContainerGenerator.ContainerFromIndex(colIdx) as DataGridCell;
                if (cell == null)
                {
                    // Bring the column into view
                    _dgTransactionStatuses.ScrollIntoView(row.Item, this._dgTransactionStatuses.Columns[colIdx]);
                    cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(colIdx);
                }

                return cell;
            }

            return null;
        }

        private DataGridRow GetRow(Int32 rowIdx)
        {
            DataGridRow row = this._dgTransactionStatuses.ItemContainerGenerator.ContainerFromIndex(rowIdx) as DataGridRow;

            if (row == null)
            {
                // May be virtualized, bring into view and try again.
                this._dgTransactionStatuses.ScrollIntoView(this._dgTransactionStatuses.Items[rowIdx]);
                // UpdateLayout makes the grid create the scrolled-to row right away, so the retry
                // below can find its container.
                this._dgTransactionStatuses.UpdateLayout();
                row = (DataGridRow)this._dgTransactionStatuses.ItemContainerGenerator.ContainerFromIndex(rowIdx);
            }

            return row;
        }

        private void OrderTransactionStatusListView_Loaded(object sender, RoutedEventArgs e)
        {
            ICollectionView collectionViewSource = ((CollectionViewSource)(this.Resources["_transactionStatusBlockDetails"])).View;
            ((ListCollectionView)collectionViewSource).CustomSort = new TransactionStatusSorter();

            if (!ViewModel.ShowValidForProductionOption)
            {
                // Single throws unless exactly one column carries this attached name.
                DataGridColumn column = this._dgTransactionStatuses.Columns.Single(col => ColumnAttachedName.GetName(col) == "_validForProductionColumn");
                column.Visibility = Visibility.Collapsed;
            }
        }

        #endregion
    }
}
