/*
 * Converts a grid column's sort mode between the DevExpress ColumnSortMode and the
 * LormeNixDevExColumnSortMode wrapper in both directions. It matches the four members Custom,
 * Default, DisplayText and Value by name, so each of them survives a round trip unchanged.
 */
using DevExpress.XtraGrid;

namespace LormeNix.DevEx.Structure.Enums
{
    internal static class ColumnSortModeConverter
    {
        internal static LormeNixDevExColumnSortMode ConvertFromDevExpress(this ColumnSortMode toConvert)
        {
            switch (toConvert)
            {
                case ColumnSortMode.Custom:
                    return LormeNixDevExColumnSortMode.Custom;
                case ColumnSortMode.Default:
                    return LormeNixDevExColumnSortMode.Default;
                case ColumnSortMode.DisplayText:
                    return LormeNixDevExColumnSortMode.DisplayText;
                case ColumnSortMode.Value:
                    return LormeNixDevExColumnSortMode.Value;
            }
            // Any value outside the four cases becomes Default, which is the same member the
            // reverse method falls back to.
            return LormeNixDevExColumnSortMode.Default;
        }

        internal static ColumnSortMode ConvertFromLormeNix(this LormeNixDevExColumnSortMode toConvert)
        {
            switch (toConvert)
            {
                case LormeNixDevExColumnSortMode.Custom:
                    return ColumnSortMode.Custom;
                case LormeNixDevExColumnSortMode.Default:
                    return ColumnSortMode.Default;
                case LormeNixDevExColumnSortMode.DisplayText:
                    return ColumnSortMode.DisplayText;
                case LormeNixDevExColumnSortMode.Value:
                    return ColumnSortMode.Value;
            }
            // Undefined wrapper values map to ColumnSortMode.Default and do not throw.
            return ColumnSortMode.Default;
        }
    }
}
