/*
 * Tree view model that reports structure check-out and sync-required state and raises a change
 * notification for each.
 */
namespace LormeNix.Projects.UI.Shell.TreeView.TreeViewModels
{
    public interface IStructureAwareTreeViewModel
    {
        bool IsStructureCheckedOut { get; }
        bool IsStructureSyncRequired { get; }
        void RaiseHasCheckedOutStructureChanged();
        void RaiseHasStructureWithSyncRequiredChanged();
    }
}
