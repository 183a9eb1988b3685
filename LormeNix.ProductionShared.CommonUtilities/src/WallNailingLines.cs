// Part of LormeNix.ProductionShared.CommonUtilities, the production writers' shared helpers, which no
// part of the suite holds; written from the BTL writer's callers (part 174) with only the members they use.
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProductionShared.CommonUtilities.Extensions;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.ProductionShared.CommonUtilities
{
    public static partial class WallUtils
    {
        /// <summary>The nailing lines that run over one of the sheathing members, in the wall's elevation.</summary>
        public static IEnumerable<IOutputNailingLineRecord> FilterSheathingNailingLines(List<IOutputNailingLineRecord> nailingLines, IEnumerable<IOutputMemberRecord> sheathingMembers)
        {
            var outlines = sheathingMembers.Select(member => member.Points.ToPolygon()).ToList();
            return nailingLines.Where(nailingLine => outlines.Any(outline => outline.IsLineIntersectingOrInsideButNotOn(nailingLine.GetNailingLine(), Tolerance.Distance))).ToList();
        }
    }
}
