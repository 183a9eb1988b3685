/*
 * Tree nodes that report whether any structure beneath them is checked out or needs syncing,
 * answering by asking their children recursively rather than storing a value. When a descendant's
 * state changes, the matching raise method must be called so that this node and each ancestor
 * re-announce the property.
 */
namespace LormeNix.Projects.UI.Shell.TreeView.TreeViewModels
{
    using System.Linq;
    using LormeNix.Common.UI.ViewModel;                    // TreeViewModel
    using LormeNix.Projects.UI.BusinessManagers;           // IStructureAwareTreeViewModel

    /// <summary>
    /// A <see cref="TreeViewModel"/> that exposes Structure IsCheckedOut and IsSyncRequired.
    /// </summary>
    public abstract class BaseStructureAwareTreeViewModel : TreeViewModel, IStructureAwareTreeViewModel
    {
        #region [---------- Constructor(s) ----------]

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseStructureAwareTreeViewModel"/> class.
        /// </summary>
        /// <param name="model">The model the TreeViewModel represents</param>
        /// <param name="parent">The parent TreeViewModel</param>
        protected BaseStructureAwareTreeViewModel(object model, TreeViewModel parent)
            : base(model, parent)
        {
        }
        #endregion [---------- Constructor(s) ----------]

        /// <summary>
        /// Re-evaluated on each read: true if any child implementing the interface reports true; a
        /// node without such children yields false.
        /// </summary>
        public virtual bool IsStructureCheckedOut => Children.OfType<IStructureAwareTreeViewModel>().Any(x => x.IsStructureCheckedOut);

        public virtual bool IsStructureSyncRequired => Children.OfType<IStructureAwareTreeViewModel>().Any(x => x.IsStructureSyncRequired);


        public virtual void RaiseHasCheckedOutStructureChanged()
        {
            OnPropertyChanged(GetPropertyName(() => IsStructureCheckedOut));
            // Walks up the parent chain so every ancestor's aggregated value is re-read by
            // bindings.
            if (Parent is IStructureAwareTreeViewModel parentStructureAwareTreeVm)
                parentStructureAwareTreeVm.RaiseHasCheckedOutStructureChanged();
        }

        public virtual void RaiseHasStructureWithSyncRequiredChanged()
        {
            OnPropertyChanged(GetPropertyName(() => IsStructureSyncRequired));
            if (Parent is IStructureAwareTreeViewModel parentStructureAwareTreeVm)
                parentStructureAwareTreeVm.RaiseHasStructureWithSyncRequiredChanged();
            // Only direct StructureViewModel children are told to raise their checked-out change,
            // not deeper descendants.
            foreach (var child in Children.OfType<StructureViewModel>())
            {
                child.RaiseIsCheckedOutChanged();
            }
        }
    }
}
