/*
 * View contract for tax rate types, exposing its view model and read-only current selection.
 */
using System.Windows.Controls;

namespace LormeNix.Admin.UI.Configuration
{
    public interface ITaxRateTypeListView
    {
        TaxRateTypeListViewModel ViewModel { get; set; }

        object SelectedItem { get; }
    }
}
