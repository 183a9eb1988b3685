/*
 * Converts where tab headers sit (Top, Bottom, Left or Right) between
 * DevExpress.XtraTab.TabHeaderLocation and the LormeNixDevExTabHeaderLocation wrapper, matching
 * the four members by name in both directions.
 */
using DevExpress.XtraTab;
using LormeNix.DevEx.Structure.Enums;

namespace LormeNix.DevEx.Structure.Enums
{
    internal static class TabHeaderLocationEnumConverter
    {
        /// <summary>
        /// Called as location.ConvertFromDevExpress(). The switch returns on the first match, so
        /// case order does not matter.
        /// </summary>
        internal static LormeNixDevExTabHeaderLocation ConvertFromDevExpress(this TabHeaderLocation toConvert)
        {
            switch (toConvert)
            {
                case TabHeaderLocation.Bottom:
                    return LormeNixDevExTabHeaderLocation.Bottom;
                case TabHeaderLocation.Left:
                    return LormeNixDevExTabHeaderLocation.Left;
                case TabHeaderLocation.Right:
                    return LormeNixDevExTabHeaderLocation.Right;
                case TabHeaderLocation.Top:
                    return LormeNixDevExTabHeaderLocation.Top;
            }
            // Values outside the four cases, such as an integer cast to the enum, fall back to
            // Top.
            return LormeNixDevExTabHeaderLocation.Top;
        }

        internal static TabHeaderLocation ConvertFromLormeNix(this LormeNixDevExTabHeaderLocation toConvert)
        {
            switch (toConvert)
            {
                case LormeNixDevExTabHeaderLocation.Bottom:
                    return TabHeaderLocation.Bottom;
                case LormeNixDevExTabHeaderLocation.Left:
                    return TabHeaderLocation.Left;
                case LormeNixDevExTabHeaderLocation.Right:
                    return TabHeaderLocation.Right;
                case LormeNixDevExTabHeaderLocation.Top:
                    return TabHeaderLocation.Top;
            }
            // Undefined wrapper values also become Top, so both directions share one default.
            return TabHeaderLocation.Top;
        }
    }
}
