// Members of the floor truss that its files use and no file holds, written from their callers
// (the truss holds its details among its entities, as part 202's roof truss does).
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    internal partial class FloorTruss : IEntityContainer
    {
        /// <summary>
        /// The entities the truss holds (its details), behind InternalEntities.
        /// </summary>
        private readonly EntityCollection entities = new EntityCollection();

        /// <summary>
        /// Where the truss stands in the engineering review (IReviewable).
        /// </summary>
        public EntityReviewStatus ReviewStatus { get; set; }

        public IEntity FindClosestOfType(ref HitTestDetail detail)
        {
            return EntityEnumerableUtilities.FindClosestOfType(entities, ref detail);
        }

        /// <summary>
        /// The truss's details, in the order they were set: a new list each time, so taking a
        /// detail off the truss does not change a list being walked. Setting it replaces the
        /// truss's details with the list's.
        /// </summary>
        public List<IFloorTrussDetail> TrussDetails
        {
            get { return InternalEntities.OfType<IFloorTrussDetail>().ToList(); }
            set
            {
                foreach (IFloorTrussDetail detail in TrussDetails)
                {
                    RemoveEntity(detail);
                }
                foreach (IFloorTrussDetail detail in value ?? new List<IFloorTrussDetail>())
                {
                    AddEntity(detail);
                }
            }
        }

        public void RemoveFloorTrussDetail(IFloorTrussDetail detail)
        {
            RemoveEntity(detail);
        }

        /// <summary>
        /// The truss's reference line, its cuts at each end and its justification.
        /// </summary>
        public Daldaren.Member.OrientedMemberInfo MemberInfo { get; set; }

        /// <summary>
        /// The truss's reference segment, start to end.
        /// </summary>
        public Daldaren.Geometry.LineSeg RefSegment
        {
            get { return MemberInfo.RefSegment; }
        }

        /// <summary>
        /// The truss's length along its reference segment.
        /// </summary>
        public float Span
        {
            get { return RefSegment.Length(); }
        }

        /// <summary>
        /// Cuts one end (0 the start, 1 the end) to the line, through UpdateReferenceSegment: a
        /// cut that leaves no usable length is refused there and the truss stays as it was.
        /// </summary>
        public void TrimToLine(LineEq line, int end)
        {
            UpdateReferenceSegment(RefSegment, end == 0 ? line : null, end == 0 ? null : line);
        }

        /// <summary>
        /// The end details nearer the truss's start (left) or its end (right).
        /// </summary>
        private IEnumerable<LormeNix.ModeledTruss.Details.ITrussDetail> EndDetails(bool left)
        {
            LineSeg refSegment = RefSegment;
            return TrussDetails.OfType<FloorTrussDetail>()
                .Where(d => d.IsEndDetail && (d.Location.DistanceSq(refSegment.StartPoint) <= d.Location.DistanceSq(refSegment.EndPoint)) == left);
        }

        IEnumerable<LormeNix.ModeledTruss.Details.ITrussDetail> LormeNix.ModeledTruss.Details.ITrussDetailCollection.LeftDetails
        {
            get { return EndDetails(true); }
        }

        IEnumerable<LormeNix.ModeledTruss.Details.ITrussDetail> LormeNix.ModeledTruss.Details.ITrussDetailCollection.RightDetails
        {
            get { return EndDetails(false); }
        }

        IEnumerable<LormeNix.ModeledTruss.Details.ITrussDetail> LormeNix.ModeledTruss.Details.ITrussDetailCollection.IntermediateDetails
        {
            get { return TrussDetails.OfType<FloorTrussDetail>().Where(d => !d.IsEndDetail); }
        }

        /// <summary>
        /// The face of the truss a height is measured from.
        /// </summary>
        public enum TrussHeightReference
        {
            Top,
            Bottom
        }
    }
}

namespace Daldaren.Entity
{
    /// <summary>
    /// A member the truss's fabrication is built from (a top chord run), with the details that
    /// bound it: the detail it starts at (or that makes it) and the one it ends at, if any.
    /// </summary>
    internal class FabricationMember
    {
        public FabricationMember(FloorTrussMember member, FloorTrussDetail startDetail, FloorTrussDetail endDetail = null)
        {
            Member = member;
            StartDetail = startDetail;
            EndDetail = endDetail;
        }

        public FloorTrussMember Member { get; }

        public FloorTrussDetail StartDetail { get; }

        public FloorTrussDetail EndDetail { get; }
    }
}

namespace Daldaren.Entity
{
    /// <summary>
    /// A chord member of a floor truss as its fabrication builds it: its kind and its outline in 3D
    /// (four corners: start and end at the top, end and start at the bottom). Files of the first
    /// versions held them among the truss's entities; loading such a file takes them out.
    /// </summary>
    [System.Serializable]
    internal class FloorTrussMember : Daldaren.ServiceInterfaces.EntityBase
    {
        public enum FloorTrussMemberType
        {
            TopChord,
            AdditionalTopChord
        }

        public FloorTrussMember(FloorTrussMemberType memberType, Daldaren.Geometry.Point3DArray points)
        {
            MemberType = memberType;
            Points = points;
        }

        public override string EntityName
        {
            get { return GetType().Name; }
        }

        public override string EntityTypeName
        {
            get { return GetType().Name; }
        }

        public FloorTrussMemberType MemberType { get; }

        public Daldaren.Geometry.Point3DArray Points { get; }
    }
}
