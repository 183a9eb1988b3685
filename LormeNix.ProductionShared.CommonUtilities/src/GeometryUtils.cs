// Part of LormeNix.ProductionShared.CommonUtilities, the production writers' shared helpers,
// which no part of the suite holds; written from its callers with only the members they use.
using System.Collections.Generic;
using System.Linq;
using Clipper2Lib;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.ProductionShared.CommonUtilities
{
    /// <summary>Outlines of groups of polygons, by the Clipper2 package.</summary>
    public static partial class GeometryUtils
    {
        /// <summary>
        /// Joins the polygons that overlap or lie within the gap of each other into their outlines:
        /// each grows by half the gap, they are united, and the union shrinks back. Holes are left
        /// out where asked.
        /// </summary>
        public static List<PolygonN> CombinePolygons(List<PolygonN> polygons, double gap, bool removeHoles)
        {
            var paths = new PathsD(polygons.Select(p => new PathD(p.Points.Select(q => new PointD(q.X, q.Y)))));
            PathsD grown = Clipper.InflatePaths(paths, gap / 2.0, JoinType.Miter, EndType.Polygon, 1000.0, 4);
            PathsD united = Clipper.Union(grown, new PathsD(), FillRule.NonZero, 4);
            PathsD result = Clipper.InflatePaths(united, -gap / 2.0, JoinType.Miter, EndType.Polygon, 1000.0, 4);
            return result.Where(path => path.Count >= 3 && (!removeHoles || Clipper.IsPositive(path)))
                .Select(path => new PolygonN(path.Select(q => new FPoint((float)q.x, (float)q.y)))).ToList();
        }
    }
}
