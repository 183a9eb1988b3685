/*
 * WPF window whose view model, injected by Unity, is stored as the DataContext so the XAML
 * bindings resolve against it.
 */
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using Unity;

namespace LormeNix.Admin.UI.Dialogs.Costing
{
    /// <summary>
    /// Interaction logic for InvalidListWindow.xaml
    /// </summary>
    public partial class InvalidListWindow : Window
    {
        public InvalidListWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unity sets this property after construction when the window is resolved from the
        /// container.
        /// </summary>
        [Dependency]
        public InvalidListViewModel ViewModel
        {
            // Returns null before injection; the cast throws if DataContext was given another
            // type.
            get { return (InvalidListViewModel)DataContext; }
            set
            {
                // Assigning the same instance again is skipped, so existing bindings are not
                // refreshed needlessly.
                if (value != DataContext)
                    DataContext = value;
            }
        }
    }

}
