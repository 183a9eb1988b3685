// Part of LormeNix.ProductionShared.CommonUtilities, the production writers' shared helpers, which no
// part of the suite holds; written from the BTL writer's callers (part 174) with only the members they use.
using System;
using System.Linq;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.ProductionShared.CommonUtilities
{
    /// <summary>Where an obstruction (a pipe, duct or lifting point) crosses the members of an assembly.</summary>
    public static partial class ObstructionUtils
    {
        /// <summary>
        /// The obstruction's centre line in the assembly's elevation: the line through its centre
        /// along the longest side of its outline, as long as that side; null without an outline.
        /// </summary>
        public static LineSeg GetObstructionCenterLineSeg(this IOutputAssemblyObstructionRecord obstruction, OutputAssemblyType assemblyType)
        {
            var outline = new PolygonN((obstruction.Polygon ?? Enumerable.Empty<Point2>()).Select(point => new FPoint((float)point.X, (float)point.Y)));
            if (outline.NumPoints < 2)
            {
                return null;
            }

            return outline.Side(outline.iIndexStartOfLongestSide()).ParallelPoint(new FPoint((float)obstruction.CenterPoint.X, (float)obstruction.CenterPoint.Y));
        }

        /// <summary>
        /// The line across the member through the lifting point's centre, square to the member's
        /// longest side and cut to the member's elevation; null where it misses the member.
        /// </summary>
        public static LineSeg GetLiftingPointCenterLineSeg(this IOutputAssemblyObstructionRecord liftingPoint, OutputAssemblyType assemblyType, IOutputMemberRecord member)
        {
            var elevation = member.GetMemberPolygon(true);
            if (elevation.NumPoints < 3)
            {
                return null;
            }

            double angle = elevation.Side(elevation.iIndexStartOfLongestSide()).FindAngleToHorizontal() + (Math.PI / 2.0);
            double reach = (elevation.Right() - elevation.Left()) + (elevation.Top() - elevation.Bottom());
            var centre = new FPoint((float)liftingPoint.CenterPoint.X, (float)liftingPoint.CenterPoint.Y);
            var across = new LineSeg(
                new FPoint((float)(centre.X - (reach * Math.Cos(angle))), (float)(centre.Y - (reach * Math.Sin(angle)))),
                new FPoint((float)(centre.X + (reach * Math.Cos(angle))), (float)(centre.Y + (reach * Math.Sin(angle)))));
            return elevation.GetIntersectLineSegments(across).FirstOrDefault();
        }
    }
}
