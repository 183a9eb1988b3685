/*
 * A WPF window whose view model Unity injects through a property that stores it as DataContext, so
 * the window's bindings resolve against it.
 */
using System.Windows;
using Unity;

namespace LormeNix.Projects.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for AddGroupView.xaml
    /// </summary>
    public partial class AddGroupView : Window
    {
        public AddGroupView()
        {
            InitializeComponent();
        }

        [Dependency]
        public AddGroupViewModel ViewModel
        {
            // The cast throws if DataContext holds another type; a null DataContext returns null.
            get { return (AddGroupViewModel)DataContext; }
            set
            {
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }
    }
}
