namespace Daldaren.Engineering
{
    /// <summary>
    /// The order a member problem's status takes in the design flow, so that a status can be moved
    /// back (never forward) when what it rests on changes: nothing run yet, the wall's design
    /// estimate not run, the wall problem's estimate not run, supports set, analysis started, load
    /// calculations started, the results (solved, passed, failed, blocked, passed by experience),
    /// which stand level with each other, designed, and last the structure checks started.
    /// Read from its callers (part 204's wall design grouping, which resets a wall at or past its
    /// problem estimate to its design estimate, and moves only later statuses back to it; part
    /// 134's engineering process, which resets members past analysis started to it).
    /// </summary>
    public static class ProblemStatusUtilities
    {
        /// <summary>The status's step in the design flow (0 first).</summary>
        public static int PositionInFlow(this ProblemStatus status)
        {
            switch (status)
            {
                case ProblemStatus.NotSolved:
                    return 0;
                case ProblemStatus.WallDesignEstimateNotRun:
                    return 1;
                case ProblemStatus.WallProblemEstimateNotRun:
                    return 2;
                case ProblemStatus.Supports:
                    return 3;
                case ProblemStatus.AnalysisStarted:
                    return 4;
                case ProblemStatus.LoadCalculationsStarted:
                    return 5;
                case ProblemStatus.Designed:
                    return 7;
                case ProblemStatus.LDSCGeneratorStarted:
                    return 8;
                default:
                    // Solved, Passed, Fail, Blocked, DOE: a result of the analysis and design.
                    return 6;
            }
        }

        /// <summary>
        /// A solid member's design status in the three-way form the framing model reports (part
        /// 185): not designed while its member problem has not reached a result (none yet, the
        /// estimates not run, only its supports set), failed when the result failed or was blocked,
        /// designed when it solved or passed (by design or by experience).
        /// </summary>
        public static LormeNix.Defaults.SimpleDesignStatus GetSimpleDesignStatus(Daldaren.ServiceInterfaces.IExposesMemberProblemSolid solid)
        {
            var problem = solid?.MemberProblem;
            if (problem == null)
                return LormeNix.Defaults.SimpleDesignStatus.NotDesigned;
            switch (problem.Status)
            {
                case ProblemStatus.Solved:
                case ProblemStatus.Passed:
                case ProblemStatus.DOE:
                    return LormeNix.Defaults.SimpleDesignStatus.Designed;
                case ProblemStatus.Fail:
                case ProblemStatus.Blocked:
                    return LormeNix.Defaults.SimpleDesignStatus.Failed;
                default:
                    return LormeNix.Defaults.SimpleDesignStatus.NotDesigned;
            }
        }
    }
}
