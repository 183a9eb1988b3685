using System.Linq;
using Daldaren.Geometry;

// What part 134's envelope generator reads of the model's planes, structurals, trusses, bearings and
// connection manager: written from its callers, with only the members called.
namespace Daldaren.ServiceInterfaces
{
    public partial interface IPlane
    {
        /// <summary>
        /// Whether the plane is the vertical (glazed) face of a northlight roof.
        /// </summary>
        bool IsNorthlightPlane { get; }

        LineEq3D DelimitingLine { get; }

        /// <summary>
        /// The plane's edge in plan that its overhang runs out to.
        /// </summary>
        LineSeg CantileverSeg { get; }
    }

    public partial interface IStructural
    {
        /// <summary>
        /// Whether the structural can carry a ceiling from outside the building (an overhang's).
        /// </summary>
        bool CanProvideExternalCeilingSupport { get; }
    }

    public partial interface IConnectionManager
    {
        /// <summary>
        /// The points where the plane cuts the structural's solid; false when it misses it.
        /// </summary>
        bool FindIntersectionBetweenAPlaneAndAnIStructural(Plane3D plane, IStructural structural, ref Point3DArray intersection);

        /// <summary>
        /// The same cut, through the given contact surfaces of the structural.
        /// </summary>
        bool FindIntersectionBetweenAPlaneAndAnIStructural(Plane3D plane, IStructural structural, ContactSurfaceCollection surfaces, out Point3DArray intersection);
    }

    /// <summary>
    /// An entity that carries a parapet: the faces the envelope generator slices for it.
    /// </summary>
    public interface IExposesParapetData
    {
        ContactSurfaceCollection ParapetSurfaces { get; }
    }

    public static partial class StructuralUtilities
    {
        /// <summary>
        /// Whether the structural is sheathing (a roof or floor decking), whose faces are its front
        /// and back rather than its top and sides.
        /// </summary>
        public static bool IsSheathing(IStructural structural)
        {
            return structural is IRoofDecking || structural is IFloorDecking;
        }

        /// <summary>
        /// A common wall (the hanger engines read its top plates).
        /// </summary>
        public static bool IsWall(IStructural structural)
        {
            return structural is ICommonWallStructural;
        }

        /// <summary>
        /// A roof truss (part 202 reads the sides of a roof truss that supports another).
        /// </summary>
        public static bool IsRoofTruss(IStructural structural)
        {
            return structural.StructureType == StructuralType.RoofTruss;
        }

        /// <summary>
        /// A truss block or blocking band (parts 004 and 006 leave blocking out of design).
        /// </summary>
        public static bool IsBlocking(IStructural structural)
        {
            return structural.IsBlocking();
        }
    }

    /// <summary>
    /// The tests that pick bearings of a structural out of a job's bearings.
    /// </summary>
    public static partial class BearingFilter
    {
        /// <summary>
        /// A bearing between the structural and a truss: the truss supports it, or (when the
        /// structural is the supporter) bears on it.
        /// </summary>
        public static bool Truss(IBearing bearing, IStructural structural, bool structuralIsSupporter)
        {
            IStructural self = structuralIsSupporter ? bearing.ISupporter : bearing.ISupported;
            IStructural other = structuralIsSupporter ? bearing.ISupported : bearing.ISupporter;
            return self == structural && other is Daldaren.ServiceInterfaces.Truss.IRoofTrussBase;
        }

        /// <summary>
        /// A bearing the structural carries (it is the parent, the bearing's supported member the
        /// child) of a member that meets it across its axis, not laid along it: an end jack on a hip
        /// or girder (part 134 builds the loading standard data of a member from these).
        /// </summary>
        public static bool BearingsForIStructParentIBearingChildInMemberAxis(IBearing bearing, IStructural structural)
        {
            return bearing.ISupporter == structural && bearing.ISupported != null && !bearing.Parallel;
        }
    }

    public partial class BearingsCollection
    {
        public BearingsCollection Filter(System.Func<IBearing, IStructural, bool, bool> filter, IStructural structural, bool structuralIsSupporter)
        {
            BearingsCollection found = new BearingsCollection();
            found.AddRange(this.Where(bearing => filter(bearing, structural, structuralIsSupporter)));
            return found;
        }

        public BearingsCollection Filter(System.Func<IBearing, IStructural, bool> filter, IStructural structural)
        {
            BearingsCollection found = new BearingsCollection();
            found.AddRange(this.Where(bearing => filter(bearing, structural)));
            return found;
        }
    }
}
