/*
 * Describes a floor top-chord step detail as nullable values, most of them in inner and outer
 * pairs: vertical counts, cut-by-verticals counts, ribbon widths, overlap distances and short
 * chord lengths. A detail type, the step drop, pitch, step floor length and two position flags
 * complete it. It is built empty and set property by property, or through the full constructor,
 * whose parameters follow declaration order.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class ExchangeFloorTopChordStepDetailData : ITrussDetailData
    {
        /// <summary>
        /// Each Inner value has an Outer twin of the same type. The class keeps them independent,
        /// so setting one never updates the other.
        /// </summary>
        public int? InnerVerticals { get; set; }

        public int? OuterVerticals { get; set; }

        public int? InnerCutShortTopChordByVerticals { get; set; }

        public int? OuterCutShortTopChordByVerticals { get; set; }

        public float? InnerRibbonWidth { get; set; }

        public float? OuterRibbonWidth { get; set; }

        public FloorTopChordStepDetailType? DetailType { get; set; }

        public float? InnerOverlapDistance { get; set; }

        public float? OuterOverlapDistance { get; set; }

        public float? InnerShortChordLength { get; set; }

        public float? OuterShortChordLength { get; set; }

        public float? StepDropDistance { get; set; }

        /// <summary>
        /// A single float with no unit or range enforced here. StepDropDistance and StepFloorLength
        /// are stored beside it without any check that they agree with it.
        /// </summary>
        public float? Pitch { get; set; }

        public float? StepFloorLength { get; set; }

        public bool? IsLeftDetail { get; set; }

        public bool? IsNearTrussEnd { get; set; }

        public ExchangeFloorTopChordStepDetailData()
        {
        }

        /// <summary>
        /// The parameters alternate inner then outer for each pair. Adjacent ints or floats share a
        /// type, so swapping an inner and an outer argument compiles and is stored as given.
        /// </summary>
        public ExchangeFloorTopChordStepDetailData(int? innerVerticals, int? outerVerticals, int? innerCutShortTopChordByVerticals, int? outerCutShortTopChordByVerticals, float? innerRibbonWidth, float? outerRibbonWidth, FloorTopChordStepDetailType? detailType, float? innerOverlapDistance, float? outerOverlapDistance, float? innerShortChordLength, float? outerShortChordLength, float? stepDropDistance, float? pitch, float? stepFloorLength, bool? isLeftDetail, bool? isNearTrussEnd)
        {
            InnerVerticals = innerVerticals;
            OuterVerticals = outerVerticals;
            InnerCutShortTopChordByVerticals = innerCutShortTopChordByVerticals;
            OuterCutShortTopChordByVerticals = outerCutShortTopChordByVerticals;
            InnerRibbonWidth = innerRibbonWidth;
            OuterRibbonWidth = outerRibbonWidth;
            DetailType = detailType;
            InnerOverlapDistance = innerOverlapDistance;
            OuterOverlapDistance = outerOverlapDistance;
            InnerShortChordLength = innerShortChordLength;
            OuterShortChordLength = outerShortChordLength;
            StepDropDistance = stepDropDistance;
            Pitch = pitch;
            StepFloorLength = stepFloorLength;
            IsLeftDetail = isLeftDetail;
            IsNearTrussEnd = isNearTrussEnd;
        }
    }
}
