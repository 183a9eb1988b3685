/*
 * Creates a dialog window from its XAML markup and passes it to WindowHelper.MakeDialogWindow; the
 * class adds no behaviour beyond this constructor.
 */
using System.Windows;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Designer
    {
    /// <summary>
    /// Interaction logic for ConfigurePublishToAzureWindow.xaml
    /// </summary>
    public partial class ConfigurePublishToAzureWindow : BaseWindow, System.Windows.Markup.IComponentConnector
        {
        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public ConfigurePublishToAzureWindow()
            {
            // The markup must be loaded first, so the window has its content before
            // WindowHelper.MakeDialogWindow receives it.
            this.InitializeComponent();
            WindowHelper.MakeDialogWindow(this);
            }

        #endregion
        }
    }
