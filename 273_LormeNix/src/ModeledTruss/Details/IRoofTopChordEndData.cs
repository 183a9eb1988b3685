/*
 * Roof end data giving detail types and ledger pocket offsets for both the top and bottom chords,
 * plus an end vertical offset.
 */
namespace LormeNix.ModeledTruss.Details
{
  public interface IRoofTopChordEndData : IRoofEndDetailData, ITrussDetailData
  {
    RoofTopChordEndDetailTypes TopChordEndDetailType { get; }
    float TopChordLedgerPocketOffset { get; }
    RoofBottomChordEndDetailTypes BottomChordEndDetailType { get; }
    float BottomChordLedgerPocketOffset { get; }
    float EndVerticalOffset { get; }
  }
}
