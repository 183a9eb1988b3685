using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Projects.UI.Shell.TreeView
{
    /// <summary>
    /// The view model of the project tree: its nodes and their context menus.
    /// </summary>
    public class ProjectTreeUCViewModel : EmptyViewModel
    {
    }
}
