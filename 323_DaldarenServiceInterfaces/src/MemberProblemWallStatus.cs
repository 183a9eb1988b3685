using System.Linq;
using LormeNix.Defaults;

// The design status of a whole wall, which part 185's framing model gives each wall from its member
// problem: the worst of its design groupings', read as the wall rows of the search view read them
// (a grouping passed, or designed by others, passes).
namespace Daldaren.ServiceInterfaces
{
    public static class MemberProblemWallStatus
    {
        /// <summary>
        /// Failed when a designed grouping did not pass (failed, blocked, or any other status than
        /// passed or designed by others); else not designed when a grouping has no solution yet, or
        /// the wall has no grouping; else designed.
        /// </summary>
        public static DesignStatus GetWorstDesignStatus(this IMemberProblemWall wall)
        {
            var groupings = wall?.DesignGroupings;
            if (groupings == null || groupings.Count == 0)
            {
                return DesignStatus.NotDesigned;
            }

            var solutions = groupings.Select(grouping => grouping?.DesignGroupingSolution).ToList();
            if (solutions.Any(solution => solution != null && solution.DesignStatus != DesignStatus.Designed && solution.DesignStatus != DesignStatus.DOE))
            {
                return DesignStatus.Failed;
            }

            return solutions.Any(solution => solution == null) ? DesignStatus.NotDesigned : DesignStatus.Designed;
        }
    }
}
