/*
 * Lists the two export filter choices, none or by visibility scheme, each tagged with a localized
 * display-name key.
 */
using LormeNix.AddIn.Resources.IFC;
using LormeNix.DisplayProperties;

namespace IFCImportExport.Dialogs.Properties
{
    public enum ExportFilterOptions
    {
        [LocDisplayName(IFCStrings.None)]
        NoFilter,
        [LocDisplayName(IFCStrings.VisibilityScheme)]
        VisibilityScheme
    };
}
