/*
 * Code-behind for a WPF window; Unity injects its view model through a property that keeps it as
 * the DataContext for the XAML bindings.
 */
using System.Windows;

namespace LormeNix.Admin.UI.Dialogs
{
    public partial class NonWindowADUsersWindow : Window
    {
        /// <summary>
        /// BEGIN APP AGNOSTIC
        /// </summary>
        public NonWindowADUsersWindow()
        {
            InitializeComponent();
        }

        [Unity.Dependency]
        public NonWindowADUsersViewModel ViewModel
        {
            set
            {
                if (this.DataContext != value) this.DataContext = value;
            }
            get
            {
                // Yields null when the DataContext is unset or holds another type.
                return this.DataContext as NonWindowADUsersViewModel;
            }
        }
        /// <summary>
        /// End APP AGNOSTIC
        /// </summary>
    }
}
