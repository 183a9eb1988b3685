/*
 * Hosts the production group screen and adjusts its grids to the injected view model. Unity
 * injects the view model through the ViewModel property, which makes it the DataContext and routes
 * the end of sorting in the delivery groups grid to the view model. On load, the cost, price and
 * shipping volume columns of a shared table view are hidden when the matching view model flags are
 * false. A helper also builds a hidden, read-only grid column for a labor work type.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DevExpress.Xpf.Grid;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Common.UI.UserControls.StandardNotes;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Behaviors;
using Unity;

namespace LormeNix.Projects.UI.Groups
{
    /// <summary>
    /// Interaction logic for ProjectProductionGroupView.xaml
    /// </summary>
    public partial class ProjectProductionGroupView : UserControl
    {
        public ProjectProductionGroupView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unity sets this property after construction; the setter dereferences value, so assigning
        /// null throws a NullReferenceException.
        /// </summary>
        [Dependency]
        public ProjectProductionGroupViewModel ViewModel
        {
            // Returns null when the DataContext holds any other type.
            get => DataContext as ProjectProductionGroupViewModel;
            set
            {
                DataContext = value;
                GridControlBehavior.SetEndSortingAction(_deliveryGroupsUC.SortingGrid, value.OnAssignedItemsGridColumnSorted);
            }
        }

        private void _groupOverview_Loaded(object sender, RoutedEventArgs e)
        {
            // Reads the ViewModel's flags, so the ViewModel must be assigned before Loaded fires.
            SetVisibilityOfPricingAndCostingColumns(this, ViewModel.IsPriceChoosable, ViewModel.IsCostChoosable, ViewModel.IsShippingVolumeChoosable);
        }

        private void SetVisibilityOfPricingAndCostingColumns(UserControl userControl, bool isPricingChoosable, bool isCostingChoosable, bool isShippingVolumeChoosable)
        {
            // Looks the table view up as a resource by key; FindResource throws if the key cannot
            // be found.
            var groupUC = userControl.FindResource(DxGroupsUC.LooseTableViewKey) as GridViewBase;

            SetColumnVisibility(groupUC, "_unitCostColumn", isCostingChoosable);
            SetColumnVisibility(groupUC, "_totalCostColumn", isCostingChoosable);
            SetColumnVisibility(groupUC, "_contractPriceColumn", isPricingChoosable);
            SetColumnVisibility(groupUC, "_unitPriceColumn", isPricingChoosable);
            SetColumnVisibility(groupUC, "_totalPriceColumn", isPricingChoosable);
            SetColumnVisibility(groupUC, "_shippingVolumeColumn", isShippingVolumeChoosable);
        }

        private void SetColumnVisibility(GridViewBase gridView, string columnName, bool isVisible)
        {
            var gridControl = gridView.Grid;
            // Leaves columns untouched when the grid is missing or is Hidden or Collapsed.
            if (gridControl is null || gridControl.Visibility != Visibility.Visible)
                return;

            if (gridControl.Columns.GetColumnByName(columnName) is GridColumn unitCostColumn)
            {
                // This can only hide a column, never show one: with isVisible true and Visible
                // false, the column stays hidden.
                unitCostColumn.Visible = isVisible && unitCostColumn.Visible;
            }
        }

        private DevExpress.Xpf.Grid.GridColumn ConvertLaborWorkTypeDataToGridColumn(object data)
        {
            if (!(data is LaborWorkType laborWorkType))
                throw new ArgumentException("Supplied argument must be a 'LaborWorkType'.");

            // The "N" format gives 32 hex digits without hyphens, so the id fits into the
            // binding's indexer path and into the column's Name.
            var laborWorkTypeId = laborWorkType.Id.ToString("N");
            // Shows the row's work unit total for this labor type, looked up by id, one-way and
            // with three decimals.
            var sumBinding = new Binding("RowData.Row.WorkUnitTotalsByLaborType[" + laborWorkTypeId + "]")
            {
                Converter = null,
                Mode = BindingMode.OneWay,
                StringFormat = "{0:0.000}"
            };

            var factory = new FrameworkElementFactory(typeof(TextBlock));
            factory.SetBinding(TextBlock.TextProperty, sumBinding);
            factory.SetValue(TextBlock.VerticalAlignmentProperty, VerticalAlignment.Center);
            factory.SetValue(TextBlock.MarginProperty, new Thickness(4.0, 0, 0, 0));

            var dataTemplate = new DataTemplate
            {
                VisualTree = factory
            };
            // Sealing makes the template read-only before it is assigned to the column.
            dataTemplate.Seal();

            // The column starts hidden with no visible position, uses custom sorting and holds
            // unbound decimal values; a resource key that is not found leaves the default header
            // template or cell style.
            var gridColumn = new DevExpress.Xpf.Grid.GridColumn
            {
                Header = laborWorkType.Name,
                HeaderTemplate = (DataTemplate)Application.Current.TryFindResource(DxGridResourceKeys.NormalColumnHeaderTemplate),
                Name = "_column" + laborWorkTypeId,
                FieldName = "Col" + laborWorkTypeId,
                AllowEditing = DevExpress.Utils.DefaultBoolean.False,
                FilterPopupMode = DevExpress.Xpf.Grid.FilterPopupMode.CheckedList,
                ColumnFilterMode = DevExpress.Xpf.Grid.ColumnFilterMode.Default,
                SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom,
                VisibleIndex = -1,
                Visible = false,
                CellStyle = (System.Windows.Style)Application.Current.TryFindResource(DxGridResourceKeys.NormalColumnCellStyle),
                CellTemplate = dataTemplate,
                UnboundType = DevExpress.Data.UnboundColumnType.Decimal
            };

            return gridColumn;
        }
    }
}
