namespace LormeNix.ModeledTruss.Details
{
  /// <summary>
  /// Full runs the extra vertical its whole length; Overlap joins it by an overlap distance.
  /// </summary>
  public enum AdditionalVerticalStyleType
  {
    Full,
    Overlap,
    // The beam pocket's styles (part 318): no extra vertical, and a filler joined by an overlap.
    NotIncluded,
    OverlapFiller,
    // Read by the truss display properties (part 318) under these names.
    BothSidesOfHalfTruss,
    FullTruss,
    OverlapNone,
  }
}
