namespace LormeNix.DisplayProperties.UnitDisplayTypes
{
  /// <summary>
  /// Display size scale for units, ordered from smallest to largest.
  /// </summary>
  public enum UnitSize
  {
    Normal,
    Big,
    Huge
  }
}
