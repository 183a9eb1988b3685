using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Projects.UI.Dialogs.JobCreator
{
    /// <summary>
    /// The job creator's tab for a new project (its reference rule checks it).
    /// </summary>
    public class NewProjectTabViewModel : EmptyViewModel
    {
    }
}
