namespace LormeNix.ModeledTruss.Details
{
  /// <summary>
  /// The explicit byte values keep each member's number fixed if members are reordered.
  /// </summary>
  public enum FloorEndDetailType : byte
  {
    TopRibbon = 0,
    BottomRibbon = 1,
    DoubleRibbon = 2,
    NoRibbon = 3,
    FireCut = 4,
    TrimmableEnd = 5,
    RafterCut = 6,
    BCHoldback = 7,
    // Part 168's names: where it means a value above, the same value; else a new one after them.
    CutEnd = 8,
    RipFCEnd = 9,
  }

  /// <summary>
  /// Explicit byte values; these names match PosiStrutTopChordEndDetailType.
  /// </summary>
  public enum FloorTopChordEndDetailType : byte
  {
    NoVertical = 0,
    WithVertical = 1,
    PelmetEnd = 2,
  }

  public enum FloorTopChordStepDetailType : byte
  {
    None = 0,
    Ribbon = 1,
    Sloped = 2,
  }

  /// <summary>
  /// Each member's explicit byte value stays fixed if members are reordered.
  /// </summary>
  public enum FloorEndTrimmableMaterialType : byte
  {
    Trimfit16 = 0,
    IJoist16 = 1,
    IJoist18 = 2,
    IJoist30 = 3,
    SolidSawn2x12 = 4,
    SolidSawn2x10 = 5,
    SolidSawn2x6 = 6,
    SolidSawn2x8 = 7,
    SolidSawn2x10WithVerticalWeb = 8,
    SolidSawn2x12WithVerticalWeb = 9,
  }
}
