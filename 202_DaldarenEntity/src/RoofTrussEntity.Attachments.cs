using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.RakingTopChordData;

// The roof truss's plan outline, bottom chord segments, bearing connections, raking top chord
// outriggers, parapet attachments and truss modifiers that its files read and no file holds: written
// from the roof truss's files (this part), with only the members called.
namespace Daldaren.Entity
{
    using Units = Daldaren.Shared.Units; // part 318's namespace Daldaren.Units would hide the class here

    /// <summary>
    /// The outriggers on one stacked top chord segment of a raking truss.
    /// </summary>
    public class ChordSegmentOutriggerLocations
    {
        public ChordSegmentOutriggerLocations(StackedTopChordSegmentData segment, List<IOutriggerLocation> outriggersLocations)
        {
            Segment = segment;
            OutriggersLocations = outriggersLocations;
        }

        public StackedTopChordSegmentData Segment { get; }

        public List<IOutriggerLocation> OutriggersLocations { get; }

        public bool SameSegment(StackedTopChordSegmentData segment)
        {
            return Segment != null && Segment.SameSegment(segment);
        }
    }

    /// <summary>
    /// A parapet attachment between two trusses, as one of them holds it: the other truss, whether the
    /// holder is the attachment, and the face of the parent truss the attachment sits at.
    /// </summary>
    [Serializable]
    public class ParapetAttachmentConnectionData : IParapetAttachmentConnectionData
    {
        public ParapetAttachmentConnectionData(Guid modeledTrussID, bool isParapetAttachmentTruss, ParapetAttachmentLocation attachmentFace)
        {
            ModeledTrussID = modeledTrussID;
            IsParapetAttachmentTruss = isParapetAttachmentTruss;
            AttachmentFace = attachmentFace;
        }

        public Guid ModeledTrussID { get; }

        public bool IsParapetAttachmentTruss { get; }

        public ParapetAttachmentLocation AttachmentFace { get; }
    }

    public static partial class TrussUtilities
    {
        /// <summary>
        /// Truss modifier files apply to trusses the design engine designs: roof trusses with both
        /// chords, not floor trusses.
        /// </summary>
        internal static bool TrussCanHaveTMODs(RoofTrussEntity truss)
        {
            return truss.IsAllowedTC() && truss.IsAllowedBC() && !truss.IsFloor();
        }
    }

    public partial class RoofTrussEntity
    {
        private readonly List<IParapetAttachmentConnectionData> _parapetConnectionData = new List<IParapetAttachmentConnectionData>();

        /// <summary>
        /// The outriggers on the raking top chord at the truss's left and right, and on each of its
        /// stacked top chord segments (the outlooker framing sets them).
        /// </summary>
        public List<IOutriggerLocation> LeftRakingTopChordOutriggersLocations { get; set; }

        public List<IOutriggerLocation> RightRakingTopChordOutriggersLocations { get; set; }

        public List<ChordSegmentOutriggerLocations> RakingTopChordOutriggersLocations { get; set; }

        /// <summary>
        /// The facility the truss's job takes its materials from.
        /// </summary>
        public Daldaren.SuiteHelpers.FacilityAccessor FacilityAccessor
        {
            get { return ContainedInJob ? ContainingJob.FacilityAccessor : null; }
        }

        /// <summary>
        /// The truss's outline in plan: its two plan lines, closed.
        /// </summary>
        public PolygonN PlanPolygon
        {
            get { return new PolygonN(tLineA.StartPoint, tLineA.EndPoint, tLineB.EndPoint, tLineB.StartPoint); }
        }

        /// <summary>
        /// The bottom chord's segments in the truss's profile, in order.
        /// </summary>
        public List<LineSeg> BottomChordProfileSegments
        {
            get
            {
                FPointArray points = BottomProfilePoints;
                List<LineSeg> segments = new List<LineSeg>();
                for (int i = 0; i < points.Count - 1; i++)
                {
                    segments.Add(new LineSeg(points[i], points[i + 1]));
                }
                return segments;
            }
        }

        /// <summary>
        /// The bottom chord segment under the point (the first whose plan line takes the point), or null.
        /// </summary>
        private LineSeg3D FindBCChordAtPoint(FPoint pt)
        {
            for (int index = 0; index < BCPoints.Count - 1; index++)
            {
                LineSeg seg = new LineSeg(BCPoints[index].Point2D(), BCPoints[index + 1].Point2D());
                if (seg.PointOn(new LineEq(seg).Project(pt)))
                {
                    return new LineSeg3D(BCPoints[index], BCPoints[index + 1]);
                }
            }
            return null;
        }

        /// <summary>
        /// The connections of the truss's active bearings.
        /// </summary>
        public IConnectionList BearingConnectionObjects
        {
            get
            {
                IConnectionList connections = ConnectionListFactory.CreateList();
                foreach (IBearing bearing in GetActiveBearings())
                {
                    if (bearing.Connection != null)
                    {
                        connections.Add(bearing.Connection);
                    }
                }
                return connections;
            }
        }

        /// <summary>
        /// Drops the attachments to trusses the truss no longer bears on or carries.
        /// </summary>
        private void RemoveObsoleteParapetAttachmentConnectionData()
        {
            HashSet<Guid> connected = new HashSet<Guid>();
            foreach (IConnection connection in BearingConnectionObjects)
            {
                if (connection.Supporter != null) connected.Add(connection.Supporter.ID);
                if (connection.Supported != null) connected.Add(connection.Supported.ID);
            }
            _parapetConnectionData.RemoveAll(data => !connected.Contains(data.ModeledTrussID));
        }

        /// <summary>
        /// As a parapet attachment: the roof trusses it bears on are its parents.
        /// </summary>
        private void UpdateAttachmentConnectionDataForAttachmentTruss(IConnectionList connections)
        {
            foreach (IConnection connection in connections)
            {
                if (connection.Supported == this && connection.Supporter is RoofTrussEntity parent)
                {
                    AddParapetAttachmentData(parent.ID, true, parent.AttachmentFaceOf(connection));
                }
            }
        }

        /// <summary>
        /// As a parent: the parapet attachments that bear on it.
        /// </summary>
        private void UpdateAttachmentConnectionDataForParentTruss(IConnectionList connections)
        {
            foreach (IConnection connection in connections)
            {
                if (connection.Supporter == this && connection.Supported is RoofTrussEntity attachment && attachment.IsParapetAttachment)
                {
                    AddParapetAttachmentData(attachment.ID, false, AttachmentFaceOf(connection));
                }
            }
        }

        private void AddParapetAttachmentData(Guid trussID, bool isAttachment, ParapetAttachmentLocation face)
        {
            _parapetConnectionData.RemoveAll(data => data.ModeledTrussID == trussID);
            _parapetConnectionData.Add(new ParapetAttachmentConnectionData(trussID, isAttachment, face));
        }

        /// <summary>
        /// Where on this truss the connection lies: at its left or right end (the nearer end of its
        /// centre line), on its front (first plan line) or back (second plan line).
        /// </summary>
        private ParapetAttachmentLocation AttachmentFaceOf(IConnection connection)
        {
            List<Point3D> outline = connection.PolyThing?.ToList();
            if (outline == null || outline.Count == 0)
            {
                return ParapetAttachmentLocation.None;
            }
            FPoint centre = new FPoint(outline.Average(point => point.X), outline.Average(point => point.Y));
            bool left = tLineC.StartPoint.DistanceSq(centre) <= tLineC.EndPoint.DistanceSq(centre);
            bool front = tLineA.DistanceSq(centre) <= tLineB.DistanceSq(centre);
            if (left)
            {
                return front ? ParapetAttachmentLocation.FrontLeft : ParapetAttachmentLocation.BackLeft;
            }
            return front ? ParapetAttachmentLocation.FrontRight : ParapetAttachmentLocation.BackRight;
        }
    }
}
