/*
 * Settings for a top chord step on a floor truss. They give its type (none, ribbon or sloped),
 * ribbon depth and widths, vertical counts, and short chord, overlap and extension lengths. Many
 * of these come in Inner and Outer pairs. IsLeftDetail, IsNearTrussEnd, StepDropDistance, Pitch
 * and StepLength place and size the step itself.
 */
namespace LormeNix.ModeledTruss.Details
{
  public interface IFloorTopChordStepDetailData : IDetailTrussTopChordStepData, ITrussDetailData
  {
    FloorTopChordStepDetailType DetailType { get; }
    float RibbonDepth { get; }
    float InnerRibbonWidth { get; }
    float OuterRibbonWidth { get; }
    int FullVerticals { get; }
    int Verticals { get; }
    int InnerVerticals { get; }
    int OuterVerticals { get; }
    int InnerCutShortTopChordByVerticals { get; }
    int OuterCutShortTopChordByVerticals { get; }
    float AdditionalChordLength { get; }
    float InnerOverlapDistance { get; }
    float OuterOverlapDistance { get; }
    float InnerShortChordLength { get; }
    float OuterShortChordLength { get; }
    float VerticalWebOffset { get; }
    float ChordExtensionBeyondVerticals { get; }
    bool IsNearTrussEnd { get; }
    float StepDropDistance { get; }
    float Pitch { get; }
    float StepLength { get; }
    bool IsLeftDetail { get; }
  }
}
