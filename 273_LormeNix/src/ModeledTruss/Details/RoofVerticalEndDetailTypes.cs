namespace LormeNix.ModeledTruss.Details
{
  /// <summary>
  /// End treatments for a vertical roof end.
  /// </summary>
  public enum RoofVerticalEndDetailTypes
  {
    OffsetEndVertical,
    LegDown,
    CutOut,
    None,
    BoxGutterWithWeb,
  }
}
