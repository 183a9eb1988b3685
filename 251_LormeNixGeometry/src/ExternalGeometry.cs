 
namespace LormeNix.Geometry
{
    public enum FacetType
    {
        /// <summary>
        /// Each member has an explicit value, so adding members does not renumber the existing
        /// ones.
        /// </summary>
        Top = 0,
        Bottom = 1,
        Front = 2,
        Back = 3,
        EndCut = 4,
        Plate = 5,
        Area = 6,
        PosiWeb = 7,
        Osb = 8,
        DoNotUse1 = 9,
        ByOthers = 10,
        DoNotUse2 = 11,
        DoNotUse3 = 12
    }
 
    public enum FacetCollectionType
    {
        /// <summary>
        /// The values are explicit and not in name order; reordering the members must keep each
        /// number.
        /// </summary>
        DoNotUse1 = 0,
        TimberMember = 1,
        Plate = 2,
        PosiWeb_PS8 = 3,
        PosiWeb_PS9N = 4,
        PosiWeb_PS10N = 5,
        PosiWeb_PS12 = 6,
        PosiWeb_PS16N = 7,
        PosiWeb_PS14N = 8,
        OsbMember = 9,
        DoNotUse2 = 10,
        DoNotUse3 = 11,
        ByOthers = 12,
        DoNotUse4 = 13,
        DoNotUse5 = 14,
        PosiWeb_PS12N = 15
    };
 
    /// <summary>
    /// Interface to a DLL containing IExternalGeometry object.
    /// </summary>
    /// <remarks>
    /// This implementation allows the interface to a DLL that contains
    /// geometry algorithms that are Proprietary or based on complex
    /// libraries that are not wanted in the standard distributions. Providing
    /// this interface is optional.
    /// </remarks>
    public static class ExternalGeometry
    {
        /// <summary>
        /// Stays null until a host assigns an implementation, so callers must check it before use.
        /// </summary>
        public static IExternalGeometry Algorithms = null;
    }
 
    /// <summary>
    /// Interface class to external geometry algorithm library 
    /// </summary>
    public interface IExternalGeometry
    {
        /// <summary>
        /// Implementations supply the advanced operations that this library does not compute
        /// itself.
        /// </summary>
        Vector3D OrthoProject(Vector3D vector, Vector3D planeNormal);
        bool IsSelfIntersecting(Ring ring);
        bool IsSelfIntersecting(Profile profile);
        Profile IntersectWith(Profile lhs, Profile rhs);
        Profile SubtractProfile(Profile lhs, Profile rhs);
        Profile UnionWith(Profile lhs, Profile rhs);
    }
}
