/*
 * A member's outline as a 2D polygon, and the point count of its first end.
 */
using LormeNix.Geometry;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    public interface IPolygonMember
    {
        Polygon2D Polygon { get; }
        int NumPointsOnFirstEnd { get; }
    }
}
