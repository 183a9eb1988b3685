/*
 * Tie-down detail data that carries its own TrussDetailType.
 */
namespace LormeNix.ModeledTruss.Details
{
  public interface ITieDownData : ITrussDetailData
  {
    TrussDetailType DetailType { get; }
  }
}
