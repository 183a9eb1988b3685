using System.Collections.Generic;
using System.Linq;
using Daldaren.ServiceInterfaces;
using LormeNix.Geometry;
using Lormenix.Design;

// The ply-to-ply fastening zones of a solid member's design (part 186's member report), which no
// part holds: written from its callers.
namespace Daldaren.Engineering
{
    /// <summary>
    /// A zone of a multi-ply member and the fastener the design selected to join its plies there
    /// (null when none was selected).
    /// </summary>
    public class FastenerRegion
    {
        public FastenerRegion(LineSeg2D zone, FastenerResults fastenerSolution)
        {
            Zone = zone;
            FastenerSolution = fastenerSolution;
        }

        public LineSeg2D Zone { get; }

        public FastenerResults FastenerSolution { get; }
    }

    public static partial class SolidDesignEngineUtility
    {
        /// <summary>
        /// The zones of the member's ply-to-ply design, each with its selected fastener; none when
        /// the member has no spanning design.
        /// </summary>
        public static IEnumerable<FastenerRegion> PlyToPlyZones(IMemberReportable member)
        {
            var solution = GetHorizontalSpanningSolution(member as IExposesMemberProblemSolid);
            if (solution?.PlyToPlySolutions == null)
                return Enumerable.Empty<FastenerRegion>();
            return solution.PlyToPlySolutions.Select(zone => new FastenerRegion(zone.Key,
                zone.Value.ConnectorResults.Select(pair => pair.Value).FirstOrDefault(results => results.Selected))).ToList();
        }
    }
}
