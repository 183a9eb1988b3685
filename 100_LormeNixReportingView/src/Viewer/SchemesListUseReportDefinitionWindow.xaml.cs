/*
 * Code-behind for a dialog window about schemes that use a report definition; the window's content
 * and behaviour come from its XAML, and the constructor only prepares it as a dialog.
 */
using System.Windows;
using System.Windows.Controls;

using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Controls;

namespace LormeNix.Reporting.View.Viewer
{
    /// <summary>
    /// Interaction logic for SchemesListUseReportDefinitionWindow.xaml
    /// </summary>
    public partial class SchemesListUseReportDefinitionWindow : BaseWindow
    {
        public SchemesListUseReportDefinitionWindow()
        {
            this.InitializeComponent();
            // Comes after InitializeComponent so the dialog setup applies to the loaded window.
            WindowHelper.MakeDialogWindow(this);
        }
    }
}
