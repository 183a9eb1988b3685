/*
 * Chooses between no child selection and hierarchical child selection.
 */
namespace LormeNix.Projects.UI.Dialogs.TractBuilder
{
    public enum ChildSelectionMode
    {
        None,
        Hierarchical,
    }
}
