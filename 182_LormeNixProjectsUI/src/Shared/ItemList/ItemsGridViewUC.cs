using System.Windows.Controls;
using DevExpress.Xpf.Grid;

namespace LormeNix.Projects.UI.Shared.ItemList
{
	/// <summary>
	/// The grid of the items of the item list tab, which the tab's XAML places. Its markup is not among the part's files: the grid and the
	/// pricing, costing and shipping volume columns whose visibility the tab sets are built here, over the list items' pricing models.
	/// </summary>
	public class ItemsGridViewUC : UserControl
	{
		internal readonly GridControl _dgItems;
		internal readonly GridColumn _totalCostColumn;
		internal readonly GridColumn _unitCostColumn;
		internal readonly GridColumn _unitPriceColumn;
		internal readonly GridColumn _contractPriceColumn;
		internal readonly GridColumn _shippingVolumeColumn;

		public ItemsGridViewUC()
		{
			_dgItems = new GridControl { View = new TableView() };
			_totalCostColumn = AddColumn("PricingModel.TotalCost", "Total Cost");
			_unitCostColumn = AddColumn("PricingModel.UnitCost", "Unit Cost");
			_unitPriceColumn = AddColumn("PricingModel.UnitPrice", "Unit Price");
			_contractPriceColumn = AddColumn("PricingModel.TotalPrice", "Contract Price");
			_shippingVolumeColumn = AddColumn("Item.ShippingVolume", "Shipping Volume");
			Content = _dgItems;
		}

		private GridColumn AddColumn(string fieldName, string header)
		{
			var column = new GridColumn { FieldName = fieldName, Header = header };
			_dgItems.Columns.Add(column);
			return column;
		}
	}
}
