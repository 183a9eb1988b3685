/*
 * Cantilever end data that extends bottom chord end data with end vertical plies and orientation,
 * end detail type, fire-cut offset and box gutter properties.
 */
namespace LormeNix.ModeledTruss.Details
{
  public interface IRoofPosiStrutCantileverDetailData : IDetailTrussBottomChordEndData, ITrussDetailData
  {
    int EndVerticalPlies { get; }
    MemberOrientationType VerticalMemberOrientation { get; }
    PosiStrutRoofBottomChordEndDetailTypes EndDetailType { get; }
    float FireCutOffset { get; }
    IBoxGutterProperties BoxGutterProperties { get; }
  }
}
