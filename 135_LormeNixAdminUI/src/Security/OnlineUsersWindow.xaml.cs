using System.Windows.Controls;
using Unity;
using System.Windows;
using LormeNix.Foundation.UI.Attributes;

namespace LormeNix.Admin.UI.Security
{
    /// <summary>
    /// Interaction logic for OnlineUsersWindow.xaml
    /// </summary>
    [FusionInjection("ActiveUsers", 0)]
    public partial class OnlineUsersWindow : TabItem
    {
        /// <summary>
        /// Initializes the view
        /// </summary>
        public OnlineUsersWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// When the window has been loaded, remove the facility column if there is only one facility.
        /// </summary>
        private void _onlineUsersWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The column is looked up by name, so renaming it in the XAML silently disables this
            // removal.
            DevExpress.Xpf.Grid.GridColumn facilityColumn = _onlineUsersDxGrid.Columns["FacilityColumn"];
            // Relies on ViewModel having been injected before Loaded; otherwise this throws.
            if (ViewModel.Controller.IsSingleFacility && facilityColumn != null)
            {
                //if the there is only 1 facility in the DB, we remove the facility column!
                _onlineUsersDxGrid.Columns.Remove(facilityColumn);
            }
        }

        /// <summary>
        /// View Model Property
        /// </summary>
		[Dependency]
        public OnlineUsersViewModel ViewModel
        {
            get { return DataContext as OnlineUsersViewModel; }
            set
            {
                // Reassigning the same instance would otherwise needlessly re-raise DataContext
                // change notifications.
                if (DataContext != value)
                {
                    DataContext = value;
                }
            }
        }
    }
}
