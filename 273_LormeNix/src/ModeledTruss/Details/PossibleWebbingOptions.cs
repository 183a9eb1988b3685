namespace LormeNix.ModeledTruss.Details
{
  /// <summary>
  /// Sets what is placed over a bottom chord bearing; None places nothing.
  /// </summary>
  public enum PossibleWebbingOptions
  {
    IncludeWeb,
    IncludeVertical,
    None
  }
}
