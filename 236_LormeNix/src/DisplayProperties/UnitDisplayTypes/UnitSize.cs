namespace LormeNix.DisplayProperties.UnitDisplayTypes
{
  /// <summary>
  /// Display size scale for units, ordered from smallest to largest.
  /// </summary>
  public enum UnitSize
  {
    Normal,
    Big,
    Huge,
    // The second display format, which the search-and-view connector rows (part 323) give a
    // stiffness; shown at the normal size.
    Format2
  }
}
