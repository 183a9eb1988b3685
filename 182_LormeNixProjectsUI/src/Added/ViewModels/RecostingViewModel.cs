using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Projects.UI.Dialogs.Recosting
{
    /// <summary>
    /// The recosting wizard's view model: the project tree of the entities to recost and the price settings, behind its options and results pages.
    /// </summary>
    public class RecostingViewModel : EmptyViewModel
    {
    }
}
