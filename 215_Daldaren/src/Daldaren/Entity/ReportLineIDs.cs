// The lines (display switches) of the floor entities that part 186's floor panel and decking
// reports switch on and off, and the truss elevation line its truss display draws: written from
// those callers, with only the lines they name. Each line's value is its switch bit (see
// Types.MaskDetail), so each enumeration counts from 0.
namespace Daldaren.Entity
{
  /// <summary>The geometry lines of a floor accessory (family Accessory).</summary>
  public enum AccessoryLineID
  {
    Accessory,
    AccessoryHidden,
    Squashblock,
    InteriorConnector,
    Bracing,
    Header,
    Post,
    PostHidden,
    Plate,
    Block
  }

  /// <summary>The label lines of a floor accessory (family Accessory): its labels, part numbers and design tags.</summary>
  public enum AccessoryLabelLineID
  {
    AccessoryLabel,
    AccessoryPartNumber,
    SquashblockLabel,
    InteriorConnectorLabel,
    BracingLabel,
    HeaderLabel,
    PostLabel,
    PostPartNumber,
    DesignTag,
    DesignTag2,
    DesignTag3,
    PlateLabel,
    BlockLabel
  }

  /// <summary>The lines of the annotation tools (the decking sheets' outlines and the markup shapes and text).</summary>
  public enum AnnotationToolLineID
  {
    DeckingSheetOutline,
    DeckingSheetOutsideIconOutline,
    Text,
    Line,
    Circle,
    Arrow,
    Rectangle,
    Polygon
  }

  /// <summary>The geometry lines of a floor container's panel (family FloorPanel): object blocks, stacking boxes and markers, joists.</summary>
  public enum FCLineID
  {
    ObjectBlocks,
    ObjectBlocks2,
    FCStackingTrussBox,
    FCStackingOtherPanelBox,
    FCStackingObjectBox,
    FCStackingCrossTrussBox,
    FCStackingMaterialMarker,
    FloorJoists
  }

  /// <summary>The label lines of a floor container's panel (family FloorPanel).</summary>
  public enum FCLabelsLineID
  {
    FloorPanelLinePartNumbers,
    ObjectBlockTagPartNames,
    FloorJoistLabels,
    FloorJoistLabels2,
    FloorObjectLabels,
    FloorObjectCLabels,
    FloorPlateLabels,
    FloorTrussLabels,
    FloorTrussTagNumber
  }

  /// <summary>The lines of a floor beam (family Beam): the beam, its label and design tag, and its profile's.</summary>
  public enum BeamLineID
  {
    Beam,
    Label,
    DesignTag,
    Profile,
    ProfileLabel,
    ProfileDesignTag
  }

  /// <summary>The lines of an object block: its outline, label and tag.</summary>
  public enum ObjectBlockLineID
  {
    Geometry,
    Label,
    Tag
  }

  /// <summary>The lines of a hatched object: its hatch, outline and fill.</summary>
  public enum HatchObjectsLineID
  {
    Hatch,
    Outline,
    Fill
  }

  /// <summary>The lines of the design disclaimer: its main text, the joists' text and the beams' and accessories' lines.</summary>
  public enum DesignDisclaimerLineID
  {
    MainText,
    JoistText,
    BeamAccLines
  }

  /// <summary>The objects drawn from the levels above and below (family ObjectsAboveBelow).</summary>
  public enum ObjectsAboveBelowLineID
  {
    Above,
    Below
  }

  /// <summary>The lines of a material web: the web and its label.</summary>
  public enum MaterialWebLineID
  {
    Web,
    Label
  }

  /// <summary>The lines of a manual (user placed) connector (family Connector): its geometry and label.</summary>
  public enum ManualConnectorLineIDs
  {
    Geometry,
    Label
  }

  /// <summary>The lines of a joist: its members, and those hidden from the view.</summary>
  public enum JoistLineID
  {
    Members,
    HiddenMembers
  }

  /// <summary>The lines of a cross section marker: the section and its label.</summary>
  public enum CrossSectionLineID
  {
    Section,
    Label
  }

  /// <summary>The lines of a truss elevation that part 186's truss display draws: the engineering callouts' dead zones.</summary>
  public enum TrussElevationLineID
  {
    ENGINEERING_CALLOUT,
    // The truss design drawing's jigging origin mark and the analog's fixed joints.
    JiggingOrigin,
    JointsFixed,
    // The analog's joints and members, and the joints' numbers.
    AnalogJoints,
    AnalogMembers,
    JointLabels,
    MemberLabels,
    // The repair scab entity's name for the member labels.
    MembersLabel = MemberLabels
  }
}
