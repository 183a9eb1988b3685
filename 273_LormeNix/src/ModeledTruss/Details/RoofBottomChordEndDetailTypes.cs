namespace LormeNix.ModeledTruss.Details
{
  /// <summary>
  /// The values for a bottom chord end, with None last.
  /// </summary>
  public enum RoofBottomChordEndDetailTypes
  {
    LedgerPocket,
    CutOut,
    LegDown,
    None,
    // Read by the truss display properties (part 318) under these names.
    CutBack,
    Pocket,
  }
}
