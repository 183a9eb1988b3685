// Part of LormeNix.ProductionShared.CommonUtilities, the production writers' shared helpers, which no
// part of the suite holds; written from the callers in the BTL and CDT writers (parts 174, 176) with
// only the members they use.
using System.Collections.Generic;
using System.Linq;
using Clipper2Lib;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.ProductionShared.CommonUtilities
{
    /// <summary>Unions and overlaps of outlines; the Clipper2 package does the clipping.</summary>
    public static partial class GeometryUtils
    {
        private const int DecimalPlaces = 4;

        /// <summary>
        /// The outlines of the union of the polygons, grown outwards by the offset (a router bit's
        /// radius; rounded at the corners when asked, else mitred); an offset of 0 leaves the union
        /// as it is.
        /// </summary>
        public static List<PolygonN> CombinePolygons(List<PolygonN> polygons, double offset, bool roundCorners)
        {
            PathsD union = Clipper.BooleanOp(ClipType.Union, ToPaths(polygons), new PathsD(), FillRule.NonZero, DecimalPlaces);
            if (offset != 0.0)
            {
                union = Clipper.InflatePaths(union, offset, roundCorners ? JoinType.Round : JoinType.Miter, EndType.Polygon, 2.0, DecimalPlaces);
            }

            return ToPolygons(union);
        }

        /// <summary>The pieces that the two polygons share.</summary>
        public static List<PolygonN> GetOverlapPolygons(PolygonN polygon1, PolygonN polygon2)
        {
            return ToPolygons(Clipper.BooleanOp(ClipType.Intersection, ToPaths(new[] { polygon1 }), ToPaths(new[] { polygon2 }), FillRule.NonZero, DecimalPlaces));
        }

        private static PathsD ToPaths(IEnumerable<PolygonN> polygons)
        {
            return new PathsD(polygons.Select(polygon => new PathD(polygon.Points.Select(point => new PointD(point.X, point.Y)))));
        }

        private static List<PolygonN> ToPolygons(PathsD paths)
        {
            return paths.Select(path => new PolygonN(path.Select(point => new FPoint((float)point.x, (float)point.y)))).ToList();
        }
    }
}
