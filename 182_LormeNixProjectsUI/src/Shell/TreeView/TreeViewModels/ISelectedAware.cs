/*
 * Lets an object be told its new selection state through UpdateIsSelected.
 */
namespace LormeNix.Projects.UI.Shell.TreeView.TreeViewModels
{
    public interface ISelectedAware
    {
        void UpdateIsSelected(bool isSelected);
    }
}
