// A structural whose supports may be taken at other faces than its cut contact faces (part 202's roof
// truss asks itself), which no part declares.
namespace Daldaren.ServiceInterfaces
{
    public interface IUsesAlternativeContactSurfaceLogic
    {
        /// <summary>
        /// Whether the structural takes alternative contact surfaces.
        /// </summary>
        bool IsEligible { get; }

        /// <summary>
        /// The alternative contact surfaces, or null.
        /// </summary>
        ContactSurfaceCollection AlternativeContactSurfaces { get; set; }
    }
}
