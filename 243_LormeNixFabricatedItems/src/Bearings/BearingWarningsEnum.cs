namespace LormeNix.Bearings
{
  /// <summary>
  /// The design warnings of a bearing.
  /// </summary>
  public enum BearingWarningsEnum
  {
    NoWarnings = 0
  }
}
