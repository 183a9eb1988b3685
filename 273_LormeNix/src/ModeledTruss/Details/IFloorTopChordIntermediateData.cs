namespace LormeNix.ModeledTruss.Details
{
  /// <summary>
  /// The settings of a floor truss's detail at an interior support under the top chord.
  /// </summary>
  public interface IFloorTopChordIntermediateData : ITrussDetailData
  {
  }
}
