/*
 * Direction of a contents replacement between an existing and the current structure.
 */
namespace LormeNix.Projects.UI.Shell.TreeView
{
    public enum StructureReplaceContentsView
    {
        FromExistingToCurrent,
        FromCurrentToExisting
    }
}
