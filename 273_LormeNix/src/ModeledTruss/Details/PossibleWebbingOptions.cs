namespace LormeNix.ModeledTruss.Details
{
  /// <summary>
  /// Sets what is placed over a bottom chord bearing; None places nothing.
  /// </summary>
  public enum PossibleWebbingOptions
  {
    IncludeWeb,
    IncludeVertical,
    None,
    // Read by the truss display properties (part 318) under these names.
    ChairPreferred,
    EitherAllowed,
    FullOppositeBearing,
    No,
    NoWebbingAllowed,
    SeatingOnly,
    // Part 004's outlooker truss: as the model gives it.
    Model,
  }
}
