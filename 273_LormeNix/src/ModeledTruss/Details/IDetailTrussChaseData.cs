/*
 * Settings for a chase: verticals on each side, and whether a strongback vertical is added and
 * where it sits relative to the chase and the truss.
 */
namespace LormeNix.ModeledTruss.Details
{
  public interface IDetailTrussChaseData : ITrussDetailData
  {
    int VerticalsLeftOfChase { get; }
    int VerticalsRightOfChase { get; }
    bool AddStrongbackVertical { get; }
    StrongbackVerticalsChasePlacement StrongbackVerticalChasePlacement { get; }
    StrongbackVerticalsHorizontalPlacement StrongbackVerticalHorizontalPlacement { get; }
    StrongbackVerticalsVerticalPlacement StrongbackVerticalVerticalPlacement { get; }
  }

}
