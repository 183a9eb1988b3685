/*
 * Read-only contract for one member within a bundle row, carrying its type, its position and
 * rotation in the row, and plan and elevation outlines as Polygon2D.
 */
using LormeNix.Geometry;

namespace LormeNix.Integration.FramingModel
{
    public interface IFramingBundleRowMember
    {		
		string ModelItemId { get; }
		string Name { get;}
        BundleRowMemberType RowMemberType { get; }
        bool IsOnFrontLine { get; }
        bool IsOnBackLine { get; }
        int PositionInRow { get; }
        float RotationAngle { get; }
        Polygon2D PlanPolygon { get; }
        Polygon2D ElevationPolygon { get; }
    }
}
