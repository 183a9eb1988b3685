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
    // Part 168's names: where it means a value above, the same value; else a new one after them.
    DefaultJustification = Auto,
    // Part 324's inserted verticals: at the truss spacing.
    TrussSpacing,
  }
}
