/*
 * Builds a dialog window whose layout comes entirely from its XAML markup; the code-behind only
 * loads that markup and passes the window to WindowHelper.MakeDialogWindow.
 */
using System.Windows;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Designer
    {
    /// <summary>
    /// Interaction logic for ConfigureLivePreviewWindow.xaml
    /// </summary>
    public partial class ConfigureLivePreviewWindow : BaseWindow, System.Windows.Markup.IComponentConnector
        {
        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public ConfigureLivePreviewWindow()
            {
            // InitializeComponent loads the markup, so it runs before the window is handed on.
            this.InitializeComponent();
            WindowHelper.MakeDialogWindow(this);
            }

        #endregion
        }
    }
