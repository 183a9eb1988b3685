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
    // Part 168's names: where it means a value above, the same value; else a new one after them.
    Standard = 5,
    // Read by the truss display properties (part 318) under these names.
    Offset,
  }
}
