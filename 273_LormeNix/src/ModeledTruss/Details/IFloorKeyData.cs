/*
 * Floor key detail data that also reaches the top chord end and floor end data through its own
 * properties.
 */
namespace LormeNix.ModeledTruss.Details
{
  public interface IFloorKeyData : IDetailTrussKeyData, ITrussDetailData
  {
    IFloorTopChordEndData TopChordEndDetailProps { get; }
    IFloorEndData BottomChordEndDetailProps { get; }

  }
}
