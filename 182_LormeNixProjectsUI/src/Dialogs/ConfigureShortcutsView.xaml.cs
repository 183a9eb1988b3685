/*
 * Code-behind for the shortcut configuration view, where Unity injects the view model through
 * ViewModel, which keeps it as the DataContext.
 */
using System.Windows;
using Unity;

namespace LormeNix.Projects.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for ConfigureShortcutsView.xaml
    /// </summary>
    public partial class ConfigureShortcutsView
    {
        public ConfigureShortcutsView()
        {
            InitializeComponent();
        }

        [Dependency]
        public ConfigureShortcutsViewModel ViewModel
        {
            get
            {
                // A DataContext of another type makes this cast throw, while null returns null.
                return (ConfigureShortcutsViewModel)DataContext;
            }

            set
            {
                // Reference comparison skips reassigning the same instance.
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }
    }
}
