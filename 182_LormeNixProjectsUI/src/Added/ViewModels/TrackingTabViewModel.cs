using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Projects.UI.Shared.Tracking
{
    /// <summary>
    /// The view model of the tracking tab: the tracking points of the trackable entity.
    /// </summary>
    public class TrackingTabViewModel : EmptyViewModel
    {
    }
}
