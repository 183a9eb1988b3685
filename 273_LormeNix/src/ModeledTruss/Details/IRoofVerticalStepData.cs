/*
 * Roof vertical step settings: vertical offset, bottom chord adjustment, style, slope method with
 * pitch and run, and a filler flag.
 */
namespace LormeNix.ModeledTruss.Details
{
  public interface IRoofVerticalStepData : ITrussDetailData
  {
    float VerticalOffsetDistance { get; }
    float BottomChordAdjustmentDistance { get; }
    VerticalStepStyle Style { get; }
    VerticalStepSlopeMethod SlopeMethod { get; }
    float Pitch { get; }
    float Run { get; }
    bool IncludeFiller { get; }
  }
}
