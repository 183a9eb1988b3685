// Part of LormeNix.ProductionShared.CommonUtilities, the production writers' shared helpers, which no
// part of the suite holds; written from the callers in the BTL, CDT and WUP writers (parts 174, 176,
// 177) with only the members they use.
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
        /// The outer outlines that the polygons make together once each is grown by the offset, so
        /// that pieces closer than that join (holes in the union are left out); shrunk back by the
        /// offset when asked. The corners stay sharp. An offset of 0 gives the plain union.
        /// </summary>
        public static List<PolygonN> CombinePolygons(List<PolygonN> polygons, double offset, bool shrinkBack)
        {
            // The union first gives every outline the same winding, which the offsetting needs; an
            // offset's result comes back united.
            PathsD union = Clipper.BooleanOp(ClipType.Union, ToPaths(polygons), new PathsD(), FillRule.NonZero, DecimalPlaces);
            if (offset != 0.0)
            {
                union = Clipper.InflatePaths(union, offset, JoinType.Miter, EndType.Polygon, 1000.0, DecimalPlaces);
            }

            PathsD outlines = new PathsD(union.Where(Clipper.IsPositive));
            if (shrinkBack && offset != 0.0)
            {
                outlines = Clipper.InflatePaths(outlines, -offset, JoinType.Miter, EndType.Polygon, 1000.0, DecimalPlaces);
            }

            return ToPolygons(outlines);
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
