/*
 * Tree node that shows a BOM material group by its name and keeps that name current. In
 * InitializeEvents it registers with EventManager for the group's property changes, passes only
 * Name changes on to its own bindings, and removes the listener when disposed.
 */
using System.ComponentModel;
using LormeNix.Common.UI.ViewModel;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Projects.UI.Shell.TreeView.TreeViewModels
{
    public class BOMMaterialGroupViewModel : ReportGroupContainerViewModel
    {
        private const string NameProperty = "Name";
        private readonly BOMMaterialGroup _bomMaterialGroup;

        public BOMMaterialGroupViewModel(BOMMaterialGroup bomMaterialGroup, TreeViewModel parent) : base(bomMaterialGroup, parent)
        {
            _bomMaterialGroup = bomMaterialGroup;
        }

        public string Name
        {
            get { return _bomMaterialGroup.Name; }
        }

        protected override void InitializeEvents()
        {
            EventManager.AddPropertyChangedListener(_bomMaterialGroup, OnBOMMaterialGroupPropertyChanged);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Drops the registration made in InitializeEvents before base disposal runs.
                EventManager.RemoveListeners(_bomMaterialGroup);
            }
            base.Dispose(disposing);
        }

        private void OnBOMMaterialGroupPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property changes on the group are ignored, because Name is the only value this
            // node exposes.
            if (e.PropertyName == NameProperty)
            {
                OnPropertyChanged(NameProperty);
            }
        }
    }
}
