/*
 * Dialog window whose Unity-injected view model becomes its DataContext, the source for its XAML
 * bindings.
 */
using System.Windows;
using Unity;

namespace LormeNix.Admin.UI.Dialogs
{
    public partial class SetCapacityWindow : Window
    {
        public SetCapacityWindow()
        {
            InitializeComponent();
        }

        [Dependency]
        public SetCapacityWindowViewModel ViewModel
        {
            // The cast throws if DataContext holds another type, and it returns null when nothing
            // has been assigned.
            get { return (SetCapacityWindowViewModel)DataContext; }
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
