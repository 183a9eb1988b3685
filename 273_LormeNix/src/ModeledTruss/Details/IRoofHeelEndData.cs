/*
 * Roof heel end settings: detail type, non-end-vertical heel type, vertical and web options and
 * slider length. They include an end offset with the bevel point it is measured from, a reduction
 * distance, the heel member material and a wedge flag. Box gutter, parapet and filler web values
 * complete the set.
 */
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.ModeledTruss.Details
{
  public interface IRoofHeelEndData : IRoofEndDetailData, ITrussDetailData
  {
    RoofHeelEndDetailTypes EndDetailType { get; }
    bool ExtendVertical { get; }
    bool IncludeWeb { get; }
    RoofNonEndVerticalHeelTypes NonEndVerticalHeelType { get; }
    float SliderLength { get; }
    float EndOffsetDistance { get; }
    OffsetFromBevel OffsetFrom { get; }
    float ReductionDistance { get; }
    IMaterial HeelMemberMat { get; }
    bool UseFourSidedWedge { get; }
    float BoxGutterWidth { get; }
    float BoxGutterDepth { get; }
    float ParapetHeight { get; }
    bool RunDiagonalWebThrough { get; }
    bool PlaceBoxGutterFillerWeb { get; }
  }

}
