namespace LormeNix.ModeledTruss.Details
{
  /// <summary>
  /// The settings of a floor truss's detail at an interior support under the bottom chord.
  /// </summary>
  public interface IFloorBottomChordIntermediateData : ITrussDetailData
  {
    bool AddStrongbackVertical { get; }
    bool CutInField { get; }
    float FieldCutGap { get; }
    StrongbackVerticalsHorizontalPlacement StrongbackVerticalHorizontalPlacement { get; }
    StrongbackVerticalsVerticalPlacement StrongbackVerticalVerticalPlacement { get; }
    VerticalDetailWebbingStyles VerticalDetailWebbingStyle { get; }
    int Verticals { get; }
  }
}
