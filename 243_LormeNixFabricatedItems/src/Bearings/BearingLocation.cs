namespace LormeNix.Bearings
{
  /// <summary>
  /// Where a bearing's point lies along it: in its middle, at its left or at its right edge.
  /// The numbers are those the truss files store (centre 0, left 1, right 2).
  /// </summary>
  public enum BearingLocation
  {
    Middle = 0,
    Left = 1,
    Right = 2,
    // Read by the job conversion (part 287).
    Center = Middle,
    TopChordOnly = 3,
    BottomChordOnly = 4,
    // Part 189's names (the North American truss helper), each a new value after the ones above.
    HeelJoint = 5,
    TailJoint = 6,
  }
}
