/*
 * Extends a wall with a height, an elevation polygon and whether it has a sill plate.
 */
using LormeNix.FabricatedItems;
using LormeNix.Geometry;

namespace LormeNix.Integration.FramingModel
{
    public interface ISolidWall : IWall, IModelEntityItem, IEntityItem
    {
        float Height { get; }
        Polygon2D WallElevationPolygon { get; }
        bool HasSillPlate { get; }
    }
}
