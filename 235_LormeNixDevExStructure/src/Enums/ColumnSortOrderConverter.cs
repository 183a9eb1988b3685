/*
 * Converts column sort direction between the DevExpress.Data ColumnSortOrder and the
 * LormeNixDevExColumnSortOrder wrapper, matching Ascending, Descending and None by name in both
 * directions.
 */
using DevExpress.Data;

namespace LormeNix.DevEx.Structure.Enums
{
    internal static class ColumnSortOrderConverter
    {
        internal static LormeNixDevExColumnSortOrder ConvertFromDevExpress(this ColumnSortOrder toConvert)
        {
            switch (toConvert)
            {
                case ColumnSortOrder.Ascending:
                    return LormeNixDevExColumnSortOrder.Ascending;
                case ColumnSortOrder.Descending:
                    return LormeNixDevExColumnSortOrder.Descending;
                case ColumnSortOrder.None:
                    return LormeNixDevExColumnSortOrder.None;
            }
            // An unmatched value becomes Ascending, not None, so an out-of-range input reads as a
            // sorted column.
            return LormeNixDevExColumnSortOrder.Ascending;
        }

        internal static ColumnSortOrder ConvertFromLormeNix(this LormeNixDevExColumnSortOrder toConvert)
        {
            switch (toConvert)
            {
                case LormeNixDevExColumnSortOrder.Ascending:
                    return ColumnSortOrder.Ascending;
                case LormeNixDevExColumnSortOrder.Descending:
                    return ColumnSortOrder.Descending;
                case LormeNixDevExColumnSortOrder.None:
                    return ColumnSortOrder.None;
            }
            // The reverse method also falls back to Ascending, which keeps the two directions
            // consistent.
            return ColumnSortOrder.Ascending;
        }
    }
}
