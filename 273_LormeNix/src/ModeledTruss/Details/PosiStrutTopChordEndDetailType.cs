namespace LormeNix.ModeledTruss.Details
{
  /// <summary>
  /// Top Chord End Detail Definitions
  /// </summary>
  public enum PosiStrutTopChordEndDetailType : byte
  {
    NoVertical = 0,
    WithVertical = 1,
    PelmetEnd = 2,
    // Read by the truss display properties (part 318) under these names.
    AddAdditionalTopChord,
    None,
  }
}
