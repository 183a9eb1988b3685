/*
 * Builds a window from its XAML markup in the constructor, then hands the window to
 * WindowHelper.MakeDialogWindow.
 */
using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.View.Properties;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine;
using System.Windows.Interop;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.View.Viewer
{
    /// <summary>
    /// Window for deleting parameter values
    /// </summary>
    public partial class DeleteParameterValuesWindow : BaseWindow
    {
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public DeleteParameterValuesWindow()
        {
            // Runs first, so the helper call below receives a window whose markup content is
            // already built.
            InitializeComponent();

            WindowHelper.MakeDialogWindow(this);
        }
        #endregion
    }
}
