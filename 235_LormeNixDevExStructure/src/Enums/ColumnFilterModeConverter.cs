/*
 * Converts a grid column's filter mode between the DevExpress ColumnFilterMode and the
 * LormeNixDevExColumnFilterMode wrapper by name, for the two members DisplayText and Value.
 */
using DevExpress.XtraGrid;

namespace LormeNix.DevEx.Structure.Enums
{
    internal static class ColumnFilterModeConverter
    {
        internal static LormeNixDevExColumnFilterMode ConvertFromDevExpress(this ColumnFilterMode toConvert)
        {
            switch (toConvert)
            {
                case ColumnFilterMode.DisplayText:
                    return LormeNixDevExColumnFilterMode.DisplayText;
                case ColumnFilterMode.Value:
                    return LormeNixDevExColumnFilterMode.Value;
            }
            // An unmatched value, such as an integer cast to the enum, becomes Value.
            return LormeNixDevExColumnFilterMode.Value;
        }

        internal static ColumnFilterMode ConvertFromLormeNix(this LormeNixDevExColumnFilterMode toConvert)
        {
            switch (toConvert)
            {
                case LormeNixDevExColumnFilterMode.DisplayText:
                    return ColumnFilterMode.DisplayText;
                case LormeNixDevExColumnFilterMode.Value:
                    return ColumnFilterMode.Value;
            }
            // The reverse direction falls back to Value the same way, so both directions agree on
            // the default.
            return ColumnFilterMode.Value;
        }
    }
}
