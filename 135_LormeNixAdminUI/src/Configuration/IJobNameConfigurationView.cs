/*
 * Contract for a view that exposes a settable JobNameConfigurationViewModel.
 */
using LormeNix.Admin.UI.FacilityConfig;

namespace LormeNix.Admin.UI.Configuration
{
    public interface IJobNameConfigurationView
    {
        JobNameConfigurationViewModel ViewModel { get; set; }
    }
}
