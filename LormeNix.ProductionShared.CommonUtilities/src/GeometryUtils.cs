// Part of LormeNix.ProductionShared.CommonUtilities, the production writers' shared helpers,
// which no part holds; written from the callers in the CDT writer (part 176).
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.ProductionShared.CommonUtilities
{
    /// <summary>Unions and overlaps of outlines.</summary>
    public static partial class GeometryUtils
    {
        /// <summary>
        /// The outlines that the polygons make together once each is grown by the offset (a
        /// router bit's radius); shrunk back by the offset when asked.
        /// </summary>
        public static List<PolygonN> CombinePolygons(List<PolygonN> polygons, double offset, bool shrinkBack)
        {
            var result = new List<PolygonN>();
            foreach (var polygon in polygons)
            {
                polygon.Inflate((float)offset, out PolygonN grown);
                var touching = result.Where(p => p.Intersect(grown)).ToList();
                foreach (var other in touching)
                {
                    result.Remove(other);
                    grown = (grown + other).Cast<PolygonN>().OrderByDescending(p => p.BoundingBox().Right() - p.BoundingBox().Left()).First();
                }

                result.Add(grown);
            }

            if (!shrinkBack)
            {
                return result;
            }

            return result.Select(p => { p.Inflate(-(float)offset, out PolygonN shrunk); return shrunk; }).ToList();
        }

        /// <summary>The pieces that the two polygons share.</summary>
        public static List<PolygonN> GetOverlapPolygons(PolygonN polygon1, PolygonN polygon2)
        {
            var outside = (polygon1 - polygon2).Cast<PolygonN>().ToList();
            if (!outside.Any())
            {
                return polygon1.Overlaps(polygon2) ? new List<PolygonN> { polygon1 } : new List<PolygonN>();
            }

            var pieces = new List<PolygonN> { polygon1 };
            foreach (var part in outside)
            {
                pieces = pieces.SelectMany(p => (p - part).Cast<PolygonN>()).ToList();
            }

            return pieces;
        }
    }
}
