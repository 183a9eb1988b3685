/*
 * Describes a member in contact: its label, structural type, 3D start and end points, and relative
 * location.
 */
using LormeNix.Geometry;

namespace LormeNix.Integration.FramingModel
{
    public interface IContactingMember
    {
        string Label { get; }
        Enums.StructuralType MemberType { get; }
        Point3D StartLocation { get; }
        Point3D EndLocation { get; }
        Enums.RelativeLocation RelativeLocation { get; }
    }
}
