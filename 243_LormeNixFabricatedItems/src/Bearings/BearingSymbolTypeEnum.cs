namespace LormeNix.Bearings
{
  /// <summary>
  /// The symbol type of a bearing, numbered as its BearingSymbol (AlmedexBearing hands the one
  /// on as the other). Its named values come with the parts that read them.
  /// </summary>
  public enum BearingSymbolTypeEnum
  {
    // Read by part 108 (connection design of a truss's hangers).
    Concentrated,
    Concentrated4Pt,
    Uniform,
    Pad,
    Veneer__Bearing_Sw_,
    Hold_Down_Bearing_Sw_,
  }
}
