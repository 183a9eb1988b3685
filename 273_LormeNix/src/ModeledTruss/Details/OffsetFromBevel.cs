namespace LormeNix.ModeledTruss.Details
{
  /// <summary>
  /// Reference point used when measuring offsets.
  /// </summary>
  public enum OffsetFromBevel
  {
    BevelStart,
    BevelEnd,
    Ledger
  }
}
