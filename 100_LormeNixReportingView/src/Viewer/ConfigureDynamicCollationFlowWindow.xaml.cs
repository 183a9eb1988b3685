using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.View.Properties;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine;

namespace LormeNix.Reporting.View.Viewer
{
    /// <summary>
    /// Used for prompting the user to configure the dynamic collation flows.
    /// </summary>
    public partial class ConfigureDynamicCollationFlowWindow : BaseWindow
    {
        #region Constructors
        /// <summary>
        /// Creates a new instance of the ConfigureDynamicCollationFlowWindow class.
        /// </summary>
        public ConfigureDynamicCollationFlowWindow()
        {
            // InitializeComponent runs first so the window's XAML content exists before
            // WindowHelper.MakeDialogWindow is applied to this window.
            InitializeComponent();

            WindowHelper.MakeDialogWindow(this);
        }
        #endregion

    }
}
