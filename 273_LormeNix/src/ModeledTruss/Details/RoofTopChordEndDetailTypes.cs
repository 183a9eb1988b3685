/*
 * Top chord end choices for roof top chord end data, numbered 0 to 2 by default.
 */
namespace LormeNix.ModeledTruss.Details
{
  public enum RoofTopChordEndDetailTypes
  {
    LedgerPocket,
    CutOut,
    None,
  }
}
