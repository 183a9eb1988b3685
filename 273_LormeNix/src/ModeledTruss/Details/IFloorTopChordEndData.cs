/*
 * Top chord end data for floors, adding which FloorTopChordEndDetailType applies.
 */
namespace LormeNix.ModeledTruss.Details
{
  public interface IFloorTopChordEndData : IDetailTrussTopChordEndData, ITrussDetailData
  {
    FloorTopChordEndDetailType TopChordEndDetail { get; }
  }

}
