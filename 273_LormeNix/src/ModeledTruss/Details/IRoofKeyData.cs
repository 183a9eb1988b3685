/*
 * Roof key settings: key height and offset, ribbon and gap. Vertical, bottom chord cut and block
 * counts are kept separately for the top and bottom key.
 */
namespace LormeNix.ModeledTruss.Details
{
  public interface IRoofKeyData : ITrussDetailData
  {
    float KeyHeight { get; }
    float KeyHeightOffset { get; }
    bool CreateKeyRibbon { get; }
    float KeyRibbonThickness { get; }
    float KeyGap { get; }
    int Verticals_TopKey { get; }
    int CutBottomChordBy_TopKey { get; }
    int Verticals_BottomKey { get; }
    int CutBottomChordBy_BottomKey { get; }
    int Blocks_BottomKey { get; }
  }
}
