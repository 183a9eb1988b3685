/*
 * Tree node that shows a BOM shopping cart group by its name. It listens through EventManager to
 * the group's property changes from InitializeEvents onward, re-raises Name when the group's Name
 * changes, and unregisters during disposal.
 */
using System.ComponentModel;
using LormeNix.Common.UI.ViewModel;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Projects.UI.Shell.TreeView.TreeViewModels
{
    public class BOMShoppingCartGroupViewModel : ReportGroupContainerViewModel
    {
        private const string NameProperty = "Name";
        private readonly BOMShoppingCartGroup _bomShoppingCartGroup;

        public BOMShoppingCartGroupViewModel(BOMShoppingCartGroup bomShoppingCartGroup, TreeViewModel parent) : base(bomShoppingCartGroup, parent)
        {
            _bomShoppingCartGroup = bomShoppingCartGroup;
        }

        public string Name
        {
            get { return _bomShoppingCartGroup.Name; }
        }

        protected override void InitializeEvents()
        {
            EventManager.AddPropertyChangedListener(_bomShoppingCartGroup, OnBOMShoppingCartGroupPropertyChanged);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Undoes the EventManager registration from InitializeEvents before the base class
                // disposes.
                EventManager.RemoveListeners(_bomShoppingCartGroup);
            }
            base.Dispose(disposing);
        }

        private void OnBOMShoppingCartGroupPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Name is forwarded; the node shows nothing else from the group, so other changes
            // need no notification.
            if (e.PropertyName == NameProperty)
            {
                OnPropertyChanged(NameProperty);
            }
        }
    }
}
