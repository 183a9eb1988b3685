/*
 * Holds the settings of a roof truss vertical end detail as nullable values, so each one can be
 * left unassigned instead of being forced to false or zero. It implements ITrussDetailData, so it
 * can be passed wherever that interface is expected.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class ExchangeRoofVerticalEndData : ITrussDetailData
    {
        public bool? TrimBottomChordToEndVertical { get; set; }
        public OffsetFromBevel? OffsetMeasuredFrom { get; set; }
        public float? EndOffsetDistance { get; set; }
        public RoofVerticalEndDetailTypes? EndDetailType { get; set; }
        public float? EndVerticalTCAdjustment { get; set; }
        public float? EndVerticalBCAdjustment { get; set; }

        public ExchangeRoofVerticalEndData()
        {
        }
        /// <summary>
        /// Copies each argument into its property unchanged and without checks, so a null argument
        /// leaves that setting unassigned.
        /// </summary>
        public ExchangeRoofVerticalEndData(bool? trimBottomChordToEndVertical, OffsetFromBevel? offsetMeasuredFrom, float? endOffsetDistance, RoofVerticalEndDetailTypes? endDetailType, float? endVerticalTCAdjustment, float? endVerticalBCAdjustment)
        {
            TrimBottomChordToEndVertical = trimBottomChordToEndVertical;
            OffsetMeasuredFrom = offsetMeasuredFrom;
            EndOffsetDistance = endOffsetDistance;
            EndDetailType = endDetailType;
            EndVerticalTCAdjustment = endVerticalTCAdjustment;
            EndVerticalBCAdjustment = endVerticalBCAdjustment;
        }
    }
}
