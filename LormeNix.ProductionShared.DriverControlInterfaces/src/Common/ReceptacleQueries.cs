// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.ProductionShared.DriverControlInterfaces.Common
{
    /// <summary>The hole to rout for a receptacle (an electrical box) in a sheet.</summary>
    public static class ReceptacleQueries
    {
        /// <summary>The receptacle's outline; where it has none, the rectangle of its size about its centre.</summary>
        public static IEnumerable<Point2> GetRectangleReceptacleRoutHole(this IOutputReceptacleRecord receptacle)
        {
            if (receptacle.Polygon != null && receptacle.Polygon.Any())
            {
                return receptacle.Polygon;
            }

            double x = receptacle.CenterPoint.X;
            double y = receptacle.CenterPoint.Y;
            double halfWidth = receptacle.ShapeWidth / 2.0;
            double halfHeight = receptacle.ShapeHeight / 2.0;
            return new[] { new Point2(x - halfWidth, y - halfHeight), new Point2(x - halfWidth, y + halfHeight), new Point2(x + halfWidth, y + halfHeight), new Point2(x + halfWidth, y - halfHeight) };
        }

        /// <summary>The centre of a round receptacle and its radius (half its width where no radius is given).</summary>
        public static void GetCircleReceptacleRoutHole(this IOutputReceptacleRecord receptacle, out Point2 center, out float radius)
        {
            center = new Point2(receptacle.CenterPoint.X, receptacle.CenterPoint.Y);
            radius = receptacle.Radius > 0 ? receptacle.Radius : receptacle.ShapeWidth / 2.0f;
        }
    }
}
