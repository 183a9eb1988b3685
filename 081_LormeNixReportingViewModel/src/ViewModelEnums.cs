/*
 * Enums for which confirmation prompt to show and which mode a view is in; members are numbered by
 * their order.
 */
namespace LormeNix.Reporting.ViewModel
{
    public enum ConfirmationUsage
    {
        ConfirmComposerExportComplete,
        ConfirmDesignerExportComplete,
        ConfirmReportItemDelete,
        ConfirmReportItemsDelete,
        ConfirmAzureReportPackagePublish,
        ConfirmAzureReportPackageImport,
        ConfirmFileReportPackagePublish,
        ConfirmFileReportPackageImport,
        ConfirmManagementPreviewSwap,
    }

    public enum EditMode
    {
        View,
        Edit,
        AddNew,
        None,
        SaveAs,
    }
}
