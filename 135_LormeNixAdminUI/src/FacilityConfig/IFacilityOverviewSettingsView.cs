/*
 * View contract for facility overview settings, focusing an item and optionally its name field.
 */
namespace LormeNix.Admin.UI.FacilityConfig
{
    public interface IFacilityOverviewSettingsView
    {
        FacilityOverviewSettingsViewModel ViewModel { get; set; }

        void SetFocusOnItem(object item, bool setFocusOnName);
    }
}
