/*
 * Settings for an interior bottom chord bearing: vertical count, webbing style and an optional
 * strongback vertical with its horizontal and vertical placement. They also set how the verticals
 * are justified and whether the truss is cut in the field, with what gap.
 */
namespace LormeNix.ModeledTruss.Details
{
  public interface IDetailTrussBottomChordIntermediateData : ITrussDetailData
  {
    int Verticals { get; }
    bool AddStrongbackVertical { get; }
    VerticalDetailWebbingStyles VerticalDetailWebbingStyle { get; }
    StrongbackVerticalsHorizontalPlacement StrongbackVerticalHorizontalPlacement { get; }
    StrongbackVerticalsVerticalPlacement StrongbackVerticalVerticalPlacement { get; }
    bool CutInField { get; }
    float FieldCutGap { get; }
    InteriorDetailVerticalJustification InteriorDetailVerticalJustification { get; }
  }

}
