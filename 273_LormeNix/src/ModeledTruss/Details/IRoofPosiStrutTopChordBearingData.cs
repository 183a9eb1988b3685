/*
 * Top chord end data adding end vertical plies, a ledger placement flag with gap and offset
 * distances, vertical orientation, a PosiStrutTopChordEndDetailType and a fire-cut offset.
 */
namespace LormeNix.ModeledTruss.Details
{
  public interface IRoofPosiStrutTopChordBearingData : IDetailTrussTopChordEndData, ITrussDetailData
  {
    int EndVerticalPlies { get; }
    bool LedgerPlacement { get; }
    float GapDistance { get; }
    float LedgerOffsetDistance { get; }
    MemberOrientationType VerticalMemberOrientation { get; }
    PosiStrutTopChordEndDetailType EndDetailType { get; }
    float FireCutOffset { get; }
  }
}
