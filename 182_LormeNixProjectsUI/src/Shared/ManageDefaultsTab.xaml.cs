/*
 * Holds a view model, injected by the Unity container, as this control's DataContext, so the
 * bindings declared in the XAML resolve against it.
 */
using LormeNix.Management.Common.Properties;
using LormeNix.Management.Common.WindowsManager;
using LormeNix.Projects.UI.Settings;
using System.Windows;
using System.Windows.Controls;
using Unity;

namespace LormeNix.Projects.UI.Shared
{
    /// <summary>
    /// Interaction logic for ManageDefaultsTab.xaml
    /// </summary>
    public partial class ManageDefaultsTab : UserControl
    {
        public ManageDefaultsTab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unity fills this property when it builds up the control, which happens after the
        /// constructor has run.
        /// </summary>
        [Dependency]
        public ManageDefaultsTabViewModel ViewModel
        {
            get
            {
                // The cast throws if the DataContext, whether set here or inherited from a parent
                // element, is not this view model type.
                return (ManageDefaultsTabViewModel) DataContext;
            }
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
