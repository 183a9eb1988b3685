/*
 * Rafter end data: the cut type from RoofRafterEndDetailType, a vertical offset and an angle.
 */
namespace LormeNix.ModeledTruss.Details
{
  public interface IRoofRafterEndData : IRoofEndDetailData, ITrussDetailData
  {
    RoofRafterEndDetailType RafterEndDetailType { get; }
    float VerticalOffset { get; }
    float Angle { get; }
  }
}
