/*
 * Roof bottom chord bearing support data that holds only the chosen webbing option.
 */
namespace LormeNix.ModeledTruss.Details
{
  public interface IRoofBottomChordBearingSupportData : ITrussDetailData 
  {
    PossibleWebbingOptions WebbingOption { get; }
  }
}
