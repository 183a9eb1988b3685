/*
 * Keeps a roof bottom-chord end detail as nullable values: a trim-to-end-vertical flag, two
 * offsets and the detail type. It is set either through setters or through the constructor.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class ExchangeRoofBottomChordEndData : ITrussDetailData
    {
        public bool? TrimBottomChordToEndVertical { get; set; }

        /// <summary>
        /// EndVerticalOffset and BottomChordLedgerPocketOffset are plain floats with no sign or
        /// range check, so any value, negative ones included, is kept.
        /// </summary>
        public float? EndVerticalOffset { get; set; }

        public float? BottomChordLedgerPocketOffset { get; set; }

        public RoofBottomChordEndDetailTypes? BottomChordEndDetailType { get; set; }

        public ExchangeRoofBottomChordEndData()
        {
        }

        public ExchangeRoofBottomChordEndData(bool? trimBottomChordToEndVertical, float? endVerticalOffset, float? bottomChordLedgerPocketOffset, RoofBottomChordEndDetailTypes? bottomChordEndDetailType)
        {
            TrimBottomChordToEndVertical = trimBottomChordToEndVertical;
            EndVerticalOffset = endVerticalOffset;
            BottomChordLedgerPocketOffset = bottomChordLedgerPocketOffset;
            BottomChordEndDetailType = bottomChordEndDetailType;
        }
    }
}
