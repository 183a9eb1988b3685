namespace LormeNix.ModeledTruss.Details
{
  /// <summary>
  /// The settings of a chase (an open panel for services) in a floor truss.
  /// </summary>
  public interface IFloorChaseData : ITrussDetailData
  {
    bool AddStrongbackVertical { get; }
    StrongbackVerticalsChasePlacement StrongbackVerticalChasePlacement { get; }
    StrongbackVerticalsHorizontalPlacement StrongbackVerticalHorizontalPlacement { get; }
    StrongbackVerticalsVerticalPlacement StrongbackVerticalVerticalPlacement { get; }
    int VerticalsLeftOfChase { get; }
    int VerticalsRightOfChase { get; }
  }
}
