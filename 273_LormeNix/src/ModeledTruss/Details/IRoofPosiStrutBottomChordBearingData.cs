/*
 * Roof end data bearing on the bottom chord. It adds a leg-down flag and offset, end and
 * additional vertical plies, vertical orientation, end detail type, fire-cut offset, an
 * extend-vertical flag and box gutter properties.
 */
namespace LormeNix.ModeledTruss.Details
{
  public interface IRoofPosiStrutBottomChordBearingData : IDetailTrussBottomChordEndData, ITrussDetailData
  {
    bool LegDown { get; }
    float LegDownVerticalOffset { get; }
    int EndVerticalPlies { get; }
    int AdditionalEndVerticalPlies { get; }
    MemberOrientationType VerticalMemberOrientation { get; }
    PosiStrutRoofBottomChordEndDetailTypes EndDetailType { get; }
    float FireCutOffset { get; }

    bool ExtendVertical { get; }

    IBoxGutterProperties BoxGutterProperties { get; }
  }
}
