/*
 * Hosts the supplier-group screen: Unity injects the view model through the ViewModel property,
 * which makes it the DataContext and hooks its sort handler to the assigned-items grid of the
 * embedded groups control. When the control loads, it reads the view model's flags to hide cost,
 * price and shipping-volume columns in both the available and assigned table views. It also passes
 * the special-orders flag to the child control. ViewModel must be injected before Loaded fires,
 * because the Loaded handler reads it directly.
 */
using System.Windows;
using System.Windows.Controls;
using Unity;
using LormeNix.Foundation.UI.Behaviors;
using DevExpress.Xpf.Grid;

namespace LormeNix.Projects.UI.Groups
{
    /// <summary>
    /// Interaction logic for SupplierGroupView.xaml
    /// </summary>
    public partial class SupplierGroupView : UserControl
    {
        public SupplierGroupView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The getter only casts DataContext, so it returns null until something has been assigned.
        /// </summary>
        [Dependency]
        public SupplierGroupViewModel ViewModel
        {
            get { return (SupplierGroupViewModel)DataContext; }
            set 
            { 
                // Assigning the same instance again skips both steps, so the sort action is not
                // registered twice.
                if (value != DataContext)
                {
                    DataContext = value;
                    // Each time the column sort on the assigned-items grid ends, the view model's
                    // handler runs.
                    GridControlBehavior.SetEndSortingAction( _deliveryGroupsUC.AssignedGroupItemsGrid, value.OnAssignedItemsGridColumnSorted );
                }
                        
            }
        }

        private void _supplierGroups_Loaded( object sender, RoutedEventArgs e )
        {
            SetVisibilityOfPricingAndCostingColumns( this, ViewModel.IsPriceChoosable, ViewModel.IsCostChoosable, ViewModel.IsShippingVolumeChoosable );
            _deliveryGroupsUC.ShowSpecialOrdersOnly = ViewModel.ShowSpecialOrdersOnly;
        }
        private void SetVisibilityOfPricingAndCostingColumns( System.Windows.Controls.UserControl userControl, bool isPricingChoosable, bool isCostingChoosable, bool isShippingVolumeChoosable )
        {
            // FindResource throws if the key is missing; both views get the same six column names.
            GridViewBase gridView = userControl.FindResource( DxGroupsUC.AvailableTableViewKey ) as GridViewBase;     // view for the available table
            SetColumnVisibility( gridView, "_unitCostColumn",      isCostingChoosable );
            SetColumnVisibility( gridView, "_totalCostColumn",     isCostingChoosable );
            SetColumnVisibility( gridView, "_contractPriceColumn", isPricingChoosable );
            SetColumnVisibility( gridView, "_unitPriceColumn",     isPricingChoosable );
            SetColumnVisibility( gridView, "_totalPriceColumn",    isPricingChoosable );
            SetColumnVisibility( gridView, "_shippingVolumeColumn", isShippingVolumeChoosable );

            gridView = userControl.FindResource( DxGroupsUC.AssignedTableViewKey ) as GridViewBase;              // view for the assigned table
            SetColumnVisibility( gridView, "_unitCostColumn", isCostingChoosable );
            SetColumnVisibility( gridView, "_totalCostColumn", isCostingChoosable );
            SetColumnVisibility( gridView, "_contractPriceColumn", isPricingChoosable );
            SetColumnVisibility( gridView, "_unitPriceColumn", isPricingChoosable );
            SetColumnVisibility( gridView, "_totalPriceColumn", isPricingChoosable );
            SetColumnVisibility( gridView, "_shippingVolumeColumn", isShippingVolumeChoosable );
        }
        private void SetColumnVisibility( GridViewBase gridView, string columnName, bool isVisible )
        {
            GridControl gridControl = gridView.Grid;
            // A null or Hidden/Collapsed grid is skipped, so its columns keep their current state.
            if ( gridControl != null && gridControl.Visibility == System.Windows.Visibility.Visible ) 
            {
                GridColumn gridColumn = gridControl.Columns.GetColumnByName( columnName ); // column to manipulate

                if ( gridColumn != null )
                {
                    // The AND means this can only hide a column: with Visible false and isVisible
                    // true, the result stays false.
                    gridColumn.Visible = isVisible && gridColumn.Visible;
                }
            }
        }
    }
}
