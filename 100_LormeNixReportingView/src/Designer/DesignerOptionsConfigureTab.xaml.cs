using LormeNix.Reporting.Controls.WPF.Control;
using LormeNix.Reporting.Controls.WPF.Control.Ribbon;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.Designer;
using LormeNix.Reporting.ReportEngine.ViewModels;
using LormeNix.Reporting.View.Configuration;
using LormeNix.Reporting.View.ServerDialogs;
using System.Windows;
using Ribbon = ActiproSoftware.Windows.Controls.Ribbon;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// A ribbon tab with configure controls
    /// </summary>
    public partial class DesignerOptionsConfigureTab : Ribbon.Controls.Tab
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DesignerOptionsConfigureTab"/> class.
        /// </summary>
        public DesignerOptionsConfigureTab()
        {
            // The tab's groups and buttons come entirely from XAML; no handlers are wired here.
            this.InitializeComponent();
        }
    }
}
