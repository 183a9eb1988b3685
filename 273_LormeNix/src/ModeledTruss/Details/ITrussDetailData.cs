namespace LormeNix.ModeledTruss.Details
{
  /// <summary>
  /// The settings of one truss detail (an end, key, pocket, chase, support or custom detail); each
  /// kind of detail data derives from it.
  /// </summary>
  public interface ITrussDetailData
  {
  }
}
