/*
 * Heel types read by roof heel, rafter heel and reduction details.
 */
namespace LormeNix.ModeledTruss.Details
{
  public enum RoofNonEndVerticalHeelTypes
  {
    Standard,
    Girder,
    Birdsmouth,
    TaperCut,
    ButterflyCut,
  }
}
