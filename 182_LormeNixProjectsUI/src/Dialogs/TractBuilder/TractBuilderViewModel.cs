using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Projects.UI.Dialogs.TractBuilder
{
    /// <summary>
    /// The view model of the tract builder dialog.
    /// </summary>
    public class TractBuilderViewModel : EmptyViewModel
    {
    }
}
