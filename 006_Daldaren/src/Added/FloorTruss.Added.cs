// Members of the floor truss that its files use and no file holds, written from their callers.
namespace Daldaren.Entity
{
    internal partial class FloorTruss
    {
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
