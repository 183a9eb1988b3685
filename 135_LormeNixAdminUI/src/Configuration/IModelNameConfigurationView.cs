/*
 * Contract for a view holding a settable ModelNameConfigurationViewModel as its ViewModel.
 */
using LormeNix.Admin.UI.FacilityConfig;

namespace LormeNix.Admin.UI.Configuration
{
    public interface IModelNameConfigurationView
    {
        ModelNameConfigurationViewModel ViewModel { get; set; }
    }
}
