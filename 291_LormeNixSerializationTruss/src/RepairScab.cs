/*
 * Holds one scab repair: identity and damage links, outline polygon and label, material and
 * ConsiderListID, placement from a reference point and origin with offsets and positions,
 * load-sharing limits, and the resulting status, notes and connections. Value-type properties are
 * nullable, so unset values stay null. Like RepairGusset, it only stores data. It has one
 * reference point instead of two, ParallelOffset and PerpendicularOffset instead of HorizOffset
 * and VertOffset, and LateralPosition and MedialPosition using the same enum types as the gusset's
 * justification properties.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class RepairScab
    {
        public Guid? ID { get; set; }
        public int? RepairID { get; set; }
        public int? DamageGroupId { get; set; }
        /// <summary>
        /// DamageIds holds Guid values while DamageGroupId is an int; the two are stored side by
        /// side with no check that they agree.
        /// </summary>
        public List<Guid> DamageIds { get; set; }
        public List<Point2D> Polygon { get; set; }
        public string Label { get; set; }
        public Guid? MaterialID { get; set; }
        public Guid? ConsiderListID { get; set; }
        /// <summary>
        /// IsStructural, IsOnFlat and IsOnBottomChord are independent nullable flags, and no
        /// combination of them is rejected.
        /// </summary>
        public bool? IsStructural { get; set; }
        public bool? IsOnFlat { get; set; }
        public int? AllowedPartNumber { get; set; }
        public float? Length { get; set; }
        public RepairApplicationFace? ApplicationFace { get; set; }
        public RepairSize? SizeDetermination { get; set; }
        public RepairLineType? RepairLineDefinition { get; set; }
        public Point2D RefPoint1 { get; set; }
        public Point2D Origin { get; set; }
        public bool? IsOnBottomChord { get; set; }
        public float? ParallelOffset { get; set; }
        public float? PerpendicularOffset { get; set; }
        public bool? UseOrthogonalOffset { get; set; }
        public RepairLateralJustification? LateralPosition { get; set; }
        public RepairMedialJustification? MedialPosition { get; set; }
        public float? PercentSharedLoad { get; set; }
        public float? MinPercentSharedLoad { get; set; }
        public float? MaxCSI { get; set; }
        public int? MaxCSILC { get; set; }
        public RepairStatus? RepairStatus { get; set; }
        public List<string> FailureNotes { get; set; }
        public List<RepairConnection> Connections { get; set; }

        /// <summary>
        /// Leaves all properties null so they can be filled through the setters.
        /// </summary>
        public RepairScab()
        { }

        /// <summary>
        /// Arguments are positional, in declaration order. ParallelOffset and PerpendicularOffset,
        /// and PercentSharedLoad, MinPercentSharedLoad and MaxCSI, are adjacent float? parameters,
        /// so a swap compiles unnoticed.
        /// </summary>
        public RepairScab(Guid? id, int? repairID, int? damageGroupId,
                          List<Guid> damageIds, List<Point2D> polygon, string label,
                          Guid? materialID, Guid? considerListID, bool? isStructural,
                          bool? isOnFlat, int? allowedPartNumber, float? length,
                          RepairApplicationFace? applicationFace, RepairSize? sizeDetermination,
                          RepairLineType? repairLineDefinition, Point2D refPoint1, Point2D origin,
                          bool? isOnBottomChord, float? parallelOffset, float? perpendicularOffset,
                          bool? useOrthogonalOffset, RepairLateralJustification? lateralPosition,
                          RepairMedialJustification? medialPosition, float? percentSharedLoad,
                          float? minPercentSharedLoad, float? maxCSI, int? maxCSILC, RepairStatus? repairStatus,
                          List<string> failureNotes, List<RepairConnection> connections)
        {
            // DamageIds, Polygon, FailureNotes and Connections are kept by reference, so each list
            // is shared with the caller.
            ID = id;
            RepairID = repairID;
            DamageGroupId = damageGroupId;
            DamageIds = damageIds;
            Polygon = polygon;
            Label = label;
            MaterialID = materialID;
            ConsiderListID = considerListID;
            IsStructural = isStructural;
            IsOnFlat = isOnFlat;
            AllowedPartNumber = allowedPartNumber;
            Length = length;
            ApplicationFace = applicationFace;
            SizeDetermination = sizeDetermination;
            RepairLineDefinition = repairLineDefinition;
            RefPoint1 = refPoint1;
            Origin = origin;
            IsOnBottomChord = isOnBottomChord;
            ParallelOffset = parallelOffset;
            PerpendicularOffset = perpendicularOffset;
            UseOrthogonalOffset = useOrthogonalOffset;
            LateralPosition = lateralPosition;
            MedialPosition = medialPosition;
            PercentSharedLoad = percentSharedLoad;
            MinPercentSharedLoad = minPercentSharedLoad;
            MaxCSI = maxCSI;
            MaxCSILC = maxCSILC;
            RepairStatus = repairStatus;
            FailureNotes = failureNotes;
            Connections = connections;
        }
    }
}
