/*
 * Represents one bearing line as an immutable set of readonly fields fixed in the constructor:
 * geometry, contact points, support settings, connection identity and connection angles. It
 * exposes them through the IMemberBearing members. Because nothing can change after construction,
 * Copy hands back the same instance. StandaloneBearingData produces a shifted copy of the bearing
 * line with upper justification. AreConnectionAnglesEqual treats two angles as equal when they
 * agree within the angle tolerance or differ by π.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.ModeledTruss;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.Bearings;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Truss
{
    /// <summary>
    /// Identical to bearing model but simpler
    /// Represents a bearing line.
    /// It holds geometry rather than two datums.
    /// The geometry is the as built truss geometry.
    /// This means the geometry might have changed since
    /// the last analysis.
    /// It also holds the connecting entity name and id.
    /// It does not hold the connection location and rotation,
    /// because it is not clear what these should be for times when more than one nailer is connected. 
    /// </summary>
    [Serializable]
    public class StructureBearing : IMemberBearing
    {
        private readonly Point2D start;
        private readonly Point2D end;
        private readonly Point2D contactStart;
        private readonly Point2D contactEnd;
        private readonly TrussConnectionChordType chordConnectionType;
        private readonly SupportType supportType = SupportType.Single;
        private readonly SnapDirection snapDirection = SnapDirection.Up;
        private readonly SupportingEntityType supportingEntityType = SupportingEntityType.Wall;
        private readonly Guid id;
        private readonly string connectingEntityName;
        /// <summary>
        /// Stored as the caller's enumerable itself, unlike the angles, which are copied to an
        /// array.
        /// </summary>
        private readonly IEnumerable<Guid> connectingEntityIds;
        private readonly float[] connectionAngles;
        private readonly bool isReleasedBearing;
        private readonly bool isReleasedAtWall;
        public StructureBearing(Point2D start, Point2D end, Point2D contactStart, Point2D contactEnd, TrussConnectionChordType chordConnectionType,
            SupportType supportType, SnapDirection snapDirection, SupportingEntityType supportingEntityType,
            Guid id, string connectingEntityName, IEnumerable<Guid> connectingEntityIds, IEnumerable<float> connectionAngles, bool releasedBearing, bool releasedAtWall)
        {
            this.start = start;
            this.end = end;
            this.contactStart = contactStart;
            this.contactEnd = contactEnd;
            this.chordConnectionType = chordConnectionType;
            this.supportType = supportType;
            this.snapDirection = snapDirection;
            this.supportingEntityType = supportingEntityType;
            this.id = id;
            this.connectingEntityName = connectingEntityName;
            this.connectingEntityIds = connectingEntityIds;
            // ToArray takes a snapshot of the angles; a null argument makes it throw, so the
            // stored array is never null after this constructor.
            this.connectionAngles = connectionAngles.ToArray();
            this.isReleasedBearing = releasedBearing;
            this.isReleasedAtWall = releasedAtWall;
        }

        /// <summary>
        /// Returning the same instance is enough because every field is readonly.
        /// </summary>
        public StructureBearing Copy()
        {
            return this;
        }

        public Point2D ContactStart => contactStart;

        public Point2D ContactEnd => contactEnd;

        public Point2D Start => start;

        public Point2D End => end;

        /// <summary>
        /// Average of the end points' X values, e.g. start.X 2 and end.X 10 give 6.
        /// </summary>
        public float MidX => 0.5f * (start.X + end.X);

        public float MidY => 0.5f * (start.Y + end.Y);

        public TrussConnectionChordType ChordConnectionType => chordConnectionType;

        public SupportType SupportType => supportType;

        public SnapDirection SnapDirection => snapDirection;

        public SupportingEntityType SupportingEntityType => supportingEntityType;

        public Guid ID => id;

        public string ConnectingEntityName => connectingEntityName;

        public IEnumerable<Guid> ConnectingEntityIds => connectingEntityIds;

        public IEnumerable<float> ConnectionAngles => connectionAngles;
        
        public bool IsReleasedBearing => isReleasedBearing;

        public bool IsReleasedAtWall => isReleasedAtWall;

        /// <summary>
        /// Convert to a StandaloneBearingData with an offset
        /// </summary>
        /// <param name="offset">The offset.</param>
        public StandaloneBearingData StandaloneBearingData(Point2D offset)
        {
            // Only start and end are shifted by the offset, e.g. start (1, 1) with offset (2, 3)
            // becomes (3, 4). Justification is always Upper, and contact points, ids and angles
            // are not carried over.
            return new StandaloneBearingData()
            {
                Start = new Point2D(start.X + offset.X, start.Y + offset.Y),
                End = new Point2D(end.X + offset.X, end.Y + offset.Y),
                Justification = Bearings.Justification.Upper,
                SnapDirection = SnapDirection,
                SupportingEntityType = SupportingEntityType,
                SupportType = SupportType
            };
        }

        /// <summary>
        /// A null argument gives false unless the stored angles are null too. Counts must match,
        /// and angles are compared pairwise in order.
        /// </summary>
        public bool AreConnectionAnglesEqual(IEnumerable<float> connectionAnglesFrom)
        {
            if (connectionAnglesFrom == null && connectionAngles == null)
            {
                return true;
            }
            if (connectionAnglesFrom != null && connectionAngles != null && connectionAnglesFrom.Count() == connectionAngles.Count())
            {
                for (int count = 0; count < connectionAnglesFrom.Count(); count++)
                {
                    float other = connectionAnglesFrom.ElementAt(count);
                    float thisItem = connectionAngles.ElementAt(count);
                    // An angle pair passes when it is near-equal or its absolute difference is
                    // near π, so 0.1 and 0.1 + π are treated as the same.
                    if (!Tolerance.IsNearEqual(other, thisItem, Tolerance.Angle) &&
                        !Tolerance.IsNearEqual(Math.Abs(other - thisItem), (float)Math.PI, Tolerance.Angle))
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }
    }
}
