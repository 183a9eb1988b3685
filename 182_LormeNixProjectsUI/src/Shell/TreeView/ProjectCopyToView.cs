/*
 * Copy target choices for a project; only a new project is defined.
 */
namespace LormeNix.Projects.UI.Shell.TreeView
{
    public enum ProjectCopyToView
    {
        NewProject
    }
}
