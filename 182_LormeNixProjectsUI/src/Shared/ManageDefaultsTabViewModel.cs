using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Projects.UI.Shared
{
    /// <summary>
    /// The view model of the manage defaults tab.
    /// </summary>
    public class ManageDefaultsTabViewModel : EmptyViewModel
    {
    }
}
