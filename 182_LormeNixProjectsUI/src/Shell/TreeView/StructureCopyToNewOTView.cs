/*
 * Project choices for a structure copy: current, existing, new or same project.
 */
namespace LormeNix.Projects.UI.Shell.TreeView
{
    public enum StructureCopyToNewOTView
    {
        CurrentProject,
        ExistingProject,
        NewProject,
        SameProject
    }
}
