/*
 * Roof vertical end settings: detail type, and an end offset and a ledger offset, each paired with
 * the bevel point it is measured from. They also carry ledger and trimming flags, chord
 * adjustments at the end vertical, and box gutter, parapet and filler web values.
 */
namespace LormeNix.ModeledTruss.Details
{
  public interface IRoofVerticalEndData : IRoofEndDetailData, ITrussDetailData
  {
    RoofVerticalEndDetailTypes EndDetailType { get; }
    float EndOffsetDistance { get; }
    OffsetFromBevel OffsetMeasuredFrom { get; }
    float OffsetFromLedgerDistance { get; }
    OffsetFromBevel OffsetFromLedgerMeasuredFrom { get; }
    bool HasLedgerConnected { get; }
    bool TrimBottomChordToEndVertical { get; }
    float EndVerticalBCAdjustment { get; }
    float EndVerticalTCAdjustment { get; }
    float BoxGutterWidth { get; }
    float BoxGutterDepth { get; }
    float ParapetHeight { get; }
    bool RunDiagonalWebThrough { get; }
    bool PlaceBoxGutterFillerWeb { get; }
  }
}
