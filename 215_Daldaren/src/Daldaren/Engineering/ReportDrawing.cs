using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.DisplayProperties;

namespace Daldaren.Engineering
{
  #region Drawings and Drawing Families
  /// <summary>
  /// Enumerate possible report drawings (End Result Drawings)
  /// </summary>
  public enum ReportDrawingID
  {
    /// <summary>
    /// Main drawing for the output
    /// </summary>
    [LocDisplayName(Strings.ID.OutputDrawing___IDS_OBJECT_OUTPUT_DRAWING)]
    [NoSwitch]
    ReportDrawing,
    /// <summary>
    /// Drawing with hangers and mini pieces
    /// </summary>
    [NoSwitch]
    HangerDrawing,
    /// <summary>
    /// Drawing with Solid wall header information
    /// </summary>
    [NoSwitch]
    SolidWallHeaderDrawing,

    /// <summary>
    /// Drawing with accessories
    /// </summary>
    [NoSwitch]
    AccessoryDrawing,

    /// <summary>
    /// Drawing with hole material
    /// </summary>
    [NoSwitch]
    MaskDrawing,

    /// <summary>
    /// Drawing with actual hole material
    /// </summary>
    [NoSwitch]
    ActualHoleDrawing,

    /// <summary>
    /// Drawing with design hole material
    /// </summary>
    [NoSwitch]
    DesignHoleDrawing,
  }

  /// <summary>
  /// Gives family names for Output Drawing, when to draw load points and when not.
  /// </summary>
  [System.Obsolete("Please use FamilyType.MemberReports instead")]
  public enum ReportDrawingFamily
  {
    /// <summary>
    /// All drawings where load labels are to be drawn where and when load labels are calculated.
    /// </summary>
    [ValidViewType(Daldaren.Shared.ViewType.ElevationView | Daldaren.Shared.ViewType.Drawing)]
    ReportDrawing,
  }

  /// <summary>
  /// Identifiers for the dimension lines of report drawings. NoSwitch marks each one as having no
  /// display switch, so there is no on/off toggle for it.
  /// </summary>
  public enum ReportDrawingDimensionsID
  {
    /// <summary>
    /// Members are numbered implicitly from 0 in declaration order, so reordering them or inserting
    /// one shifts every later value.
    /// </summary>
    [NoSwitch]
    DimensionHeight,
    [NoSwitch]
    DimensionLength,
    [NoSwitch]
    DimensionBearingToBearing,
    [NoSwitch]
    DimensionBearingToEnd,
  }

  /// <summary>
  /// Gives family names for Output Drawing Load, when to draw load points and when not.
  /// </summary>
  [System.Obsolete("Please use FamilyType.MemberReports instead")]
  public enum ReportDrawingLoadFamily
  {
    /// <summary>
    /// All drawings where load labels are to be drawn where and when load labels are calculated.
    /// </summary>
    [ValidViewType(Daldaren.Shared.ViewType.ElevationView | Daldaren.Shared.ViewType.Drawing)]
    ReportDrawingLoad
  }
  #endregion

  #region Line Drawing
  /// <summary>
  /// Identity of drawing lines of outline report drawings
  /// used by Shear Wall Drawing
  /// </summary>
  public enum WallDesignGroupingLineID
  {
    /// <summary>
    /// Grouping line for a wall panel
    /// </summary>
    [LocDisplayName(Strings.ID.WallDesignGroupingLineID)]
    WallDesignGroupingLineID,
    /// <summary>
    /// Grouping line for a wall panel with a passing design
    /// </summary>
    [LocDisplayName(Strings.ID.WallDesignGroupingLineIDPassed)]
    WallDesignGroupingLineID_Passed,
    /// <summary>
    /// Grouping line for a wall panel with a fail design
    /// </summary>
    [LocDisplayName(Strings.ID.WallDesignGroupingLineIDFailed)]
    WallDesignGroupingLineID_Failed

  }
  #endregion

  #region Load Drawing
  /// <summary>
  /// Identity of drawing lines of outline report drawings
  /// </summary>
  public enum ReportDrawingLoadID
  {
    #region Interface IViewType Implementation
    /// <summary>
    /// Display the output drawing's loads
    /// </summary>
    [LocDisplayName(Strings.ID.OutputDrawingGroupingLine)]
    [NoSwitch]
    ReportDrawingLoad,
    #endregion
  }

#endregion

}
