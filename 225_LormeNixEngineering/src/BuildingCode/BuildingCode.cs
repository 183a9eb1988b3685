using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode.Display;

namespace LormeNix.Engineering.BuildingCode
{
  #region Enums

  #region Design Procedures
  /// <summary>
  /// Solar design procedure choices. The explicit values may be stored, so keep existing numbers
  /// unchanged when adding members.
  /// </summary>
  public enum SolarDesignProcedures
  {
    [LocDisplayName(BuildingCodeStrings.SolarReady)]
    Solar_Ready = 0,

    [LocDisplayName(BuildingCodeStrings.CustomSolar)]
    Custom_Solar = 1,
    // Read by the North American building codes (part 226) under these names.
    DynamicRoofZones,
    LoadedTruss,
    ManualRoofZones,
    NotApplicable,
    Standard,
  }
  #endregion Design Procedures

  #region Roof Install Side
  /// <summary>
  /// Which roof edge the solar layout starts from.
  /// </summary>
  public enum SolarInstallSide
  {
    [LocDisplayName(BuildingCodeStrings.FromLeft)]
    From_Left = 0,

    [LocDisplayName(BuildingCodeStrings.FromRight)]
    From_Right = 1,
    // Read by the North American building codes (part 226) under these names.
    Upper,
  }
  #endregion Roof Install Side

  #region Panel Install Side
  /// <summary>
  /// User_Defined is the only choice here without a matching member in SolarInstallSide.
  /// </summary>
  public enum SolarPanelInstallationMethod
  {
    [LocDisplayName(BuildingCodeStrings.LeftSide)]
    Left_Side = 0,

    [LocDisplayName(BuildingCodeStrings.RightSide)]
    Right_Side = 1,

    [LocDisplayName(BuildingCodeStrings.UserDefined)]
    User_Defined = 2,
    // Read by the North American building codes (part 226) under these names.
    BothSideMono,
    CustomerSpecific,
    Duo,
    Flush,
    None,
  }
  #endregion Panel Install Side

  #region VibrationMethodType
  /// <summary>
  /// Options available for the vibration span
  /// </summary>
  public enum VibrationSpanOptions
  {
        [LocDisplayName(BuildingCodeStrings.Description_Definition_VibrationClearSpan)]
        ClearSpan,
        [LocDisplayName(BuildingCodeStrings.Description_Definition_VibrationDesignSpan)]
        DesignSpan
  }

  /// <summary>
  /// Member kinds that deflection limits are looked up for. Explicit values keep existing numbering
  /// stable if members are reordered.
  /// </summary>
  public enum SolidForDeflection
  {
    Beam = 0,
    RoofBeam = 1,
    Header = 2
  }
  #endregion VibrationMethodType
  #endregion Enums
}
