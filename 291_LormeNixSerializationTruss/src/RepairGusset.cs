/*
 * Holds one gusset repair as a flat set of settable properties: identity and damage links, outline
 * and placement geometry, offsets and justification, load sharing, sizing and upgrade choices, and
 * the resulting status, notes, connections and members. Every value-type property is nullable, so
 * an unset value stays null instead of reading as zero or false. An instance is filled in one of
 * two ways: through the setters after the empty constructor, or all at once through the positional
 * constructor. Neither path validates or derives anything, and no property depends on another.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Sealed, so no subclass can change this shape. RepairPartList keeps instances of it in its
    /// RepairGussets list.
    /// </summary>
    public sealed class RepairGusset
    {
        public Guid? ID { get; set; }
        public int? RepairID { get; set; }
        public int? DamageGroupId { get; set; }
        /// <summary>
        /// DamageIds holds Guid values while DamageGroupId above is an int; both are stored as
        /// given with no check that they agree.
        /// </summary>
        public List<Guid> DamageIds { get; set; }
        /// <summary>
        /// Polygon and the reference points below are Point2D values stored as supplied; nothing
        /// here checks that the polygon is non-empty or closed.
        /// </summary>
        public List<Point2D> Polygon { get; set; }
        public float? Angle { get; set; }
        public string ExternalLabel { get; set; }
        public bool? IsStructural { get; set; }
        public int? AllowedPartNumber { get; set; }
        public bool? SingleLayer { get; set; }
        public float? Width { get; set; }
        public float? Length { get; set; }
        public List<int> JointIDs { get; set; }
        public Point2D RefPoint1 { get; set; }
        public Point2D RefPoint2 { get; set; }
        public Point2D Origin { get; set; }
        public float? HorizOffset { get; set; }
        public float? VertOffset { get; set; }
        public bool? UseOrthogonalOffset { get; set; }
        public RepairLateralJustification? LateralJustification { get; set; }
        public RepairMedialJustification? MedialJustification { get; set; }
        public float? PercentSharedLoad { get; set; }
        public float? MinPercentSharedLoad { get; set; }
        public RepairLineType? RepairLineDefinition { get; set; }
        public RepairApplicationFace? ApplicationFace { get; set; }
        public Guid? SheathingID { get; set; }
        public RepairSize? SizeDetermination { get; set; }
        public bool? UsePresetSizes { get; set; }
        /// <summary>
        /// UpgradePriority and the three UpgradeOption flags have the same types as
        /// RepairOptions.Order, CheckGrainDirection, IncrementMaterial and DoubleLayer; no code in
        /// this class copies values between them.
        /// </summary>
        public List<GussetUpgrade> UpgradePriority { get; set; }
        public bool? UpgradeOption_CheckGrainDirection { get; set; }
        public bool? UpgradeOption_IncrementMaterial { get; set; }
        public bool? UpgradeOption_DoubleLayer { get; set; }
        public float? MaxCSI { get; set; }
        public int? MaxCSILC { get; set; }
        public RepairStatus? RepairStatus { get; set; }
        /// <summary>
        /// FailureNotes, Connections and AssociatedMembers stay null when not supplied, so code
        /// that enumerates them must check for null first.
        /// </summary>
        public List<string> FailureNotes { get; set; }
        public List<RepairConnection> Connections { get; set; }
        public List<Member> AssociatedMembers { get; set; }

        /// <summary>
        /// Leaves every property null so the object can be built empty and filled through its
        /// setters.
        /// </summary>
        public RepairGusset()
        { }

        /// <summary>
        /// Takes one argument per property in declaration order. Many neighbouring parameters share
        /// a type: Width and Length, HorizOffset and VertOffset, and PercentSharedLoad and
        /// MinPercentSharedLoad are all float?. Swapping two of them still compiles and silently
        /// stores the wrong values.
        /// </summary>
        public RepairGusset(Guid? id, int? repairID, int? damageGroupId, List<Guid> damageIds,
                            List<Point2D> polygon, float? angle, string externalLabel,
                            bool? isStructural, int? allowedPartNumber, bool? singleLayer,
                            float? width, float? length, List<int> jointIDs, Point2D refPoint1,
                            Point2D refPoint2, Point2D origin, float? horizOffset, float? vertOffset,
                            bool? useOrthogonalOffset, RepairLateralJustification? lateralJustification,
                            RepairMedialJustification? medialJustification, float? percentSharedLoad,
                            float? minPercentSharedLoad, RepairLineType? repairLineDefinition,
                            RepairApplicationFace? applicationFace, Guid? sheathingID,
                            RepairSize? sizeDetermination, bool? usePresetSizes, List<GussetUpgrade> upgradePriority,
                            bool? upgradeOption_CheckGrainDirection, bool? upgradeOption_IncrementMaterial,
                            bool? upgradeOption_DoubleLayer, float? maxCSI, int? maxCSILC, RepairStatus? repairStatus,
                            List<string> failureNotes, List<RepairConnection> connections, List<Member> associatedMembers)
        {
            // Lists are stored by reference, so later changes to a caller's list also show up in
            // this object.
            ID = id;
            RepairID = repairID;
            DamageGroupId = damageGroupId;
            DamageIds = damageIds;
            Polygon = polygon;
            Angle = angle;
            ExternalLabel = externalLabel;
            IsStructural = isStructural;
            AllowedPartNumber = allowedPartNumber;
            SingleLayer = singleLayer;
            Width = width;
            Length = length;
            JointIDs = jointIDs;
            RefPoint1 = refPoint1;
            RefPoint2 = refPoint2;
            Origin = origin;
            HorizOffset = horizOffset;
            VertOffset = vertOffset;
            UseOrthogonalOffset = useOrthogonalOffset;
            LateralJustification = lateralJustification;
            MedialJustification = medialJustification;
            PercentSharedLoad = percentSharedLoad;
            MinPercentSharedLoad = minPercentSharedLoad;
            RepairLineDefinition = repairLineDefinition;
            ApplicationFace = applicationFace;
            SheathingID = sheathingID;
            SizeDetermination = sizeDetermination;
            UsePresetSizes = usePresetSizes;
            UpgradePriority = upgradePriority;
            UpgradeOption_CheckGrainDirection = upgradeOption_CheckGrainDirection;
            UpgradeOption_IncrementMaterial = upgradeOption_IncrementMaterial;
            UpgradeOption_DoubleLayer = upgradeOption_DoubleLayer;
            MaxCSI = maxCSI;
            MaxCSILC = maxCSILC;
            RepairStatus = repairStatus;
            FailureNotes = failureNotes;
            Connections = connections;
            AssociatedMembers = associatedMembers;
        }
    }
}
