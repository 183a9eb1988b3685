/*
 * Converts the tooltip kind between DevExpress.Utils.ToolTipType and the LormeNixDevExToolTipType
 * wrapper, matching Default, Standard and SuperTip by name in both directions.
 */
using LormeNix.Infrastructure.Resources;
using DevExpress.Utils;

namespace LormeNix.DevEx.Structure.Enums
{
    internal static class ToolTipTypeEnumConverter
    {
        internal static LormeNixDevExToolTipType ConvertFromDevExpress(this ToolTipType toConvert)
        {
            switch (toConvert)
            {
                case ToolTipType.Default:
                    return LormeNixDevExToolTipType.Default;

                case ToolTipType.Standard:
                    return LormeNixDevExToolTipType.Standard;

                case ToolTipType.SuperTip:
                    return LormeNixDevExToolTipType.SuperTip;
            }
            // Any value that none of the three cases name becomes Default, the same result as a
            // real Default input.
            return LormeNixDevExToolTipType.Default;
        }

        internal static ToolTipType ConvertFromLormeNix(this LormeNixDevExToolTipType toConvert)
        {
            switch (toConvert)
            {
                case LormeNixDevExToolTipType.Default:
                    return ToolTipType.Default;

                case LormeNixDevExToolTipType.Standard:
                    return ToolTipType.Standard;

                case LormeNixDevExToolTipType.SuperTip:
                    return ToolTipType.SuperTip;
            }
            // The reverse method falls back to ToolTipType.Default the same way, so an unmatched
            // value on either side ends as Default.
            return ToolTipType.Default;
        }
    }
}
