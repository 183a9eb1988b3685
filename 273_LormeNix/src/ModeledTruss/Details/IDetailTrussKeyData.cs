/*
 * Key detail settings: whether a key ribbon is made, its thickness, the key gap and the top
 * bearing condition.
 */
namespace LormeNix.ModeledTruss.Details
{
  public interface IDetailTrussKeyData : ITrussDetailData
  {
    bool CreateKeyRibbon { get; }
    float KeyRibbonThickness { get; }
    float KeyGap { get; }
    TopKeyBearing TopKeyBearingCondition { get; }
  }

}
