/*
 * Settings for an interior support on the top chord: an optional additional top chord and its ply
 * count, verticals on each side of the support, bearing gap, a continuous bottom chord flag, field
 * cut, and blocking with optional material.
 */
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.ModeledTruss.Details
{
  public interface IDetailTrussTopChordIntermediateData : ITrussDetailData
  {
    bool AddAdditionalTopChord { get; }
    int AdditionalTopChordPly { get; }
    int VerticalsLeftOfSupport { get; }
    int VerticalsRightOfSupport { get; }
    float BearingGap { get; }
    bool ContinuousBottomChord { get; }
    bool CutInField { get; }
    bool IncludeBlock { get; }
    IMaterial BlockMaterial { get; }
    bool SpecifyBlockMaterial { get; }
  }

}
