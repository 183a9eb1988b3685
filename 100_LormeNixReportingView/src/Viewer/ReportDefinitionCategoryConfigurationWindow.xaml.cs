/*
 * Creates this window and always sets it up as a dialog through WindowHelper.
 */
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Viewer;

public partial class ReportDefinitionCategoryConfigurationWindow
{
    public ReportDefinitionCategoryConfigurationWindow()
    {
        InitializeComponent();
        WindowHelper.MakeDialogWindow(this);
    }
}
