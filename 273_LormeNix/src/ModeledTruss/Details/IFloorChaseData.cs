namespace LormeNix.ModeledTruss.Details
{
  /// <summary>
  /// The settings of a chase (an open panel for services) in a floor truss.
  /// </summary>
  public interface IFloorChaseData : ITrussDetailData
  {
  }
}
