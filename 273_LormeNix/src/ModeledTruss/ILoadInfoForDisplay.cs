/*
 * Holds the geometry for drawing one load: polygon, arrow polygons, size, movement direction and
 * drawing type.
 */
using LormeNix.Geometry;
using LormeNix.Loading;

namespace LormeNix.ModeledTruss
{
	public interface ILoadInfoForDisplay
	{
		Polygon2D Polygon { get; }
		Polygon2D[] ArrowPolygons { get; }
		float PolygonHeight { get; }
		float PolygonLength { get; }
		Point2D MovementDirection { get; }
		LoadDrawingType LoadDrawingType { get; }
	}
}
