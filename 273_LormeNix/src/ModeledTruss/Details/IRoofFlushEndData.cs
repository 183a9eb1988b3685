/*
 * Roof flush end data, adding only an end offset distance to the shared roof end values.
 */
namespace LormeNix.ModeledTruss.Details
{
  public interface IRoofFlushEndData : IRoofEndDetailData, ITrussDetailData
  {
    float EndOffsetDistance { get; }
  }
}
