namespace LormeNix.ModeledTruss.Details
{
  /// <summary>
  /// Square or plumb cut for vertical members.
  /// </summary>
  public enum MemberOrientationType
  {
    Square,
    Plumb
  }
}
