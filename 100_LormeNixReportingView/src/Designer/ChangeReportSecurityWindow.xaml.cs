/*
 * Code-behind for a dialog window that only loads its XAML markup and then applies the window
 * helper's shared dialog setup.
 */
using System.Windows;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// Interaction logic for ChangeReportSecurityWindow.xaml
    /// </summary>
    public partial class ChangeReportSecurityWindow : BaseWindow
    {
        public ChangeReportSecurityWindow()
        {
            InitializeComponent();
            Helper.WindowHelper.MakeDialogWindow(this);
        }
    }
}
