using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Projects.UI.Dialogs.MultiFamily
{
    /// <summary>
    /// The view model of the multi family project planner's set-up window.
    /// </summary>
    public class SetUpProjectPlannerViewModel : EmptyViewModel
    {
    }
}
