namespace LormeNix.ModeledTruss.Details
{
  /// <summary>
  /// Auto leaves the placement of interior verticals to be chosen.
  /// </summary>
  public enum InteriorDetailVerticalJustification
  {
    Auto,
    Centre,
    Right,
    Left,
    // Part 324's inserted verticals: at the truss spacing.
    TrussSpacing,
  }
}
