/*
 * Values shared by roof end details: leg-down flag, vertical plies, bottom chord adjustment and
 * offsets, plus the additional vertical style and overlap distance.
 */
namespace LormeNix.ModeledTruss.Details
{
  public interface IRoofEndDetailData : ITrussDetailData
  {
    int LegDownEndVerticalPlies { get; }
    int AdditionalLegDownEndVerticalPlies { get; }
    float LegDownBCAdjustment { get; }
    bool IsLegDown { get; }
    float LegDownVerticalOffset { get; }

    float LegDownAdditionalVerticalOffset { get; }
    AdditionalVerticalStyleType AdditionalVerticalStyle { get; }
    float OverlapDistance { get; }
 
  }
}
