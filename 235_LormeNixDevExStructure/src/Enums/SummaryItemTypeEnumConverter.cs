/*
 * Converts summary kinds between DevExpress.Data.SummaryItemType and the
 * LormeNixDevExSummaryItemType wrapper in both directions. It matches Average, Count, Custom, Max,
 * Min, None and Sum by name, so each of those seven members round-trips unchanged.
 */
using DevExpress.Data;

namespace LormeNix.DevEx.Structure.Enums
{
    internal static class SummaryItemTypeEnumConverter
    {
        /// <summary>
        /// For example, SummaryItemType.Sum returns LormeNixDevExSummaryItemType.Sum. As an
        /// extension method, it can be called directly on any SummaryItemType value.
        /// </summary>
        internal static LormeNixDevExSummaryItemType ConvertFromDevExpress(this SummaryItemType toConvert)
        {
            switch (toConvert)
            {
                case SummaryItemType.Average:
                    return LormeNixDevExSummaryItemType.Average;
                case SummaryItemType.Count:
                    return LormeNixDevExSummaryItemType.Count;
                case SummaryItemType.Custom:
                    return LormeNixDevExSummaryItemType.Custom;
                case SummaryItemType.Max:
                    return LormeNixDevExSummaryItemType.Max;
                case SummaryItemType.Min:
                    return LormeNixDevExSummaryItemType.Min;
                case SummaryItemType.None:
                    return LormeNixDevExSummaryItemType.None;
                case SummaryItemType.Sum:
                    return LormeNixDevExSummaryItemType.Sum;
            }
            // A value that no case names becomes Average, not None, so an unrecognized input is
            // reported as an averaging summary.
            return LormeNixDevExSummaryItemType.Average;
        }

        internal static SummaryItemType ConvertFromLormeNix(this LormeNixDevExSummaryItemType toConvert)
        {
            switch (toConvert)
            {
                case LormeNixDevExSummaryItemType.Average:
                    return SummaryItemType.Average;
                case LormeNixDevExSummaryItemType.Count:
                    return SummaryItemType.Count;
                case LormeNixDevExSummaryItemType.Custom:
                    return SummaryItemType.Custom;
                case LormeNixDevExSummaryItemType.Max:
                    return SummaryItemType.Max;
                case LormeNixDevExSummaryItemType.Min:
                    return SummaryItemType.Min;
                case LormeNixDevExSummaryItemType.None:
                    return SummaryItemType.None;
                case LormeNixDevExSummaryItemType.Sum:
                    return SummaryItemType.Sum;
            }
            // The reverse method also falls back to Average.
            return SummaryItemType.Average;
        }
    }
}
