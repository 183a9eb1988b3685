using System.Collections.Generic;
using Lormenix.Design;

namespace LormeNix.Structure.SingleMemberAnalysis
{
    /// <summary>
    /// What the design standard asks of a member's analysis: the office-safe (on a roof, moving)
    /// live load, the holes, whether reactions of loads over a support are taken apart (for loads
    /// within MemberDepth, in feet, of a node). NodeRemoved is set once the analysis lets go of a
    /// support.
    /// </summary>
    public class DesignStandardAnalysisParameters
    {
        public DesignStandardAnalysisParameters(bool applyOfficeSafeLoading, bool isRoof, IEnumerable<IHole> holes, bool performReactionAnalysis, float memberDepth)
        {
            ApplyOfficeSafeLoading = applyOfficeSafeLoading;
            IsRoof = isRoof;
            Holes = holes;
            PerformReactionAnalysis = performReactionAnalysis;
            MemberDepth = memberDepth;
        }

        public bool ApplyOfficeSafeLoading { get; private set; }

        public bool IsRoof { get; private set; }

        public IEnumerable<IHole> Holes { get; private set; }

        public bool PerformReactionAnalysis { get; private set; }

        public float MemberDepth { get; private set; }

        public bool NodeRemoved { get; set; }
    }
}
