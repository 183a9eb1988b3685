using LormeNix.Reporting.Controls.WPF.Control;
using LormeNix.Reporting.Controls.WPF.Control.Ribbon;
using LormeNix.Reporting.ReportEngine.Utilities;
using LormeNix.Reporting.ReportEngine.Designer;
using LormeNix.Reporting.View.ServerDialogs;
using System.Windows;
using LormeNixResources = LormeNix.Reporting.Resources.Properties.Resources;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// A ribbon tab with controls for System tab
    /// </summary>
    public partial class DesignerOptionsSystemTab : ActiproSoftware.Windows.Controls.Ribbon.Controls.Tab
    {
        #region Constructor

        /// <summary>
        ///  Initializes a new instance of the <see cref="DesignerOptionsSystemTab"/> class.
        /// </summary>
        public DesignerOptionsSystemTab()
        {
            // The tab's groups and buttons come entirely from XAML; no handlers are wired here.
            this.InitializeComponent();
        }

        #endregion
    }
}
