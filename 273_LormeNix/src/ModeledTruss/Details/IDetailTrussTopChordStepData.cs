namespace LormeNix.ModeledTruss.Details
{
  /// <summary>
  /// The settings of a step in a truss's top chord.
  /// </summary>
  public interface IDetailTrussTopChordStepData : ITrussDetailData
  {
  }
}
