using System.Collections.Generic;
using Lormenix.Design;
using LormeNix.Foundation.Units;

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

        /// <summary>
        /// What a horizontal member's payload asks of its analysis (the single member design
        /// engine, part 184): office-safe loading where the floor calls for it, a roof beam's roof
        /// loads, its holes, and the reactions of loads within the default product's depth of a
        /// support taken apart.
        /// </summary>
        public DesignStandardAnalysisParameters(IHorizontalMemberPayload payload)
            : this(payload.Performance != null && payload.Performance.ApplyOfficeSafeLoad,
                  payload.MemberType == DesignEngineMemberType.RoofBeamVertical || payload.MemberType == DesignEngineMemberType.RoofBeamSloped,
                  payload.Holes, true, ProductDepth(payload.DefaultProduct))
        {
        }

        private static float ProductDepth(IProduct product)
        {
            return product.IsRotated
                ? product.Plies * product.MaterialDetails.MaterialWidth(LengthMeasurementUnit.Feet)
                : product.MaterialDetails.MaterialDepth(LengthMeasurementUnit.Feet);
        }

        public bool ApplyOfficeSafeLoading { get; private set; }

        public bool IsRoof { get; private set; }

        public IEnumerable<IHole> Holes { get; private set; }

        public bool PerformReactionAnalysis { get; private set; }

        public float MemberDepth { get; private set; }

        public bool NodeRemoved { get; set; }
    }
}
