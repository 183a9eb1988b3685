/*
 * Rafter heel end data: heel detail and non-end-vertical heel types, and an optional kicker web
 * with its offset and angle.
 */
namespace LormeNix.ModeledTruss.Details
{
  public interface IRoofRafterHeelEndData : IRoofEndDetailData, ITrussDetailData 
  {
    RoofHeelEndDetailTypes EndDetailType { get; }
    RoofNonEndVerticalHeelTypes NonEndVerticalHeelType { get; }
    bool AddKickerWeb { get; }
    float KickerWebOffset { get; }
    float KickerWebAngle { get; }

  }
}
