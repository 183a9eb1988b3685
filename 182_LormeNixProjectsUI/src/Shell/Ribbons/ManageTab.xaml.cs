/*
 * Code-behind for the manage tab, whose view model arrives through Unity property injection and is
 * kept as the DataContext.
 */
using System.Windows;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using LormeNix.Common.Resources;
using LormeNix.ProjectManagement.BusinessEntities.Shortcuts;
using LormeNix.Projects.UI.Services;
using Prism.Commands;

namespace LormeNix.Projects.UI.Shell.Ribbons
{
    /// <summary>
    /// Interaction logic for ManageTab.xaml
    /// </summary>
    public partial class ManageTab
    {
        public ManageTab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The getter casts DataContext, so it throws if DataContext holds another type; the setter
        /// skips the assignment when the same instance is injected again.
        /// </summary>
        [Unity.Dependency]
        public ManageTabViewModel ViewModel
        {
            get { return (ManageTabViewModel)DataContext; }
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
