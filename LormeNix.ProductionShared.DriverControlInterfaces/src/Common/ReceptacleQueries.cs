// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.ProductionShared.DriverControlInterfaces.Common
{
    /// <summary>The hole to rout for a receptacle (an electrical box) in a sheet.</summary>
    public static class ReceptacleQueries
    {
        /// <summary>The corners of a rectangular receptacle's rout: its polygon.</summary>
        public static IEnumerable<Point2> GetRectangleReceptacleRoutHole(this IOutputReceptacleRecord receptacle)
        {
            return receptacle.Polygon ?? Enumerable.Empty<Point2>();
        }

        /// <summary>The centre (in plan) and radius of a round receptacle's rout.</summary>
        public static void GetCircleReceptacleRoutHole(this IOutputReceptacleRecord receptacle, out Point2 center, out float radius)
        {
            center = new Point2(receptacle.CenterPoint.X, receptacle.CenterPoint.Y);
            radius = receptacle.Radius;
        }
    }
}
