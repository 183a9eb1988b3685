using System;
using LormeNix.Geometry;

namespace LormeNix.ConnectionDesign.Objects
{
  /// <summary>
  /// <para>HangerConditionType defines the types of conditions a ModelHangerPart object can have.</para>
  /// </summary>
  /// <remarks>
  /// <para>Each type defines the condition against which to compare.</para>
  /// </remarks>
  public enum HangerConditionType
  {
    /// <summary>
    /// Unknown is zero, the value of an uninitialized field, and is not listed among the conditions
    /// a hanger part can carry.
    /// </summary>
    Unknown = 0,
    /// <summary>
    /// TopMount describes a ModelPlate object that has the top mount condition.
    /// </summary>
    TopMount = 1,
    /// <summary>
    /// VerticalWeb describes a ModelHangerPart object that has the vertical web condition.
    /// </summary>
    VerticalWeb = 2,
    /// <summary>
    /// Dimension describes a ModelHangerPart object that has the dimension condition.
    /// </summary>
    Dimension = 3,
    /// <summary>
    /// Span describes a ModelHangerPart object that has the reaction span condition.
    /// </summary>
    Span = 4,
    /// <summary>
    /// Floor describes a ModelHangerPart object that has the floor condition.  
    /// Provisions for Floor change from 85% to 90% when comparing against an attached construct's DoL gravity based ModelReaction object. 
    /// Errors and warnings are appended to attached construct's DoL gravity based ModelReaction object, otherwise the system default DoL gravity based ModelReaction 
    /// object is checked against. Errors and warning are in addition to those reporting hanger overstress found due to normal hanger checks performed for the ModelReaction object.
    /// </summary>
    Floor = 5,
    /// <summary>
    /// Material describes a ModelHangerPart object that has the material condition.
    /// </summary>
    Material = 6,
    /// <summary>
    /// Flush describes a ModelHangerPart object that has the flush condition.
    /// </summary>
    Flush = 7,
    /// <summary>
    /// Note describes a ModelHangerPart object that has the note condition.
    /// </summary>
    /// <remarks>Note: A note is appended to the output without interrupting the program flow.</remarks>
    Note = 8,
    /// <summary>
    /// Plate describes a ModelHangerPart object that has the plate condition.
    /// </summary>
    /// <remarks>
    /// Plate is online if the model is a plated truss; otherwise, the condition fails.
    /// </remarks>
    Plate = 9,
    /// <summary>
    /// Usage  describes a ModelHangerPart object that has the usage condition.
    /// </summary>
    Usage = 10,
    /// <summary>
    /// Reserved describes a ModelHangerPart object that has the reserved condition.
    /// </summary>
    Reserved = 11,
    /// <summary>
    /// StrapLength describes a ModelHangerPart object that has the strap length condition.
    /// </summary>
    /// <remarks>
    /// Strap length is only valid for "Wood" ModelStrap objects. Otherwise, this 
    /// condition fails to prohibit the use of a ModelPlate object in your design.
    /// </remarks>
    StrapLength = 12,
    /// <summary>
    /// Offset describes a ModelHangerPart object that has the hanger offset condition.
    /// </summary>
    Offset = 13,
    /// <summary>
    /// EndVerticalSetbackDistance describes model hanger part that allows hanger placement using a setback distance from construct end vertical.
    /// </summary>
    EndVerticalSetbackDistance = 14,
    /// <summary>
    /// NumberOfCarriedTrussRange describes model hanger part that allows hanger placement using a number of carried truss range.
    /// </summary>
    NumberOfCarriedTrussRange = 15,
    /// <summary>
    /// IJoistSupportRequired describes model hanger part that allows hanger placement when there is an i-joist.
    /// </summary>
    IJoistSupportRequired = 16,

    /// <summary>
    /// AntiSplitPlateDesignExtension describes model hanger part that allows hanger placement for an anti split plate. If one
    /// of these conditions is present then an extra anti split plate
    /// is put in for ply wood and OSB when below threshold, and upgrade to double plate is done when above threshold.
    /// </summary>
    AntiSplitPlateDesignExtension = 17,
    /// <summary>
    /// Values are fixed explicitly because they identify condition kinds. Changing any number would
    /// alter how already stored conditions are read. New kinds belong at the end with the next free
    /// value, as BearingArea, ConstructDepth and ConstructApplicationType follow here.
    /// </summary>
    MinimumOffsetToMemberEnd = 18,
    /// <summary>
    /// Describes hanger condition for bearing area.
    /// </summary>
    BearingArea = 19,
    /// <summary>
    /// Describes hanger condition for construct depth.
    /// </summary>
    ConstructDepth = 20,
    /// <summary>
    /// Describes hanger condition for construct application type.
    /// </summary>
    ConstructApplicationType = 21,
    CalcWebFillerAndStiffenerSupport = 22,
    ConstructGeometry,
    ConstructInternalGeometry,
    ConstructNotAllowed,
    EagleRimBoardStiffenerTest,
    IJoistCapacityTest,
    Unchecked
  }
}
