/*
 * Code-behind for a dialog window that loads its XAML content, hands itself to the shared dialog
 * helper, and may cap its height.
 */
using System.Windows;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// Interaction logic for ReportRepairLogWindow.xaml
    /// </summary>
    public partial class ReportRepairLogWindow : BaseWindow
    {
        public ReportRepairLogWindow()
        {
            InitializeComponent();
            WindowHelper.MakeDialogWindow(this);
            // Uses the owner's rendered height at construction time, so later resizing of the
            // owner does not change this cap.
            if (this.Owner != null)
            {
                this.MaxHeight = this.Owner.ActualHeight;
            }
        }
    }
}
