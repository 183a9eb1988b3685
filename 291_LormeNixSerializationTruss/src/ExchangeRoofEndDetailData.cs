/*
 * Carries leg-down and additional-vertical settings as nullable values: ply counts, offsets, an
 * overlap distance, a bottom-chord adjustment and a vertical style. ExchangeRoofFlushEndData
 * embeds one of these instead of repeating the fields.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class ExchangeRoofEndDetailData : ITrussDetailData
    {
        /// <summary>
        /// Ply counts are nullable ints with no lower bound enforced, so zero or negative values
        /// are stored unchanged.
        /// </summary>
        public int? AdditionalLegDownEndVerticalPlies { get; set; }

        public AdditionalVerticalStyleType? AdditionalVerticalStyle { get; set; }

        /// <summary>
        /// IsLegDown is stored beside the LegDown values, but nothing here clears those values when
        /// the flag is false or null.
        /// </summary>
        public bool? IsLegDown { get; set; }

        public float? LegDownAdditionalVerticalOffset { get; set; }

        public int? LegDownEndVerticalPlies { get; set; }

        public float? LegDownVerticalOffset { get; set; }

        public float? OverlapDistance { get; set; }

        public float? LegDownBCAdjustment { get; set; }

        public ExchangeRoofEndDetailData()
        {
        }

        public ExchangeRoofEndDetailData(int? additionalLegDownEndVerticalPlies, AdditionalVerticalStyleType? additionalVerticalStyle, bool? isLegDown, float? legDownAdditionalVerticalOffset, int? legDownEndVerticalPlies, float? legDownVerticalOffset, float? overlapDistance, float? legDownBCAdjustment)
        {
            AdditionalLegDownEndVerticalPlies = additionalLegDownEndVerticalPlies;
            AdditionalVerticalStyle = additionalVerticalStyle;
            IsLegDown = isLegDown;
            LegDownAdditionalVerticalOffset = legDownAdditionalVerticalOffset;
            LegDownEndVerticalPlies = legDownEndVerticalPlies;
            LegDownVerticalOffset = legDownVerticalOffset;
            OverlapDistance = overlapDistance;
            LegDownBCAdjustment = legDownBCAdjustment;
        }
    }
}
