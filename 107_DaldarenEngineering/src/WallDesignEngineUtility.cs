namespace Daldaren.Engineering
{
    using System.Collections.Generic;
    using System.Linq;

    using LormeNix.ModeledTruss;
    using LormeNix.ModeledWall;
    using LormeNix.WallDesignEngine;

    using Daldaren.ServiceInterfaces;
    using Daldaren.Shared;

    /// <summary>
    /// The program's access to the wall design engine plug-in (none until the program is handed
    /// one): which walls it analyses or designs, and the run that puts its reactions on a wall's
    /// member problem.
    /// </summary>
    public static class WallDesignEngineUtility
    {
        public static IWallDesignEngine Engine { get; set; }

        public static bool EngineExists
        {
            get { return Engine != null; }
        }

        /// <summary>
        /// A wall the engine cannot analyse (no engine, not a modeled wall, or properties missing)
        /// is left out of the analysis.
        /// </summary>
        public static bool ShouldSkipAnalysis(IMemberProblem mp)
        {
            return !(mp is IModeledWall wall) || !EngineExists || !Engine.CanAnalyze(wall);
        }

        /// <summary>
        /// Whether the engine takes the wall, and through performDesign whether it designs it too:
        /// Load only analyses; Integrated and Validate design a wall set for design (within the
        /// selection when design is limited to it) that the engine can design. Daldaren leaves
        /// walls to the program's analyzer.
        /// </summary>
        public static bool ShouldAnalyzeWithWallDesignEngine(IMemberProblem mp, IAnalysisBehavior analysisBehavior, ref bool performDesign)
        {
            performDesign = false;
            if (!(mp is IModeledWall wall) || !EngineExists)
            {
                return false;
            }

            switch (analysisBehavior.WallMethod)
            {
                case AnalysisType.Load:
                    break;
                case AnalysisType.Integrated:
                case AnalysisType.Validate:
                    performDesign = mp.IsSetForDesign
                        && (!analysisBehavior.LimitDesignToSelectionSet || analysisBehavior.DesignSelectionSet.Contains(mp.Parent))
                        && Engine.CanDesign(wall);
                    break;
                default:
                    return false;
            }

            return performDesign || Engine.CanAnalyze(wall);
        }

        public static void Analyze(IMemberProblemWall mpW, bool outputToTrace)
        {
            ApplySolution(mpW, Engine.AnalyzeWall((IModeledWall)mpW));
        }

        public static void Design(IMemberProblemWall mpW, bool outputToTrace)
        {
            ApplySolution(mpW, Engine.DesignWall((IModeledWall)mpW));
        }

        /// <summary>
        /// Puts the solution's support reactions on the member problem (downward, in the program's
        /// units, as the truss reactions are) and sets its status: solved when the engine gave a
        /// solution without failures.
        /// </summary>
        private static void ApplySolution(IMemberProblemWall mpW, IWallDesignSolution solution)
        {
            Units units = UnitsFactory.DefaultInstance;
            IEnumerable<KeyValuePair<LormeNix.Loading.IModeledReaction, IMemberBearing>> reactions = solution?.WallReactions ?? Enumerable.Empty<KeyValuePair<LormeNix.Loading.IModeledReaction, IMemberBearing>>();
            foreach (KeyValuePair<LormeNix.Loading.IModeledReaction, IMemberBearing> pair in reactions)
            {
                LormeNix.Loading.IModeledReaction reaction = pair.Key;
                IMemberBearing bearing = pair.Value;
                mpW.AddAnalysisReaction(
                    units.DistanceFromSuite((float)reaction.Location.X),
                    units.DistanceFromSuite((float)reaction.Location.Y),
                    -units.ConcentratedLoadFromSuite(reaction.Reaction),
                    (LoadCaseComponent)(int)reaction.TypeOfLoad,
                    bearing == null ? string.Empty : bearing.ConnectingEntityName,
                    bearing == null ? System.Guid.Empty : bearing.ConnectingEntityIds.FirstOrDefault());
            }

            bool solved = solution != null && (solution.FailureMessages == null || !solution.FailureMessages.Any());
            mpW.SetStatus(solved ? ProblemStatus.Solved : ProblemStatus.NotSolved);
        }
    }
}
