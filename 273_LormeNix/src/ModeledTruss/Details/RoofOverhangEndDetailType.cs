namespace LormeNix.ModeledTruss.Details
{
  /// <summary>
  /// How the end of an overhang is cut.
  /// </summary>
  public enum RoofOverhangEndDetailType
  {
    Square,
    Plumb,
    Level,
    SquareInOrDoubleCut,
  }
}
