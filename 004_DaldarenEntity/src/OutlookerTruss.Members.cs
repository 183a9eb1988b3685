using System;
using System.Linq;
using System.Runtime.Serialization;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace Daldaren.Entity
{
    /// <summary>
    /// The outlooker truss's own state and helpers that its files call and no file holds: written
    /// from those callers (OutlookerTruss.cs), over the member the set made it from.
    /// </summary>
    internal partial class OutlookerTruss
    {
        /// <summary>
        /// Whether the outlooker takes no part in the engineering (IParticipateInEngineering).
        /// </summary>
        public bool Passive { get; set; }

        /// <summary>
        /// Set when the truss comes back from a saved job: its first rebuild is then a recreation,
        /// which asks for no profile update.
        /// </summary>
        [NonSerialized]
        private bool PendingMemberRecreationAfterJobLoadad;

        /// <summary>
        /// The entities the truss shows in its elevation (none until an elevation makes them).
        /// </summary>
        [NonSerialized]
        private TrussElevationEntityContainer trussElevationEntityContainer;

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            PendingMemberRecreationAfterJobLoadad = true;
        }

        /// <summary>
        /// Whether the member is itself blocking (a truss block or blocking band).
        /// </summary>
        private bool IsBlockingMember
        {
            get { return StructuralUtilities.IsBlocking(this); }
        }

        /// <summary>
        /// The entity type the outlooker truss's masks are looked up under: outlooker members carry
        /// no type of their own, so the roof's special one.
        /// </summary>
        public Guid EntityTypeID
        {
            get { return EntityTypingUtility.GetSpecialRoofEntityTypeID(); }
        }

        /// <summary>
        /// The mask its lines are coloured by: the outlooker member line's.
        /// </summary>
        private Mask GetMaskDetail()
        {
            return Types.MaskDetail(FamilyType.OutlookerInfill, OutlookerInfillLineID.OutlookerInfill);
        }

        /// <summary>
        /// The member's width across all its plies.
        /// </summary>
        public float Width
        {
            get { return Properties.Material.SelectedInstanceMaterial.ActualWidth * Math.Max(1, Ply); }
        }

        public IMaterial Material
        {
            get { return GetMaterial(); }
        }

        /// <summary>
        /// The height of the truss's profile (its top chord's, as its member problem gives it).
        /// </summary>
        public float ProfileHeight
        {
            get
            {
                FRect extents = ProfileExtents;
                return extents.Top - extents.Bottom;
            }
        }

        /// <summary>
        /// The truss's number in its outlooker set: its place among the set's outlooker trusses,
        /// from 1 (0 outside a set).
        /// </summary>
        public int TrussSetNumber
        {
            get
            {
                if (ParentOutlookerSet == null)
                    return 0;
                return ParentOutlookerSet.Entities.OfType<OutlookerTruss>().TakeWhile(truss => truss != this).Count() + 1;
            }
        }

        /// <summary>
        /// How far the member is turned about its own axis: the tilt of its plane square to the
        /// member (0 for a plane that falls along it).
        /// </summary>
        private float CalculateRollAngle()
        {
            LineSeg reference = RefSegment;
            float dx = reference.EndPoint.X - reference.StartPoint.X;
            float dy = reference.EndPoint.Y - reference.StartPoint.Y;
            float length = (float)Math.Sqrt(dx * dx + dy * dy);
            Plane3D plane = PlaneEq;
            if (length == 0 || plane == null)
                return 0;
            float across = (-dy * plane.A + dx * plane.B) / length;
            return (float)Math.Atan2(across, Math.Abs(plane.C));
        }

        /// <summary>
        /// Puts the member problem's outline in line with the member: its top edge and the edge its
        /// depth below, in the member's local frame, bottom corners first.
        /// </summary>
        private void UpdateMemberProblem2DPoints(IMemberProblemTrussEx memberProblem)
        {
            if (memberProblem == null)
                return;
            LineSeg3D top = ReferenceEdge;
            Point3D start = top.StartPoint;
            Point3D end = top.EndPoint;
            memberProblem.Center2DPoly = new Polygon4(
                memberProblem.TransformToLocal(new Point3D(start.X, start.Y, start.Z - Depth)),
                memberProblem.TransformToLocal(new Point3D(end.X, end.Y, end.Z - Depth)),
                memberProblem.TransformToLocal(end),
                memberProblem.TransformToLocal(start));
        }
    }
}
