using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Projects.UI.Dialogs.ManageVariables
{
    /// <summary>
    /// The variables to add (the facility's values), dragged into the managed variables.
    /// </summary>
    public class AddVariablesUserControlViewModel : EmptyViewModel
    {
    }
}
