using System.Windows.Controls;

namespace LormeNix.Projects.UI.Shared.ItemList
{
	/// <summary>
	/// The grid of the items of the item list tab, which the tab's XAML places. Its markup is not among the part's files: an empty view
	/// stands in, so that the tab loads.
	/// </summary>
	public class ItemsGridViewUC : UserControl
	{
	}
}
