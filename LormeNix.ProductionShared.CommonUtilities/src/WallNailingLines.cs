// Part of LormeNix.ProductionShared.CommonUtilities, the production writers' shared helpers, which no
// part of the suite holds; written from the BTL writer's callers (part 174) with only the members they use.
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.ProductionShared.CommonUtilities
{
    public static partial class WallUtils
    {
        /// <summary>The nailing lines that run over one of the sheathing members, in the wall's elevation.</summary>
        public static IEnumerable<IOutputNailingLineRecord> FilterSheathingNailingLines(List<IOutputNailingLineRecord> nailingLines, IEnumerable<IOutputMemberRecord> sheathingMembers)
        {
            var outlines = sheathingMembers.Select(member => new PolygonN(member.Points.Select(point => new FPoint((float)point.X, (float)point.Y)))).ToList();
            return nailingLines.Where(nailingLine =>
            {
                var line = new LineSeg(new FPoint((float)nailingLine.NailLine.StartPoint.X, (float)nailingLine.NailLine.StartPoint.Y), new FPoint((float)nailingLine.NailLine.EndPoint.X, (float)nailingLine.NailLine.EndPoint.Y));
                return outlines.Any(outline => outline.IsLineIntersectingOrInsideButNotOn(line, Tolerance.Distance));
            }).ToList();
        }
    }
}
