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
    None
  }
}
