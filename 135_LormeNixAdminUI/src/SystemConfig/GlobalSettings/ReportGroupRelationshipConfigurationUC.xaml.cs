/*
 * WPF user control whose view model is stored in and read from its DataContext.
 */
using System.Windows.Controls;
using LormeNix.Management.Common.UI;

namespace LormeNix.Admin.UI.SystemConfig.GlobalSettings
{
    /// <summary>
    /// Interaction logic for ReportGroupRelationshipConfigurationUC.xaml
    /// </summary>
    public partial class ReportGroupRelationshipConfigurationUC : UserControl
    {
        public ReportGroupRelationshipConfigurationUC()
        {
            // Loads the XAML-defined layout before the control is used.
            this.InitializeComponent();
        }

        public ConfigureReportGroupsViewModel ViewModel {
            // A DataContext of any other type throws on this cast.
            get { return (ConfigureReportGroupsViewModel)this.DataContext; }
            // Assigning the same instance again leaves DataContext untouched.
            set { if (value != this.DataContext) { this.DataContext = value; } }
        }
    }
}
