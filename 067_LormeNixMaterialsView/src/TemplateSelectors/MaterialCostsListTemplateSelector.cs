/*
 * Chooses the template for cost and price cells of a WPF DataGrid by column header text.
 * ProductCostHandle rows get the non-editable variants and other rows get the editable ones. A
 * null container returns null.
 */
using System.Windows.Controls;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.Materials.View.TemplateSelectors
{
	public class MaterialCostsListTemplateSelector : DataTemplateSelector
	{
		public override System.Windows.DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
		{
			var cost = item as ProductCostHandle;
			
			string resource = string.Empty;
			string column = string.Empty;
			if (container != null){
				// Assumes the container is a ContentPresenter whose parent is a DataGridCell, and
				// matches on the header's string form.
				column = ((DataGridCell)(container as System.Windows.Controls.ContentPresenter).Parent).Column.Header.ToString();
				bool isProductCost = cost != null;
				switch (column) {
					case "Cost":
						resource = isProductCost ? "NonEditableCostTemplate" : "CostTemplate";
						break;					
					case "Price":
						resource = isProductCost ? "NonEditablePriceTemplate" : "PriceTemplate";
						break;
				}

				return (container as System.Windows.FrameworkElement).FindResource (resource) as System.Windows.DataTemplate;
			}
			else
				return null;
		}
}
}
