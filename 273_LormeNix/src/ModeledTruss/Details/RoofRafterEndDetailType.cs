/*
 * Rafter end cut choices; Angle pairs with the Angle value on rafter end data.
 */
namespace LormeNix.ModeledTruss.Details
{
  public enum RoofRafterEndDetailType
  {
    Plumb,
    Level,
    Angle
  }
}
