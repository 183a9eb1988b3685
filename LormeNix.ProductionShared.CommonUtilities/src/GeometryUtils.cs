// Part of LormeNix.ProductionShared.CommonUtilities, the production writers' shared helpers, which no
// part of the suite holds; written from the BTL writer's callers (part 174) with only the members they use.
using System.Collections.Generic;
using System.Linq;
using Clipper2Lib;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.ProductionShared.CommonUtilities
{
    /// <summary>Polygon operations of the writers; the Clipper2 package does the clipping.</summary>
    public static partial class GeometryUtils
    {
        private const int DecimalPlaces = 4;

        /// <summary>
        /// The outlines of the union of the polygons, grown outwards by the offset (rounded at the
        /// corners when asked, else mitred); an offset of 0 leaves the union as it is.
        /// </summary>
        public static List<PolygonN> CombinePolygons(List<PolygonN> polygons, double offset, bool roundCorners)
        {
            var paths = new PathsD(polygons.Select(polygon => new PathD(polygon.Points.Select(point => new PointD(point.X, point.Y)))));
            PathsD union = Clipper.BooleanOp(ClipType.Union, paths, new PathsD(), FillRule.NonZero, DecimalPlaces);
            if (offset != 0.0)
            {
                union = Clipper.InflatePaths(union, offset, roundCorners ? JoinType.Round : JoinType.Miter, EndType.Polygon, 2.0, DecimalPlaces);
            }

            return union.Select(path => new PolygonN(path.Select(point => new FPoint((float)point.x, (float)point.y)))).ToList();
        }
    }
}
