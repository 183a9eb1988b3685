/*
 * Holds the settings of a floor truss bottom-chord intermediate detail as seven nullable values,
 * each of which can stay null. An instance is either built empty and then filled through the
 * public setters, or built in one call through the full constructor. The class is sealed,
 * implements ITrussDetailData, and is what ExchangeFloorLoadSupportData carries.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class ExchangeFloorBottomChordIntermediateData : ITrussDetailData
    {
        public bool? AddStrongbackVertical { get; set; }

        public bool? CutInField { get; set; }

        public StrongbackVerticalsHorizontalPlacement? StrongbackVerticalHorizontalPlacement { get; set; }

        public StrongbackVerticalsVerticalPlacement? StrongbackVerticalVerticalPlacement { get; set; }

        public VerticalDetailWebbingStyles? VerticalDetailWebbingStyle { get; set; }

        public int? Verticals { get; set; }

        public float? FieldCutGap { get; set; }

        /// <summary>
        /// Leaves every property at null, so only the setters that callers use get a value.
        /// </summary>
        public ExchangeFloorBottomChordIntermediateData()
        {
        }

        /// <summary>
        /// Copies each argument onto the property of the same name with no checks, so null, zero or
        /// negative arguments are kept exactly as passed.
        /// </summary>
        public ExchangeFloorBottomChordIntermediateData(bool? addStrongbackVertical, bool? cutInField, StrongbackVerticalsHorizontalPlacement? strongbackVerticalHorizontalPlacement, StrongbackVerticalsVerticalPlacement? strongbackVerticalVerticalPlacement, VerticalDetailWebbingStyles? verticalDetailWebbingStyle, int? verticals, float? fieldCutGap)
        {
            AddStrongbackVertical = addStrongbackVertical;
            CutInField = cutInField;
            StrongbackVerticalHorizontalPlacement = strongbackVerticalHorizontalPlacement;
            StrongbackVerticalVerticalPlacement = strongbackVerticalVerticalPlacement;
            VerticalDetailWebbingStyle = verticalDetailWebbingStyle;
            Verticals = verticals;
            FieldCutGap = fieldCutGap;
        }
    }
}
