/*
 * A WPF tab whose data context is its injected view model; once loaded, it shows or collapses one
 * grid column according to a flag on that view model.
 */
using LormeNix.Foundation.UI.Attributes;
using Unity;

using System.Windows.Controls;
using System.Windows;
using LormeNix.Foundation.UI;

namespace LormeNix.Admin.UI.FacilityConfig;

/// <summary>
/// Interaction logic for FacilityPricingSettingsView.xaml
/// </summary>
[FusionInjection("FacilityCostSettings", 0)]
public partial class FacilityPricingSettingsView : TabItem
{
    public FacilityPricingSettingsView()
    {
        InitializeComponent();
        Loaded += FacilityPricingSettingsView_Loaded;
    }

    private void FacilityPricingSettingsView_Loaded(object sender, RoutedEventArgs e)
    {
        // Read only at load, so a later change to the flag leaves the column as it was.
        _matCatTypeColumn.Visibility = ViewModel.DisplayMaterialCostSchemeType ? Visibility.Visible : Visibility.Collapsed;
    }

    /// <summary>
    /// Unity sets this property by injection, storing the view model as DataContext.
    /// </summary>
    [Dependency]
    public FacilityPricingSettingsViewModel ViewModel
    {
        get { return (FacilityPricingSettingsViewModel)DataContext; }
        set
        {
            if (value != DataContext)
                DataContext = value;
        }
    }
}
