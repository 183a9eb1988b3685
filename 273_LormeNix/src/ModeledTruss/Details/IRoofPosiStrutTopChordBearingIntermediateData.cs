/*
 * Interior top chord support data adding left and right end vertical plies and a bearing gap
 * distance.
 */
namespace LormeNix.ModeledTruss.Details
{
  public interface IRoofPosiStrutTopChordBearingIntermediateData : IDetailTrussTopChordIntermediateData, ITrussDetailData
  {
    int LeftEndVerticalPlies { get; }
    int RightEndVerticalPlies { get; }
    float BearingGapDistance { get; }
  }
}
