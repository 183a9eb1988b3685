using System.Collections.Generic;
using LormeNix.Analysis;
using LormeNix.LoadingDefinitions;
using LormeNix.Support;

namespace LormeNix.Structure.SingleMemberAnalysis
{
    /// <summary>
    /// Analyses a single member on its supports (lengths in feet, slope in degrees, EI and EA of
    /// the member), load fragment by load fragment.
    /// </summary>
    public interface IMemberAnalysisEngine
    {
        IEnumerable<LoadingResult<LoadType, AnalysisNodeSolution>> CalculateReactions(float length, float slope, IEnumerable<ISupport> supports, ILoadingContainer loads, double ei, double ea);

        /// <summary>
        /// The analysis of each load fragment; passThruLoadingSupports are the long supports whose
        /// load passes straight through, and reactionFragments the reactions at each node.
        /// </summary>
        /// <summary>
        /// The member's analog on its supports: a node at each support's ends, or at each of a
        /// long support's nodes when includeLongSupportInternalNodes.
        /// </summary>
        MemberAnalog CreateMemberAnalog(float length, float slope, IEnumerable<ISupport> supports, bool includeLongSupportInternalNodes);

        IEnumerable<LoadingResult<LoadFragmentIdentifier, AnalysisSolution>> PerformFullAnalysis(float length, float slope, IEnumerable<ISupport> supports, ILoadingContainer loads, double ei, double ea, out IEnumerable<ISupport> passThruLoadingSupports, DesignStandardAnalysisParameters designParameters, out List<IReactionFragment> reactionFragments);
    }
}
