/*
 * Code-behind for a dialog window derived from BaseWindow: the constructor builds the XAML-defined
 * content first and only then passes the window to WindowHelper.MakeDialogWindow.
 */
using LormeNix.Reporting.Business_Entities.Designer;
using LormeNix.Reporting.Common.Enums;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportPreview;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View.Dialog;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// Interaction logic for EditBorderWindow.xaml
    /// </summary>
    public partial class EditBorderWindow : BaseWindow
    {
        public EditBorderWindow()
        {
            InitializeComponent();
            WindowHelper.MakeDialogWindow(this);
        }
    }
}
