using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.Shared;

// What part 006's floor truss asks of the connections, the connection manager, a connection's
// supporters (a flange packer, a common wall, a floor's default sheathing), a member problem and a
// job's changed entities, which no part declares: with only the members called.
namespace Daldaren.ServiceInterfaces
{
    public partial interface IConnectionObject
    {
        /// <summary>
        /// The points where the two touch, in world coordinates.
        /// </summary>
        Point3DArray WorldIntersectionObject();

        /// <summary>
        /// Whether the contact points span a surface (lie in one plane, not on one line).
        /// </summary>
        bool IsPlanar();

        /// <summary>
        /// The face of the supported structural at the contact, or null.
        /// </summary>
        ContactSurface SupportedSurface { get; }

        /// <summary>
        /// The separate contacts the connection was broken into (a bearing and a sill plate), if any.
        /// </summary>
        IEnumerable<IConnection> Islands { get; }
    }

    /// <summary>
    /// A connection is a connection object with its supporter's and supported's faces.
    /// </summary>
    public partial interface IConnection : IConnectionObject
    {
        bool TreatAsBearing { get; }
    }

    public partial class ConnectionObject
    {
        private readonly List<IConnection> islands = new List<IConnection>();

        public bool IsPlanar()
        {
            if (IsVoluminous())
                return false;
            for (int i = 1; i < worldIntersection.Length; i++)
            {
                for (int j = i + 1; j < worldIntersection.Length; j++)
                {
                    float[] normal = Cross(Minus(worldIntersection[i], worldIntersection[0]), Minus(worldIntersection[j], worldIntersection[0]));
                    if (Math.Sqrt(normal[0] * normal[0] + normal[1] * normal[1] + normal[2] * normal[2]) > Units.ToleranceDistance)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The islands the connection manager broke the contact into (none for a single contact).
        /// </summary>
        public IEnumerable<IConnection> Islands
        {
            get { return islands; }
        }

        public void AddIsland(IConnection island)
        {
            islands.Add(island);
        }
    }

    /// <summary>
    /// Where a connection stands in a paste: an intermediate one of the work being pasted is
    /// dropped when a truss's details are made.
    /// </summary>
    public enum PasteStatus
    {
        None,
        IntermediateInPastedWork
    }

    /// <summary>
    /// A connection with its paste status.
    /// </summary>
    public interface IConnectionEx : IConnection
    {
        PasteStatus PasteStat { get; }
    }

    public partial class ConnectionObject : IConnectionEx
    {
        public PasteStatus PasteStat { get; set; }
    }

    /// <summary>
    /// The connections of a list, typed.
    /// </summary>
    public partial interface IConnectionList : IEnumerable<IConnection>
    {
    }

    public partial class ConnectionList : IConnectionList
    {
        IEnumerator<IConnection> IEnumerable<IConnection>.GetEnumerator()
        {
            return connections.GetEnumerator();
        }
    }

    public partial interface ILinearStructural
    {
        /// <summary>
        /// The width the structural gives what it supports (a floor truss extended onto it reaches
        /// all of it, or half when chord flush).
        /// </summary>
        float SupportingWidth { get; }
    }

    public static partial class StructuralUtilities
    {
        /// <summary>
        /// Whether the structural is a beam (part 006 asks it here; StructuralExtensions answers).
        /// </summary>
        public static bool IsBeam(IStructural structural)
        {
            return StructuralExtensions.IsBeam(structural);
        }
    }

    public partial interface IConnectionManager
    {
        /// <summary>
        /// The connections in which the structural is the supporter or the supported one (a list:
        /// parts 021, 088 and 204 count it).
        /// </summary>
        IConnectionList GetAllConnectionInvolvingIStructural(IStructural structural);
    }

    public partial interface IContainFlangePacker
    {
        bool HasTopFlange { get; }

        bool HasBottomFlange { get; }

        float TopFlangeDepth { get; }

        float BottomFlangeDepth { get; }

        /// <summary>
        /// The packer on the bottom flange under a segment: its offsets along the segment's sides
        /// and its height; false when there is none.
        /// </summary>
        bool GetBottomFlangePackerData(LineSeg segment, out float leftOffset, out float rightOffset, out float height);

        bool GetTopFlangePackerData(LineSeg segment, ref float leftOffset, ref float rightOffset, ref float height);
    }

    public partial interface ICommonWallStructural
    {
        /// <summary>
        /// Whether the wall stands on a sill plate (a contact apart from its bearing).
        /// </summary>
        bool HasSillPlate { get; }
    }

    public partial interface IMemberProblem
    {
        /// <summary>
        /// Sets the member-local frame: its origin in the world and its angle about Z.
        /// </summary>
        void SetConversionInfo(Point3D conversionPoint, float conversionAngle);
    }

    public partial interface IChangedEntitiesArray
    {
        /// <summary>
        /// The entities the edit added.
        /// </summary>
        EntityCollection NewEntities { get; }
    }

    public static partial class EntityEnumerableUtilities
    {
        /// <summary>
        /// The entities of a kind that pass the filter.
        /// </summary>
        public static IEnumerable<T> Filter<T>(this IEnumerable<IEntity> entities, bool recursive, Func<T, bool> filter)
        {
            return entities.Filter<T>(recursive).Where(filter);
        }
    }
}

namespace Daldaren.Entity
{
    public partial interface IDefaultFloorSheathing
    {
        /// <summary>
        /// The plane of the decking's underside.
        /// </summary>
        Daldaren.Geometry.Plane3D GetDeckingBottomSurfacePlane();
    }
}
