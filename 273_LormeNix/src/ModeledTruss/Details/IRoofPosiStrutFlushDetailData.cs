/*
 * Flush end data that extends bottom chord end data. It adds end vertical plies, a ledger
 * placement flag, gap and ledger offset distances, vertical orientation, end detail type, fire-cut
 * offset and box gutter properties.
 */
namespace LormeNix.ModeledTruss.Details
{
  public interface IRoofPosiStrutFlushDetailData : IDetailTrussBottomChordEndData, ITrussDetailData
  {
    int EndVerticalPlies { get; }
    bool LedgerPlacement { get; }
    float GapDistance { get; }
    float LedgerOffsetDistance { get; }
    MemberOrientationType VerticalMemberOrientation { get; }
    PosiStrutRoofBottomChordEndDetailTypes EndDetailType { get; }
    float FireCutOffset { get; }
    IBoxGutterProperties BoxGutterProperties { get; }
  }
}
