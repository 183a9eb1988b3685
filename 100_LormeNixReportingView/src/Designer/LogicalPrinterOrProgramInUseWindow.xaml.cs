/*
 * Code-behind for a dialog window whose constructor loads its XAML content and then hands the
 * window to the shared dialog helper.
 */
using System.Windows;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// Interaction logic for LogicalPrinterOrProgramInUseWindow.xaml
    /// </summary>
    public partial class LogicalPrinterOrProgramInUseWindow : BaseWindow
    {
        public LogicalPrinterOrProgramInUseWindow()
        {
            InitializeComponent();
            WindowHelper.MakeDialogWindow(this);
        }
    }
}
