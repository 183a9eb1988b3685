/*
 * Collects heel-solving options for both truss ends. Almost every option is nullable, so an option
 * that was never set stays null instead of taking a default. Most options come in Left and Right
 * pairs, alongside a few shared switches, two lumber ID strings, and a setting name with its
 * flags. The full constructor assigns each of its 33 arguments to one property without validation.
 * The empty constructor leaves all of them unset.
 */
namespace LormeNix.Serialization.Truss
{
  public sealed class HeelOptions
  {
    public HeelOptions () { }

    /// <summary>
    /// Order matters here: long runs of bool? and float? parameters sit side by side, so a
    /// misplaced argument still compiles and silently lands in the wrong property.
    /// </summary>
    public HeelOptions (
      HeelSolveOption? heelSolveOption,
      bool? cantileverSingleCut,
      bool? cantileverToBearingEdge,
      bool? singleCutBottomChord,
      bool? leftEndVerticalThroughBottomChord,
      bool? rightEndVerticalThroughBottomChord,
      DefaultHeelType? reinforcementLocation,
      DetailedHeelType? leftHeelType,
      DetailedHeelType? rightHeelType,
      HeelReductionMethod? leftHeelReductionType,
      HeelReductionMethod? rightHeelReductionType,
      bool? solveLeftHeel,
      bool? solveRightHeel,
      float? leftSliderLength,
      float? rightSliderLength,
      float? leftSliderLengthMP,
      float? rightSliderLengthMP,
      float? leftSliderIncrementalValue,
      float? rightSliderIncrementalValue,
      float? leftSliderPct,
      float? rightSliderPct,
      bool? leftSliderByLength,
      bool? rightSliderByLength,
      bool? leftSliderIncrementalIncrease,
      bool? rightSliderIncrementalIncrease,
      bool? globalChangeSliderLen,
      string leftHeelLumberID,
      string rightHeelLumberID,
      bool? endVertsUseWebLumber,
      bool? leftUseFourSidedWedge,
      bool? rightUseFourSidedWedge,
      PersistedPropertiesFlags? settingFlags,
      string settingName)
    {
      // The first argument is named heelSolveOption but is stored in SolveHeels. It is the only
      // parameter whose name differs from its property by more than casing.
      SolveHeels = heelSolveOption;
      CantileverSingleCut = cantileverSingleCut;
      CantileverToBearingEdge = cantileverToBearingEdge;
      SingleCutBottomChord = singleCutBottomChord;
      LeftEndVerticalThroughBottomChord = leftEndVerticalThroughBottomChord;
      RightEndVerticalThroughBottomChord = rightEndVerticalThroughBottomChord;
      // ReinforcementLocation is typed DefaultHeelType, while LeftHeelType and RightHeelType use
      // DetailedHeelType, so the three are not the same kind of value despite the similar names.
      ReinforcementLocation = reinforcementLocation;
      LeftHeelType = leftHeelType;
      RightHeelType = rightHeelType;
      LeftHeelReductionType = leftHeelReductionType;
      RightHeelReductionType = rightHeelReductionType;
      SolveLeftHeel = solveLeftHeel;
      SolveRightHeel = solveRightHeel;
      // Each side has a plain slider length, an MP length, an incremental value and a percentage.
      // The ByLength and IncrementalIncrease flags further down hold per-side choices about them,
      // but nothing in this class enforces any relation between those flags and the values.
      LeftSliderLength = leftSliderLength;
      RightSliderLength = rightSliderLength;
      LeftSliderLengthMP = leftSliderLengthMP;
      RightSliderLengthMP = rightSliderLengthMP;
      LeftSliderIncrementalValue = leftSliderIncrementalValue;
      RightSliderIncrementalValue = rightSliderIncrementalValue;
      LeftSliderPct = leftSliderPct;
      RightSliderPct = rightSliderPct;
      LeftSliderByLength = leftSliderByLength;
      RightSliderByLength = rightSliderByLength;
      LeftSliderIncrementalIncrease = leftSliderIncrementalIncrease;
      RightSliderIncrementalIncrease = rightSliderIncrementalIncrease;
      GlobalChangeSliderLen = globalChangeSliderLen;
      // The lumber IDs are plain strings, unlike the Guid? IDs in HeelInfo, so null, empty or any
      // other text is stored exactly as given.
      LeftHeelLumberID = leftHeelLumberID;
      RightHeelLumberID = rightHeelLumberID;
      EndVertsUseWebLumber = endVertsUseWebLumber;
      LeftUseFourSidedWedge = leftUseFourSidedWedge;
      RightUseFourSidedWedge = rightUseFourSidedWedge;
      // SettingFlags and SettingName use the same types as the matching pair on
      // IBCBuildingCodeSettings.
      SettingFlags = settingFlags;
      SettingName = settingName;
    }

    public HeelSolveOption? SolveHeels { get; set; }
    public bool? CantileverSingleCut { get; set; }
    public bool? CantileverToBearingEdge { get; set; }
    public bool? SingleCutBottomChord { get; set; }
    public bool? LeftEndVerticalThroughBottomChord { get; set; }
    public bool? RightEndVerticalThroughBottomChord { get; set; }
    public DefaultHeelType? ReinforcementLocation { get; set; }
    public DetailedHeelType? LeftHeelType { get; set; }
    public DetailedHeelType? RightHeelType { get; set; }
    public HeelReductionMethod? LeftHeelReductionType { get; set; }
    public HeelReductionMethod? RightHeelReductionType { get; set; }
    public bool? SolveLeftHeel { get; set; }
    public bool? SolveRightHeel { get; set; }
    public float? LeftSliderLength { get; set; }
    public float? RightSliderLength { get; set; }
    public float? LeftSliderLengthMP { get; set; }
    public float? RightSliderLengthMP { get; set; }
    public float? LeftSliderIncrementalValue { get; set; }
    public float? RightSliderIncrementalValue { get; set; }
    public float? LeftSliderPct { get; set; }
    public float? RightSliderPct { get; set; }
    public bool? LeftSliderByLength { get; set; }
    public bool? RightSliderByLength { get; set; }
    public bool? LeftSliderIncrementalIncrease { get; set; }
    public bool? RightSliderIncrementalIncrease { get; set; }
    public bool? GlobalChangeSliderLen { get; set; }
    public string LeftHeelLumberID { get; set; }
    public string RightHeelLumberID { get; set; }
    public bool? EndVertsUseWebLumber { get; set; }
    public bool? LeftUseFourSidedWedge { get; set; }
    public bool? RightUseFourSidedWedge { get; set; }
    public PersistedPropertiesFlags? SettingFlags { get; set; }
    public string SettingName { get; set; }
  }
}
