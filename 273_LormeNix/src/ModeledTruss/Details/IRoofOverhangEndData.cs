/*
 * Roof overhang end data: the overhang cut type and a vertical offset.
 */
namespace LormeNix.ModeledTruss.Details
{
  public interface IRoofOverhangEndData : IRoofEndDetailData, ITrussDetailData
  {
    RoofOverhangEndDetailType OverhangEndDetailType { get; }
    float VerticalOffset { get; }
  }
}
