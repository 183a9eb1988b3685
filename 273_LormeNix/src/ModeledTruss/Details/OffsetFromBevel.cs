namespace LormeNix.ModeledTruss.Details
{
  /// <summary>
  /// Reference point used when measuring offsets.
  /// </summary>
  public enum OffsetFromBevel
  {
    BevelStart,
    BevelEnd,
    Ledger,
    // Read by the truss display properties (part 318) under these names.
    None,
  }
}
