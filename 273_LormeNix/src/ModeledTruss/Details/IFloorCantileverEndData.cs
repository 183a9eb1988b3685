/*
 * Holds one value for a floor cantilever end, the number of backspan support verticals.
 */
namespace LormeNix.ModeledTruss.Details
{
  public interface IFloorCantileverEndData
  {
    int BackspanSupportVerticals { get; }
  }
}
