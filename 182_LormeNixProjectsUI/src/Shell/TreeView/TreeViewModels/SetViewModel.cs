/*
 * Tree node for a Set whose displayed Name follows the underlying entity: it subscribes to the
 * entity's property changes and re-raises only Name changes as its own notification.
 */
using LormeNix.Common.UI.ViewModel;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using System.ComponentModel;

namespace LormeNix.Projects.UI.Shell.TreeView.TreeViewModels
{
    public class SetViewModel : ReportGroupContainerViewModel
    {
        private const string NameProperty = "Name";

        private readonly Set _set;

        public SetViewModel(Set set, TreeViewModel parent) : base(set, parent)
        {
            _set = set;
        }

        public string Name => _set.Name;

        protected override void InitializeEvents()
        {
            EventManager.AddPropertyChangedListener(_set, OnSetPropertyChanged);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Listeners are removed only on explicit disposal, which detaches this node from
                // the Set.
                EventManager.RemoveListeners(_set);
            }
            base.Dispose(disposing);
        }

        private void OnSetPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property changes on the Set are ignored.
            if (e.PropertyName == NameProperty)
            {
                OnPropertyChanged(NameProperty);
            }
        }
    }
}
