/*
 * Byte-backed end detail choices, values 0 to 3, read by the strut-style roof end data.
 */
namespace LormeNix.ModeledTruss.Details
{
  public enum PosiStrutRoofBottomChordEndDetailTypes : byte
  {
    NoRibbon = 0,
    Ribbon = 1,
    FireCut = 2,
    BoxGutterParapet = 3,
  }
}
