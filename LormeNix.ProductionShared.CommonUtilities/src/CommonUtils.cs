// Part of LormeNix.ProductionShared.CommonUtilities, the production writers' shared helpers,
// which no part holds; written from the callers in the CDT writer (part 176).
using System.Linq;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.ProductionShared.CommonUtilities
{
    /// <summary>Polygons and lines of the records, as the writers draw them.</summary>
    public static partial class CommonUtils
    {
        /// <summary>
        /// The member's outline: its first side view (the elevation) or, when not in elevation,
        /// its second side view.
        /// </summary>
        public static PolygonN GetMemberPolygon(this IOutputMemberRecord member, bool isElevationView = true)
        {
            return new PolygonN(member.SideViews.ElementAt(isElevationView ? 0 : 1).PointList.Select(p => new FPoint((float)p.X, (float)p.Y)));
        }

        /// <summary>The nailing line in plan.</summary>
        public static LineSeg GetNailingLine(this IOutputNailingLineRecord nailingLine)
        {
            return new LineSeg(new FPoint((float)nailingLine.NailLine.StartPoint.X, (float)nailingLine.NailLine.StartPoint.Y),
                new FPoint((float)nailingLine.NailLine.EndPoint.X, (float)nailingLine.NailLine.EndPoint.Y));
        }

        /// <summary>Whether the polygons overlap or touch.</summary>
        public static bool CheckPolygonTouch(PolygonN polygon1, PolygonN polygon2)
        {
            return polygon1.Intersect(polygon2);
        }

        /// <summary>Orders the polygon's points clockwise; returns the polygon.</summary>
        public static PolygonN MakeClockwise(PolygonN polygon)
        {
            polygon.MakeClockwiseOrAntiClockwise(true);
            return polygon;
        }

        /// <summary>Orders the polygon's points counter-clockwise; returns the polygon.</summary>
        public static PolygonN MakeCounterClockwise(PolygonN polygon)
        {
            return polygon.MakeCounterClockwise();
        }
    }
}
