/*
 * View contract for tax rate groups, exposing its view model and current selection.
 */
namespace LormeNix.Admin.UI.Configuration
{
    public interface ITaxRateGroupListView
    {
        TaxRateGroupListViewModel ViewModel { get; set; }

        object SelectedItem { get; }
    }
}
