// Stand-in for the ribbon string table of ActiproSoftware.Ribbon.Wpf: the resource names that can be given custom text.
namespace ActiproSoftware.Products.Ribbon
{
    public sealed class SR : CustomStringTable<SRName>
    {
    }

    public enum SRName
    {
        UIApplicationButtonLabelText,
        UIApplicationButtonScreenTipHeaderText,
        UIColorPickerGalleryItemShadeDarkerToolTip,
        UIColorPickerGalleryItemShadeLighterToolTip,
        UICustomizeMenuItemAddToQatText,
        UICustomizeMenuItemCustomizeQatText,
        UICustomizeMenuItemMinimizeRibbonText,
        UICustomizeMenuItemMoreCommandsText,
        UICustomizeMenuItemRemoveFromQatText,
        UICustomizeMenuItemShowAboveRibbonText,
        UICustomizeMenuItemShowBelowRibbonText,
        UICustomizeMenuItemShowQatAboveRibbonText,
        UICustomizeMenuItemShowQatBelowRibbonText,
        UICustomizeQatApplicationMenuText,
        UICustomizeQatMenuHeaderText,
        UICustomizeQatSeparatorText,
        UICustomizeQatTabText,
        UIPopupGalleryFilterAllText,
        UIQuickAccessToolBarCustomizeButtonToolTip,
        UIQuickAccessToolBarOverflowButtonToolTip,
        UIRecentDocumentListHeaderText,
        UIRecentDocumentPinButtonPinAutomationName,
        UIRecentDocumentPinButtonPinToolTip,
        UIRecentDocumentPinButtonUnpinAutomationName,
        UIRecentDocumentPinButtonUnpinToolTip,
        UIRibbonWindowTitleBarButtonCloseToolTip,
        UIRibbonWindowTitleBarButtonMaximizeToolTip,
        UIRibbonWindowTitleBarButtonMinimizeToolTip,
        UIRibbonWindowTitleBarButtonRestoreToolTip,
        UIScreenTipPressF1ForMoreHelpText,
        UIScreenTipToggleMinimizationDownDescription,
        UIScreenTipToggleMinimizationDownHeader,
        UIScreenTipToggleMinimizationUpDescription,
        UIScreenTipToggleMinimizationUpHeader,
    }
}
