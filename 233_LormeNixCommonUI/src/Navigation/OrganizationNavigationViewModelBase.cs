using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Common.UI.Navigation
{
    /// <summary>
    /// Derived view models decide what selecting a navigation item does.
    /// </summary>
    public abstract class OrganizationNavigationViewModelBase : EmptyViewModel
    {
        public abstract void SetSelectedNavigationItem(NavigationItem navigationItem);

        /// <summary>
        /// Property determining if the large size or small size view is displayed.  If true, large size is displayed.
        /// </summary>
        public bool IsLargeSizeChecked 
        {
            get { return _isLargeSizeChecked; }
            set 
            { 
                // PropertyChanged is raised on every assignment, even when the value is unchanged.
                _isLargeSizeChecked = value;
                OnPropertyChanged("IsLargeSizeChecked");
            }
        }

        public OrganizationNavigationModel OrganizationNavigationModel
        {
            get { return _organizationNavigationModel; }
            set { SetObject(ref _organizationNavigationModel, value, "OrganizationNavigationModel"); }
        }

        private bool _isLargeSizeChecked;
        private OrganizationNavigationModel _organizationNavigationModel;
    }
}
