// Stand-in for the property grid string table of ActiproSoftware.Grids.Wpf: the resource names that can be given custom text.
namespace ActiproSoftware.Products.Grids
{
    public sealed class SR : CustomStringTable<SRName>
    {
    }

    public enum SRName
    {
        UICommandCopyNameText,
        UICommandCopyValueText,
        UICommandDescriptionText,
        UICommandPasteValueText,
        UICommandResetText,
        UICommandSizeAllColumnsToFitText,
        UICommandSizeColumnToFitText,
        UIExpandableCollectionConverterIndexFormat,
        UIExpandableCollectionConverterMultipleItemsFormat,
        UIExpandableCollectionConverterNoItemsText,
        UIExpandableCollectionConverterNullText,
        UIExpandableCollectionConverterOneItemText,
        UIPropertyGridAddChildButtonToolTip,
        UIPropertyGridColumnHeaderNameText,
        UIPropertyGridColumnHeaderValueText,
        UIPropertyGridRemoveButtonToolTip,
        UIPropertyGridSummaryNoDescriptionText,
        UIPropertyGridSummaryNoDisplayNameText,
    }
}
