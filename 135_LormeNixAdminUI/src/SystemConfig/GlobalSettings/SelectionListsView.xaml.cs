/*
 * Tab item for selection lists whose view model is injected by Unity and kept as its DataContext.
 */
using System.Windows.Controls;
using Unity;
using LormeNix.Foundation.UI.Attributes;

namespace LormeNix.Admin.UI.SystemConfig.GlobalSettings
{
    [FusionInjection("OperatingCompanyGlobalSettings", 1)]
    public partial class SelectionListsView : TabItem
    {
        public SelectionListsView()
        {
            InitializeComponent();
        }

        [Dependency]
        public SelectionListsViewModel ViewModel
        {
            get { return (SelectionListsViewModel)DataContext; }
            // Setting the same instance again leaves DataContext untouched.
            set { if (value != DataContext) DataContext = value; }
        }
    }
}
