/*
 * Reasons a matrices data import can fail: bad cell numbers, malformed or duplicate headers,
 * mismatched layer counts or shapes, out-of-order or incomplete header entries, and no data.
 * Values count up from zero.
 */
namespace LormeNix.Admin.UI.FacilityConfig.Values
{
    public enum MatricesDataImportError
    {
        CellValueNotValidNumber = 0,

	    ColumnHeaderIncorrectFormat,

	    RowHeaderIncorrectFormat,

        LayerHeaderIncorrectFormat,

        MoreThanOneLayer,

	    LayersNotAllSameRowCount,

	    LayersNotAllSameColumnCount,

	    LayersNotAllSameColumnHeaders,

	    LayersNotAllSameRowHeaders,

	    RowHeaderEntityGroupsOutOfOrder,

	    RowHeaderSelectionNamesNotCompleteAndInOrder,

	    ColumnHeaderSelectionNamesNotComplete,

        ColumnHeadersNotUnique,

        RowHeadersNotUnique,

        LayerHeadersNotUnique,

        NoData
    }
}
