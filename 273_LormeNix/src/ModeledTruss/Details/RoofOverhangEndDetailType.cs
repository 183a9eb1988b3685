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
    // Part 168's names: where it means a value above, the same value; else a new one after them.
    Birdsmouth = 4,
    DoublePlumbCutDetail = 5,
    FourWaySlopeDetail = 6,
    PitchWithPlumbCutDetail = 7,
    TOE = 8,
    // Read by the truss display properties (part 318) under these names.
    DoubleCut,
    SquareIn,
  }
}
