/*
 * Gathers the main dimensions of a truss: overhang lengths and types, heel heights, seat and butt
 * cuts, top and bottom chord pitches for each side, and the span. Left and right values are
 * separate properties, so an asymmetric truss is stored simply by giving each side its own
 * numbers.
 */
namespace LormeNix.Serialization.Truss

{

    public sealed class StructureTrussBasics
    {
        /// <summary>
        /// Each Left/Right pair is independent, and this class never mirrors a value from one side
        /// to the other. A null on one side stays null even when the other side is set.
        /// </summary>
        public float? LeftOverhangLength { get; set; }
        public float? RightOverhangLength { get; set; }
        public RoofOverhangEndDetailType? LeftOverhangType { get; set; }
        public RoofOverhangEndDetailType? RightOverhangType { get; set; }
        public float? LeftHeelHeight { get; set; }
        public float? RightHeelHeight { get; set; }
        public float? LeftSeatCut { get; set; }
        public float? RightSeatCut { get; set; }
        public float? LeftButtCut { get; set; }
        public float? RightButtCut { get; set; }
        public float? LeftTopChordPitch { get; set; }
        public float? RightTopChordPitch { get; set; }
        public float? LeftBottomChordPitch { get; set; }
        public float? RightBottomChordPitch { get; set; }
        /// <summary>
        /// The overall heel heights are stored alongside LeftHeelHeight and RightHeelHeight, not
        /// computed from them.
        /// </summary>
        public float? LeftOverallHeelHeight { get; set; }
        public float? RightOverallHeelHeight { get; set; }
        public float? Span { get; set; }
        
              public StructureTrussBasics() { }

        /// <summary>
        /// Copies all 17 arguments, in the same left-then-right order as the properties.
        /// </summary>
        public StructureTrussBasics(float? leftOverhangLength, float? rightOverhangLength, RoofOverhangEndDetailType? leftOverhangType, RoofOverhangEndDetailType? rightOverhangType, float? leftHeelHeight, float? rightHeelHeight, float? leftSeatCut, float? rightSeatCut, float? leftButtCut, float? rightButtCut, float? leftTopChordPitch, float? rightTopChordPitch, float? leftBottomChordPitch, float? rightBottomChordPitch, float? leftOverallHeelHeight, float? rightOverallHeelHeight, float? span) {
            LeftOverhangLength = leftOverhangLength;
            RightOverhangLength = rightOverhangLength;
            LeftOverhangType = leftOverhangType;
            RightOverhangType = rightOverhangType;
            LeftHeelHeight = leftHeelHeight;
            RightHeelHeight = rightHeelHeight;
            LeftSeatCut = leftSeatCut;
            RightSeatCut = rightSeatCut;
            LeftButtCut = leftButtCut;
            RightButtCut = rightButtCut;
            LeftTopChordPitch = leftTopChordPitch;
            RightTopChordPitch = rightTopChordPitch;
            LeftBottomChordPitch = leftBottomChordPitch;
            RightBottomChordPitch = rightBottomChordPitch;
            LeftOverallHeelHeight = leftOverallHeelHeight;
            RightOverallHeelHeight = rightOverallHeelHeight;
            Span = span;
        }
    }
}
