/*
 * A stretchable area member with a settable polygon and a bool-returning transform.
 */
using Daldaren.Geometry;

namespace Daldaren.Entity
{
    public interface ISubassemblyTemplateAreaMemberStretch
    {
        PolygonN Poly { get; set; }
        bool GeometricTransform(ITransform transform);
    }
}
