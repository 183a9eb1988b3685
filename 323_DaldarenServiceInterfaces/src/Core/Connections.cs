using System.Collections.Generic;
using Daldaren.Geometry;

// The connections between structurals that no part declares: written from their callers (part
// 194's wall utilities), with only the members they call.
namespace Daldaren.ServiceInterfaces
{
    public partial interface IEntity
    {
        /// <summary>
        /// Whether the entity is in the job (on one of its levels).
        /// </summary>
        bool ContainedInJob { get; }
    }

    public abstract partial class EntityBase
    {
        public bool ContainedInJob
        {
            get { return ContainingLevel != null; }
        }
    }

    public partial interface IJob
    {
        /// <summary>
        /// The job's connections between structurals.
        /// </summary>
        IConnectionManager ConnectionManager { get; }
    }

    /// <summary>
    /// Keeps a job's connections between structurals.
    /// </summary>
    public partial interface IConnectionManager : IConnMngrEntity
    {
    }

    /// <summary>
    /// The job's connection manager, as part 088's fill-gap names it.
    /// </summary>
    public interface IConnMngrEntity
    {
        /// <summary>
        /// The connection between two structurals, made or brought up to date from their
        /// geometry; null when they do not touch.
        /// </summary>
        ConnectionObject LocallyUpdateConnectionObject(IStructural s1, IStructural s2);
    }

    /// <summary>
    /// How two structurals touch.
    /// </summary>
    public enum ContactGeometry
    {
        None,
        Point,
        Line,
        Surface,
        // Part 024: members butted at their left or right end.
        Butt_L,
        Butt_R
    }

    /// <summary>
    /// Where a connection stands in its edit.
    /// </summary>
    public enum ConnectionStatus
    {
        New,
        Incomplete,
        // Part 202: a connection whose supporter was deleted.
        Deleted,
        // Part 006: a connection confirmed by the user; one to be removed in the next update.
        Confirmed,
        ToBeRemoved,
        // Part 204: a junction's connection that was removed from the wall; one brought up to
        // date with its walls.
        Removed,
        Updated,
        // Part 204: a connection that is not valid (its components are cleared), a tentative one,
        // and one a junction remembers over its remake.
        Invalid,
        Tentative,
        Remember,
    }

    /// <summary>
    /// A contact between a supported and a supporting structural: where they touch (in world
    /// coordinates) and how.
    /// </summary>
    [System.Serializable]
    public partial class ConnectionObject : IConnection
    {
        private Point3D[] worldIntersection;

        public ConnectionObject(IStructural supported, IStructural supporter, Point3D[] worldIntersection, ConnectionStatus status,
            bool treatAsBearing, ContactSurface supporterSurface, ContactSurface supportedSurface, ContactGeometry geometry)
        {
            Supported = supported;
            Supporter = supporter;
            this.worldIntersection = (Point3D[])worldIntersection.Clone();
            Status = status;
            TreatAsBearing = treatAsBearing;
            SupporterSurface = supporterSurface;
            SupportedSurface = supportedSurface;
            Geometry = geometry;
        }

        public IStructural Supported { get; private set; }

        public IStructural Supporter { get; private set; }

        public ConnectionStatus Status { get; set; }

        public bool TreatAsBearing { get; private set; }

        public ContactSurface SupporterSurface { get; set; }

        public ContactSurface SupportedSurface { get; set; }

        public ContactGeometry Geometry { get; private set; }

        /// <summary>
        /// The points where the two touch, in world coordinates (a copy).
        /// </summary>
        public Point3DArray WorldIntersectionObject()
        {
            return new Point3DArray(worldIntersection);
        }
    }
}
