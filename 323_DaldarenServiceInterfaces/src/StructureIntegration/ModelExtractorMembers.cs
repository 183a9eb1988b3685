// Members of the bearing and plane contracts that part 185's model extractor reads: for a
// connection's details, the kinds of truss member on each side and whether a waling plate carries
// the truss; for a roof plane, its area.
namespace Daldaren.ServiceInterfaces
{
    public partial interface IBearing
    {
        /// <summary>
        /// The kind of truss member of the supporter (its name, as the connection details keep it).
        /// </summary>
        string SupporterTrussMemberType { get; }

        /// <summary>
        /// The kind of truss member of the supported truss (its name, as the connection details keep it).
        /// </summary>
        string SupportedTrussMemberType { get; }

        /// <summary>
        /// Whether the truss is carried by a waling plate attached to its supporter.
        /// </summary>
        bool IsTrussSupportedThroughAttachedWalingPlate();

        /// <summary>
        /// Whether the supporting truss bears through a waling plate it projects through.
        /// </summary>
        bool IsTrussSupporterProjectedThroughWalingPlate();
    }

    public partial interface IPlane
    {
        /// <summary>
        /// The area of the plane's outline (its sign may follow the outline's winding).
        /// </summary>
        float GetArea();
    }
}

namespace Daldaren.ServiceInterfaces
{
    public partial interface IComplexPlane
    {
        /// <summary>
        /// The roof decking laid on the plane (its battens go to the framing model); null when none.
        /// </summary>
        Daldaren.Entity.IAddinRoofDecking Decking { get; }
    }
}

namespace Daldaren.Entity
{
    public partial interface IAddinRoofDecking
    {
        /// <summary>
        /// The decking's entity ID (a batten without its own ID is listed under it).
        /// </summary>
        System.Guid ID { get; }
    }

    public partial interface IBattensController
    {
        /// <summary>
        /// The material of the decking's battens: their material, member kind, lengths, and the
        /// IDs and labels of each (null lists when the battens share the decking's).
        /// </summary>
        Daldaren.ServiceInterfaces.MultipleMemberMaterialData GetMaterialData();
    }
}

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A structural with a vertical solid member problem (a post, a column): part 185 takes a post's
    /// plan outline from it.
    /// </summary>
    public interface IExposesMemberProblemVerticalSolid : IExposesMemberProblemSolid
    {
        /// <summary>
        /// The outline of the member problem's member in plan.
        /// </summary>
        Daldaren.Geometry.PolygonN MemberProblemPlanPoly { get; }
    }
}
