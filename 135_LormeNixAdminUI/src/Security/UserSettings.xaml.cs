/*
 * Declares a tab that Fusion injects as the last "User Settings" tab. Unity sets its ViewModel
 * dependency, which becomes the DataContext.
 */
using System.Windows;
using System.Windows.Controls;

using Unity;

using LormeNix.Foundation.UI.Attributes;

namespace LormeNix.Admin.UI.Security
{
    /// <summary>
    /// Interaction logic for UserSettings.xaml
    /// </summary>
    [FusionInjection("User Settings", FusionInjectionTabOrder.Last)]
    public partial class UserSettings : TabItem
    {
        public UserSettings()
        {
            InitializeComponent();
        }

        [Dependency]
        public UserSettingsViewModel ViewModel
        {
            get { return (UserSettingsViewModel)DataContext; }
            set
            {
                // DataContext is reassigned only when the value differs.
                if (DataContext != value)
                {
                    DataContext = value;
                }
            }
        }
    }
}
