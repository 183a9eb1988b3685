// The truss consolidation comparer contracts and helpers that part 324's hoist zone labelling
// comparer implements and calls. No labelling engine in the tree asks for comparers, so the
// contracts hold no members; the helpers' behaviour is read from the comparer.
namespace Daldaren.ServiceInterfaces.Truss
{
    public interface ITrussConsolidationComparer
    {
    }

    public interface ISortedConsolidationComparer
    {
    }

    public interface ITrussComparer
    {
    }

    public interface ITrussGroupingConsolidationComparer
    {
    }

    /// <summary>
    /// What a comparer asks for two trusses that do not compare equal: a variant of the one
    /// labelling group, or a labelling group of their own.
    /// </summary>
    public enum TrussLabelingConsolidationConsideration
    {
        Consolidate,
        SeparateGroup
    }

    public static class DoTrussesConsolidateResultHelper
    {
        /// <summary>
        /// Turns a comparison into the consolidation answer: trusses that compare equal (0) take one
        /// label; others are a variant of it unless the consideration asks for a separate group.
        /// Returns whether they consolidate.
        /// </summary>
        public static bool Results(int comparison, TrussLabelingConsolidationConsideration consideration, out bool consolidate, out bool variant)
        {
            consolidate = comparison == 0;
            variant = !consolidate && consideration == TrussLabelingConsolidationConsideration.Consolidate;
            return consolidate;
        }
    }

    public static class TrussMatchingUtilities
    {
        /// <summary>
        /// A truss always consolidates with itself, whatever a comparer would make of it (the hoist
        /// zone comparer never finds a truss with an isolated zone equal, itself included). Returns
        /// whether the answer is overridden; overrideResult is then the answer.
        /// </summary>
        public static bool OverrideConsolidation(IBasicTruss truss1, IBasicTruss truss2, out bool overrideResult)
        {
            overrideResult = truss1 != null && ReferenceEquals(truss1, truss2);
            return overrideResult;
        }

        public static bool OverrideConsolidation(IBasicTruss truss1, IBasicTruss truss2, out bool overrideResult, out bool consolidate, out bool variant)
        {
            bool overridden = OverrideConsolidation(truss1, truss2, out overrideResult);
            consolidate = overrideResult;
            variant = false;
            return overridden;
        }
    }
}
