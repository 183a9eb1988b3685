/*
 * Code-behind for a ribbon group whose data context is its view model, which Unity sets through
 * the injected ViewModel property after construction.
 */
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using Unity;

namespace LormeNix.Projects.UI.Shell.Ribbons
{
    /// <summary>
    /// Interaction logic for CommunicateGroup.xaml
    /// </summary>
    public partial class CommunicateGroup : Group
    {
        public CommunicateGroup()
        {
            InitializeComponent();
        }
        
        [Dependency]
        public CommunicateGroupViewModel ViewModel
        {
            get => DataContext as CommunicateGroupViewModel;
            set
            {
                // Skips the assignment when the same instance is set again, so DataContext is only
                // written when the view model changes.
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }
    }
}
