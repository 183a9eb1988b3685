/*
 * Read-only settings for a truss end that bears on the top chord. They cover the analytical design
 * choice, bearing gap, blocking, end verticals, the first panel's webbing and an optional
 * additional top chord. Bottom chord extension and pelmet end values complete the set.
 */
using LormeNix.Defaults;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.ModeledTruss.Details
{
  public interface IDetailTrussTopChordEndData : ITrussDetailData
  {
    AnalyticalDesignMethodEndChoice AnalyticalDesignMethodEnd { get; }
    float BearingGap { get; }
    bool IncludeBlock { get; }
    IMaterial BlockMaterial { get; }
    float BottomChordHoldBack { get; }
    int EndVerticals { get; }
    int CutBottomChordByVerticals { get; }
    bool DoubleWeb { get; }
    bool IncludeVertAtEndOfFirstWeb { get; }
    bool FirstPanelWithFortyFiveDegreeWeb { get; }

    bool FirstPanelHasWebbing { get; }
    bool AddAdditionalTopChord { get; }
    int AdditionalTopChordPly { get; }
    /// <summary>
    /// Automatic and fixed values come in pairs here: AutoCalculateAdditionalTopChordLength beside
    /// AdditionalTopChordLength, and AutoCalculateBlockCount beside NumberOfBlocks.
    /// </summary>
    bool AutoCalculateAdditionalTopChordLength { get; }
    bool AutoTrimAdditionalTC { get; }
    float AdditionalTopChordLength { get; }
    bool AddAdditionalTopChordEndVertical { get; }
    bool HasEndVertical { get; }
    bool AutoCalculateBlockCount { get; }
    int NumberOfBlocks { get; }
    bool SpecifyBlockMaterial { get; }
    bool BottomChordExtensionRequired { get; }
    float BottomChordExtensionValue { get; }
    /// <summary>
    /// The Pelmet-prefixed values sit beside a PelmetEnd member found in FloorTopChordEndDetailType
    /// and PosiStrutTopChordEndDetailType.
    /// </summary>
    float PelmetEndBottomChordOffset { get; }
    float PelmetEndBottomChordHoldBack { get; }

    int PelmetEndNumberOfFullVerticals { get; }
    float PelmetEndFullVerticalOffset { get; }
    bool CutLowerTCToVertical { get; }
  }

}
