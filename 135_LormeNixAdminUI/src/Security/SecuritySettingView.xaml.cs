/*
 * Code-behind for the security settings view. Unity injects the view model through the ViewModel
 * property, which keeps it only as the DataContext.
 */
using System.Windows.Controls;
using Unity;
using LormeNix.Foundation.UI.Attributes;

namespace LormeNix.Admin.UI.Security
{
    [FusionInjection("Security Settings", 0)]
    public partial class SecuritySettingView
    {
        public SecuritySettingView()
        {
            InitializeComponent();
        }

        [Dependency]
        public SecuritySettingViewModel ViewModel
        {
            // The cast throws if DataContext holds some other type, and returns null when
            // DataContext is null.
            get { return (SecuritySettingViewModel)DataContext; }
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
