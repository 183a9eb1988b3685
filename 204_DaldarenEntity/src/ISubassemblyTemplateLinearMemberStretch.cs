/*
 * A stretchable linear member with a Polygon4, a reference segment, extension of a chosen end by a
 * distance under a transform, and a transform call.
 */
using Daldaren.Geometry;

namespace Daldaren.Entity
{
    public interface ISubassemblyTemplateLinearMemberStretch
    {
        Polygon4 Poly { get; }
        LineSeg RefSegment { get; }
        void ExtendLinearMember(int end, float distance, ITransform transform);
        bool GeometricTransform(ITransform transform);
    }
}
