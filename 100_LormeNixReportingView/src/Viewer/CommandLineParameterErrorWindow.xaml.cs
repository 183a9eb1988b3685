/*
 * Code-behind for a BaseWindow-derived window that loads its XAML content and then passes itself
 * to WindowHelper.MakeDialogWindow, with no further logic here.
 */
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.CommandLine;

namespace LormeNix.Reporting.View.Viewer
{
    /// <summary>
    /// Interaction logic for CommandLineParameterErrorWindow.xaml
    /// </summary>
    public partial class CommandLineParameterErrorWindow : BaseWindow
    {
        #region Constructors

        public CommandLineParameterErrorWindow()
        {
            InitializeComponent();

            WindowHelper.MakeDialogWindow(this);
        }

        #endregion
    }
}
