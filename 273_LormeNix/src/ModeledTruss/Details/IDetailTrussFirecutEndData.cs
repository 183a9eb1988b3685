/*
 * Fire-cut end settings: cut offset, an optional extra bottom chord with its length, an added
 * vertical, and the top chord square cut and extension.
 */
namespace LormeNix.ModeledTruss.Details
{
  public interface IDetailTrussFirecutEndData : ITrussDetailData
  {
    float FireCutOffset { get; }

    bool AddAdditionalBottomChord { get; }
    float AdditionalBottomChordLength { get; }

    bool AddVerticalToFirecut { get; }

    bool SquareCutTopChordOfFirecut { get; }
    float TopChordExtension { get; }
  }
}
