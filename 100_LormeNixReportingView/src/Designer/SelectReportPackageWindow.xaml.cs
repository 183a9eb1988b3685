/*
 * Constructs a dialog window defined by its XAML markup, then passes it to
 * WindowHelper.MakeDialogWindow; no other logic lives in this class.
 */
using System.Windows;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Designer
    {
    /// <summary>
    /// Interaction logic for SelectReportPackageWindow.xaml
    /// </summary>
    public partial class SelectReportPackageWindow : BaseWindow, System.Windows.Markup.IComponentConnector
        {
        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public SelectReportPackageWindow()
            {
            // Loading the markup comes first, so the window is complete when it is passed on.
            this.InitializeComponent();
            WindowHelper.MakeDialogWindow(this);
            }

        #endregion
        }
    }
