namespace LormeNix.ModeledTruss.Details
{
  /// <summary>
  /// Auto and Custom sit among the concrete styles, and newer members were added after None.
  /// </summary>
  public enum RoofHeelEndDetailTypes
  {
    Auto,
    OffsetEndVertical,
    LegDown,
    Wedge,
    PartialTCSlider,
    FullTCSlider,
    PartialBCSlider,
    FullBCSlider,
    Custom,
    None,
    BoxGutterWithWeb,
    FullTopWebSlider,
    FullBottomWebSlider,
    // Read by the truss display properties (part 318) under these names.
    End_LegDown,
    End_None,
    Vertical,
  }
}
