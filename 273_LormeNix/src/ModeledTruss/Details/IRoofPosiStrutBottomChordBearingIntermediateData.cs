/*
 * Interior bottom chord bearing data adding a vertical count and a member orientation.
 */
namespace LormeNix.ModeledTruss.Details
{
  public interface IRoofPosiStrutBottomChordBearingIntermediateData : IDetailTrussBottomChordIntermediateData, ITrussDetailData
  {
    int NumberOfVerticals { get; }
    MemberOrientationType MemberOrientation { get; }
  }
}
