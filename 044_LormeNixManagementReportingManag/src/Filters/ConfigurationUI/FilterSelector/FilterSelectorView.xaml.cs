/*
 * Code-behind for the filter selector view; its constructor does nothing but load the XAML-defined
 * layout through InitializeComponent.
 */
using System.Windows;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.Filters.ConfigurationUI.FilterSelector
{
  /// <summary>
  /// Interaction logic for FilterSelectorView.xaml
  /// </summary>
  public partial class FilterSelectorView
  {
    public FilterSelectorView()
    {
      InitializeComponent();
    }
  }
}
