/*
 * Roof beam pocket settings: bearing gap, width without bearing, vertical style, pocket type,
 * overlap distance and maximum width.
 */
namespace LormeNix.ModeledTruss.Details
{
  public interface IRoofBeamPocketData : ITrussDetailData
  {
    float BearingGapDistance { get; }
    float WidthWithoutBearing { get; }
    AdditionalVerticalStyleType VerticalStyle { get; }
    RoofBeamPocketTypes BeamPocketType { get; }
    float OverlapDistance { get; }
    float BeamPocketMaximumWidth { get; }
  }
}
