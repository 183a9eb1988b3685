/*
 * Describes an obstruction by its profile shape type and size, 3D start and end points, a point
 * array and a label.
 */
using LormeNix.Geometry;

namespace LormeNix.Integration.FramingModel
{
    public interface IObstruction
    {
        float ShapeWidth { get; }
        float ShapeHeight { get; }
        ProfileShapeType ShapeType { get; }
        Point3D StartPoint { get; }
        Point3D EndPoint { get; }
        Point3D[] Points { get; }
        string Label { get; }
    }
}
