/*
 * Records one bearing: its start and end points, contact start and end points, enums for chord
 * connection, support, snap direction and supporting entity, its own Guid, the name and Guids of
 * connecting entities with a list of connection angles, and two release flags. Nothing links
 * ConnectingEntityIds to ConnectionAngles, so equal counts or matching order are left to the code
 * that fills them.
 */
#nullable enable
using System;
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class StructureBearing
    {
        public Point2D? Start { get; set; }
        public Point2D? End { get; set; }
        public Point2D? ContactStart { get; set; }
        public Point2D? ContactEnd { get; set; }
        public TrussConnectionChordType? ChordConnectionType { get; set; }
        public SupportType? SupportType { get; set; }
        public SnapDirection? SnapDirection { get; set; }
        public SupportingEntityType? SupportingEntityType { get; set; }
        public Guid? Id { get; set; }
        public string? ConnectingEntityName { get; set; }
        public List<Guid>? ConnectingEntityIds { get; set; }
        public List<float>? ConnectionAngles { get; set; }
        public bool? IsReleasedBearing { get; set; }
        public bool? IsReleasedAtWall { get; set; }

        public StructureBearing()
        {
        }

        /// <summary>
        /// Stores all fourteen arguments without checks, and both lists are kept by reference.
        /// Start, End, ContactStart and ContactEnd share the Point2D type, so positional mix-ups
        /// compile.
        /// </summary>
        public StructureBearing(
            Point2D? start,
            Point2D? end,
            Point2D? contactStart,
            Point2D? contactEnd,
            TrussConnectionChordType? chordConnectionType,
            SupportType? supportType,
            SnapDirection? snapDirection,
            SupportingEntityType? supportingEntityType,
            Guid? id,
            string? connectingEntityName,
            List<Guid>? connectingEntityIds,
            List<float>? connectionAngles,
            bool? isReleasedBearing,
            bool? isReleasedAtWall)
        {
            Start = start;
            End = end;
            ContactStart = contactStart;
            ContactEnd = contactEnd;
            ChordConnectionType = chordConnectionType;
            SupportType = supportType;
            SnapDirection = snapDirection;
            SupportingEntityType = supportingEntityType;
            Id = id;
            ConnectingEntityName = connectingEntityName;
            ConnectingEntityIds = connectingEntityIds;
            ConnectionAngles = connectionAngles;
            IsReleasedBearing = isReleasedBearing;
            IsReleasedAtWall = isReleasedAtWall;
        }
    }
}
