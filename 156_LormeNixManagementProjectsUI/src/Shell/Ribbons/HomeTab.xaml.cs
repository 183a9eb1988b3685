/*
 * Ribbon home tab view; Unity injects its view model as a property, which is stored as the view's
 * DataContext.
 */
using System.Windows;

namespace LormeNix.Management.Projects.UI.Shell.Ribbons
{
    public partial class HomeTab
    {
        public HomeTab()
        {
            InitializeComponent();
        }

        [Unity.Dependency]
        public HomeTabViewModel ViewModel
        {
            get => DataContext as HomeTabViewModel;
            set => DataContext = value;
        }
    }
}
