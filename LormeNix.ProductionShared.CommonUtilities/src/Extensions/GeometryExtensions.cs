// Part of LormeNix.ProductionShared.CommonUtilities, the production writers' shared helpers,
// which no part holds; written from the callers in the CDT and WUP writers (parts 176, 177).
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.ProductionShared.CommonUtilities.Extensions
{
    /// <summary>Single-precision comparisons and record points as polygons.</summary>
    public static partial class GeometryExtensions
    {
        public static bool IsEqual(this float value1, double value2, double tolerance = 1e-9)
        {
            return NumericComparisonHelper.IsEqual(value1, value2, tolerance);
        }

        public static bool IsNotEqual(this float value1, double value2, double tolerance)
        {
            return NumericComparisonHelper.IsNotEqual(value1, value2, tolerance);
        }

        public static bool IsNotZero(this float value, double tolerance = 1e-9)
        {
            return NumericComparisonHelper.IsNotZero(value, tolerance);
        }

        public static PolygonN ToPolygon(this IEnumerable<Point2> points)
        {
            return new PolygonN(points.Select(p => new FPoint((float)p.X, (float)p.Y)));
        }
    }
}
