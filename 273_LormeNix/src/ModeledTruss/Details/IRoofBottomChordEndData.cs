/*
 * Roof end data for the bottom chord: end detail type, ledger pocket offset, end vertical offset,
 * and whether the bottom chord is trimmed to the end vertical.
 */
namespace LormeNix.ModeledTruss.Details
{
  public interface IRoofBottomChordEndData : IRoofEndDetailData, ITrussDetailData
  {
    RoofBottomChordEndDetailTypes BottomChordEndDetailType { get; }
    float BottomChordLedgerPocketOffset { get; }
    float EndVerticalOffset { get; }
    bool TrimBottomChordToEndVertical { get; }
  }
}
