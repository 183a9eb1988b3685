namespace LormeNix.Bearings
{
  /// <summary>
  /// The symbol type of a bearing, numbered as its BearingSymbol (AlmedexBearing hands the one
  /// on as the other). Its named values come with the parts that read them.
  /// </summary>
  public enum BearingSymbolTypeEnum
  {
  }
}
