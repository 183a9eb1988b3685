/*
 * Interior peak data: whether the peak is on the bottom chord, and its style.
 */
namespace LormeNix.ModeledTruss.Details
{
  public interface IRoofInteriorPeakData : ITrussDetailData
  {
    bool IsBottomChord { get; }
    InteriorPeakStyle PeakStyle { get; }
  }
}
