namespace LormeNix.ModeledTruss.Details
{
  /// <summary>
  /// Square or plumb cut for vertical members.
  /// </summary>
  public enum MemberOrientationType
  {
    Square,
    Plumb,
    // Read by the truss display properties (part 318) under these names.
    OnEdge,
    Offset,
  }
}
