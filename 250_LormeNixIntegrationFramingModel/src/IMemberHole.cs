/*
 * Extends a hole with a diameter, profile shape, 3D start and end points, and labels for its
 * member and the entity through it.
 */
using LormeNix.Geometry;

namespace LormeNix.Integration.FramingModel
{
    public interface IMemberHole : IHole
    {
        float Diameter { get; }
        string LabelOfEntityThroughHole { get; }
        string MemberLabel { get; }
        ProfileShapeType Shape { get; }
        Point3D StartLocation { get; }
        Point3D EndLocation { get; }
    }
}
