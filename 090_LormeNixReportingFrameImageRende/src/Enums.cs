/*
 * Enumerations shared by the frame renderer for layers, pens, fonts, joint kinds, extremities,
 * dimension directions and drawing modes. LayerType, PenList and ExtremityType each end with a
 * member whose value equals the number of members before it.
 */
namespace LormeNix.Reporting.FrameImageRenderer
{
  internal enum AnalogPointStyle
  {
    Chord,
    Bearing,
    Lead
  }

  internal enum BackgroundMode
  {
    Opaque,
    Transparent
  }

  internal enum ContactEdgeType
  {
    Member,
    Bearing
  }

  internal enum DeviceCapsProperty
  {
    HorizontalResolution = 0,
    VerticalResolution   = 1,
    HorizontalSize       = 2,
    VerticalSize         = 3,
    Technology           = 4
  }

  internal enum DimensionDirection
  {
    Horizontal = 0,
    Vertical   = 1,
    /// <summary>
    /// Unknown and the members after it are numbered implicitly from Vertical, so Unknown is 2 and
    /// PlateOffset is 9. Inserting a member shifts every later value.
    /// </summary>
    Unknown,
    Eaves,
    Level,
    HeelHeightLeft,
    HeelHeightRight,
    CrossDimension,
    TrimmedRoomWidth,
    PlateOffset
  }

  internal enum DrawingItemType
  {
    NoItem      = 0,
    Rectangle   = 1,
    XRectangle  = 2,
    /// <summary>
    /// Gap takes the value 3 because it follows XRectangle = 2.
    /// </summary>
    Gap
  }

  internal enum ExternalEdge
  {
    Unknown = 0,
    Left    = 1,
    Right   = 2
  }

  internal enum ExtremeDiagramPoint
  {
    LeftMost           = 0,
    RightMost          = 1,
    TopMost            = 2,
    BottomMost         = 3,
    LeftMostOusideWall = 4,
    RightMostOutsideWall = 5
  }

  internal enum ExtremityType
  {
    Leftmost      = 0,
    Rightmost     = 1,
    Topmost       = 2,
    Bottommost    = 3,
    OffsetAbove   = 4,
    OffsetBelow   = 5,
    Closest       = 6,
    Furthest      = 7,
    /// <summary>
    /// MaxExtremityType, 8, equals the count of the eight real members 0 to 7.
    /// </summary>
    MaxExtremityType = 8
  }

  internal enum FontList
  {
    Standard = 0,
    Scale    = 1
  }

  /// <summary>
  /// The explicit values are listed out of numeric order and leave 0 and 6 to 9 unused, so
  /// default(JointType) is not a named member. The order of the explicit lines does not change
  /// their values.
  /// </summary>
  internal enum JointType
  {
    SingleWeb = 4,
    VerticalWeb = 10,
    EndVertical = 15,
    HorizontalTopChord = 14,
    Wall = 11,
    Bearing = 16,
    End = 3,
    MultiWeb = 1,
    BentSplice = 2,
    Splice = 5,
    Apex = 18,
    Nib = 17,
    // and now for the extras...
    TopBottom = 12,
    Collar = 13,
    FieldSplice = 19,
    /// <summary>
    /// Peak follows FieldSplice = 19, so it is 20. The implicit members after it run on to Cripple
    /// = 34, and moving any of them renumbers the rest.
    /// </summary>
    Peak,
    USP,
    WebWeb,
    HorizontalWeb,
    USPVertical,
    USPSingleWeb,
    USPMultiWeb,
    USPEndVertical,
    HorizontalWebEnd,
    Haunch,
    USPEnd,
    Saheel,
    StackSplice,
    Any,
    Cripple
  }

  internal enum LayerType
  {
    Default,
    MemberLabels,
    Members,
    Plates,
    Labels,
    Bearings,
    Angles,
    Analogs,
    Dimensions,
    Moments,
    LoadCases,
    Forces,
    Deflections,
    WebBracing,
    ChevronBracing,
    RafterBracing,
    Annotations,
    Notes,
    Shear,
    JigPoints,
    Hangers,
    JackVariants,
    ScrewValues,
    ScabConnections,
    Plywood,
    Outline,
    MomentConnections,
    Accidents,
    Boards,
    NailConnections,
    LoadDiagram,
    /// <summary>
    /// NumberOfLayers is 31, which equals the count of the layers Default to LoadDiagram. A new
    /// layer added before it raises this value by one.
    /// </summary>
    NumberOfLayers
  }

  internal enum LogCategory
  {
    GlobalMarker,
    DimensionPoint
  }

  internal enum MappingMode
  {
    Text         = 0,
    LowMetric    = 1,
    HighMetric   = 2,
    LowEnglish   = 3,
    HighEnglish  = 4,
    Twips        = 5,
    Isotropic    = 6,
    Anisotropic  = 7
  }

  internal enum ObjectLine
  {
    LongTop      = 0,
    LongBottom   = 1,
    ShortTop     = 2,
    ShortBottom  = 3
  }

  internal enum PenList
  {
    Main          = 0,
    Dimension     = 1,
    Timber        = 2,
    Plate         = 3,
    Bracing       = 4,
    Bearing       = 5,
    Analog        = 6,
    Node          = 7,
    AnalogFixity  = 8,
    FailureLine   = 9,
    /// <summary>
    /// MaxPenList, 10, equals the number of pens numbered 0 to 9.
    /// </summary>
    MaxPenList    = 10
  }
  
  internal enum RakedPosition
  {
    Inside = 0,
    Outside   = 1
  }

  internal enum Rop2Mode
  {
    CopyPen     = 0,
    NotxOrPen   = 1,
    MaskPen     = 2
  }
  
  internal enum ShapeDefinition
  {
    RightMono = 0,
    LeftMono  = 1,
    Duo       = 2,
    Unknown   = 3
  }

  internal enum SideInfo
  {
    Both   = 0,
    Top    = 1,
    Bottom = 2
  }

  internal enum StockObject
  {
    GrayBrush    = 0,
    BlackBrush   = 1,
    NullBrush    = 2,
    BlackPen     = 3,
    NullPen      = 4,
    SystemFont   = 5
  }

  internal enum ViewType
  {
    Standard = 0
  }
}
