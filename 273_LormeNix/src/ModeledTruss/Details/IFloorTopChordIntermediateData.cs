namespace LormeNix.ModeledTruss.Details
{
  /// <summary>
  /// The settings of a floor truss's detail at an interior support under the top chord.
  /// </summary>
  public interface IFloorTopChordIntermediateData : ITrussDetailData
  {
    bool AddAdditionalTopChord { get; }
    int AdditionalTopChordPly { get; }
    float BearingGap { get; }
    LormeNix.MaterialManagement.BusinessInterfaces.IMaterial BlockMaterial { get; }
    bool ContinuousBottomChord { get; }
    bool CutInField { get; }
    bool IncludeBlock { get; }
    bool SpecifyBlockMaterial { get; }
    int VerticalsLeftOfSupport { get; }
    int VerticalsRightOfSupport { get; }
  }
}
