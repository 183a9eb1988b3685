/*
 * Computes the CSA load duration factor for a load combination from the ratio of the member's dead
 * load to its non-dead load, with the non-dead load taken from a small set of reference
 * combinations. A builder assembles those reference combinations once from analysis results or
 * axial loads and caches their identifiers; GetLoadDurationFactors then creates a factors object
 * for one spacing ratio that shares the assembler. In GetLoadDurationFactor, the identifier's snow
 * and live parts choose which reference combination to look up, and the subclass supplies its
 * unfactored load total. LdfLoadCombinations defines which reference combinations exist, depending
 * on which load types are present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Analysis;
using LormeNix.LoadingDefinitions;

namespace LormeNix.SingleMemberDesign.NorthAmerica
{
    /// <summary>
    /// Base class that holds the cached reference identifiers and the spacing ratio, and leaves the
    /// load total of a reference combination to subclasses.
    /// </summary>
    public abstract class CsaLoadDurationFactors : LoadDurationFactors
    {
        protected float spacingRatio;
        protected List<LoadCombinationIdentifier> ldfIdentifiers;

        public CsaLoadDurationFactors(float spacingRatio, List<LoadCombinationIdentifier> identifiers)
        {
            this.spacingRatio = spacingRatio;
            this.ldfIdentifiers = identifiers;
        }

        /// <summary>
        /// Dead-only combinations return 0.65, and combinations with wind as principal load return
        /// 1.15. Otherwise the result is 1 − 0.5·log10(|dead| / |non-dead|), floored at 0.65, and
        /// is applied only when dead exceeds non-dead. Example: dead 300 and non-dead 100 give 1 −
        /// 0.5·0.477 ≈ 0.76; dead 1000 and non-dead 100 give 0.5, which is raised to 0.65; dead 80
        /// and non-dead 100 give 1.0.
        /// </summary>
        public override float GetLoadDurationFactor(LoadCombinationIdentifier identifier, float wfDead, bool useSimilarLiveLoadCases = false)
        {
            if (IsPermanentLoading(identifier))
                return 0.65f;
            if (IsShortTermLoading(identifier))
                return 1.15f;

            // Only the dead load passed in is compared with the non-dead load; no other component
            // is added to it.
            float totalMemberWf = wfDead;
            var hasSnowComponent = identifier.SnowLoadCase != null;
            var hasSnowLoadAsMain = LsdLoadCombinations.IsPrincipalInCombination(identifier, LoadCase.Snow);
            var hasLiveComponent = identifier.LiveLoadCase != null;
            var hasLiveLoadAsMain = LsdLoadCombinations.IsPrincipalInCombination(identifier, LoadCase.Live);

            // Find load combinations that are a primary load case.
            LoadCombinationIdentifier ldfNonDeadIdentifier = null;
            if (hasSnowLoadAsMain && hasLiveComponent)
            {
                // With snow principal and live present, this matches the reference combination
                // whose snow factor is 1 and live factor is 0.5 and whose live case matches this
                // identifier's. A match needs identical contents, or similar contents when
                // useSimilarLiveLoadCases is set. The factors are compared within 0.001 because
                // they are floats.
                ldfNonDeadIdentifier = ldfIdentifiers.FirstOrDefault(ldfIdentifier =>
                {
                    if (ldfIdentifier.SnowLoadCase != null
                        && Math.Abs(ldfIdentifier.Definition.LoadCaseFactor(LoadCase.Snow) - 1) < 0.001
                        && ldfIdentifier.LiveLoadCase != null
                        && (ldfIdentifier.LiveLoadCase.SameContents(identifier.LiveLoadCase) || (useSimilarLiveLoadCases && ldfIdentifier.LiveLoadCase.SimilarContents(identifier.LiveLoadCase))))
                        return Math.Abs(ldfIdentifier.Definition.LoadCaseFactor(LoadCase.Live) - 0.5f) < 0.001;
                    return false;
                });
            }
            else if (hasLiveLoadAsMain && hasSnowComponent)
            {
                // This is the mirror case, with live principal and snow present: it requires a
                // snow factor of 0.5 and a live factor of 1.
                ldfNonDeadIdentifier = ldfIdentifiers.FirstOrDefault(ldfIdentifier =>
                {
                    if (ldfIdentifier.SnowLoadCase != null
                        && Math.Abs(ldfIdentifier.Definition.LoadCaseFactor(LoadCase.Snow) - 0.5f) < 0.001
                        && ldfIdentifier.LiveLoadCase != null
                        && (ldfIdentifier.LiveLoadCase.SameContents(identifier.LiveLoadCase) || (useSimilarLiveLoadCases && ldfIdentifier.LiveLoadCase.SimilarContents(identifier.LiveLoadCase))))
                        return Math.Abs(ldfIdentifier.Definition.LoadCaseFactor(LoadCase.Live) - 1) < 0.001;
                    return false;
                });
            }
            // No Snow component, but handle Live.
            else if (hasLiveComponent)
            {
                // This matches a live-only reference combination at full live factor whose live
                // case matches this identifier's.
                ldfNonDeadIdentifier = ldfIdentifiers.FirstOrDefault(ldfIdentifier =>
                {
                    if (ldfIdentifier.SnowLoadCase == null
                        && ldfIdentifier.LiveLoadCase != null
                        && (ldfIdentifier.LiveLoadCase.SameContents(identifier.LiveLoadCase) || (useSimilarLiveLoadCases && ldfIdentifier.LiveLoadCase.SimilarContents(identifier.LiveLoadCase))))
                        return Math.Abs(ldfIdentifier.Definition.LoadCaseFactor(LoadCase.Live) - 1) < 0.001;
                    return false;
                });
            }
            // No Live component, but handle Snow.
            else if (hasSnowComponent)
            {
                // The snow-only lookup does not compare load case contents, so the first reference
                // combination with snow at factor 1 and no live is taken.
                ldfNonDeadIdentifier = ldfIdentifiers.FirstOrDefault(ldfIdentifier =>
                {
                    return ldfIdentifier.SnowLoadCase != null
                            && Math.Abs(ldfIdentifier.Definition.LoadCaseFactor(LoadCase.Snow) - 1) < 0.001
                            && ldfIdentifier.LiveLoadCase == null;
                });
            }

            var wfNonDead = 0.0f;
            // If no reference combination matched, or no branch applied, wfNonDead stays zero and
            // the zero-load test below returns 0.65.
            if (ldfNonDeadIdentifier != null)
            {
                wfNonDead = UnfactoredNonDead(ldfNonDeadIdentifier);
            }

            // A non-dead load within the force tolerance is treated as absent; this also keeps the
            // ratio below from dividing by zero.
            if (Math.Abs(wfNonDead) < FragmentUtility.ToleranceForce_Pounds)
                return 0.65f;

            if (Math.Abs(totalMemberWf) > Math.Abs(wfNonDead))
                return Math.Max(1.0f - 0.5f * (float)Math.Log10(Math.Abs(totalMemberWf / wfNonDead)), 0.65f);

            return 1.0f;
        }

        /// <summary>
        /// Returns the total unfactored load of the matched reference combination, assembled for
        /// this object's spacing ratio.
        /// </summary>
        protected abstract float UnfactoredNonDead(LoadCombinationIdentifier ldfCombinationIdentifier);

        /// <summary>
        /// Permanent means the identifier has no live, roof live, snow or wind case, so only dead
        /// load acts.
        /// </summary>
        private bool IsPermanentLoading(LoadCombinationIdentifier identifier)
        {
            return identifier.LiveLoadCase == null &&
                   identifier.RoofLiveLoadCase == null &&
                   identifier.SnowLoadCase == null &&
                   identifier.WindLoadCase == null;
        }

        private bool IsShortTermLoading(LoadCombinationIdentifier identifier)
        {
            return LsdLoadCombinations.IsPrincipalInCombination(identifier, LoadCase.Wind);
        }
    }

    /// <summary>
    /// Spanning-member variant that totals normal loads over analysis node solutions.
    /// </summary>
    public class CsaSpanningLoadDurationFactors : CsaLoadDurationFactors
    {
        private float slope;
        private LoadCombinationAssembler<IEnumerable<AnalysisNodeSolution>> ldfAssembler;

        public CsaSpanningLoadDurationFactors(float slope,
                                          float spacingRatio,
                                          LoadCombinationAssembler<IEnumerable<AnalysisNodeSolution>> ldfAssembler,
                                          List<LoadCombinationIdentifier> identifiers) : base(spacingRatio, identifiers)
        {
            this.slope = slope;
            this.ldfAssembler = ldfAssembler;
        }

        protected override float UnfactoredNonDead(LoadCombinationIdentifier ldfCombinationIdentifier)
        {
            // Passes 1 and the spacing ratio to the assembler, then sums the normal load of the
            // resulting node solutions.
            return DesignStandard.CalculateTotalNormalLoad(ldfAssembler.GetLoadCombination(ldfCombinationIdentifier, 1, spacingRatio));
        }
    }

    public class CsaSpanningLoadDurationFactorsBuilder : LoadDurationFactorsBuilder
    {
        private readonly float slope;
        private readonly LoadCombinationAssembler<IEnumerable<AnalysisNodeSolution>> ldfAssembler;
        private readonly List<LoadCombinationIdentifier> identifiers;

        /// <summary>
        /// Strips each analysis solution down to its node solutions, so that the assembler combines
        /// node results under the LdfLoadCombinations definitions.
        /// </summary>
        public CsaSpanningLoadDurationFactorsBuilder(IEnumerable<LoadingResult<LoadFragmentIdentifier, AnalysisSolution>> analysisSolutionFragments, float slope, bool roofBeamMovingLoadCA, bool useBareJoistLoadCombinations = false) : base()
        {
            var analysisNodeSolutions = analysisSolutionFragments.Select(solution => new LoadingResult<LoadFragmentIdentifier, IEnumerable<AnalysisNodeSolution>>(solution.LoadIdentifier, solution.LoadObject.NodeSolutions)).ToList();
            var loadCombinationDefinitions = new LdfLoadCombinations();
            this.ldfAssembler = new LoadCombinationAssembler<IEnumerable<AnalysisNodeSolution>>(analysisNodeSolutions, loadCombinationDefinitions, new AnalysisNodeSolutionBuilder(), roofBeamMovingLoadCA, useBareJoistLoadCombinations);
            // The identifiers are cached once here and passed by reference to every factors object
            // this builder creates.
            identifiers = ldfAssembler.GetLoadCombinations().Select(result => result.LoadIdentifier).ToList();
            this.slope = slope;
        }

        public override LoadDurationFactors GetLoadDurationFactors(float spacingRatio)
        {
            return new CsaSpanningLoadDurationFactors(slope, spacingRatio, ldfAssembler, identifiers);
        }
    }

    /// <summary>
    /// Axial-member variant that totals axial loads instead of normal loads.
    /// </summary>
    internal class CsaAxialLoadDurationFactors : CsaLoadDurationFactors
    {
        private LoadCombinationAssembler<List<AxialLoad>> ldfAssembler;

        internal CsaAxialLoadDurationFactors(float spacingRatio, LoadCombinationAssembler<List<AxialLoad>> ldfAssembler, List<LoadCombinationIdentifier> identifiers) : base(spacingRatio, identifiers)
        {
            this.ldfAssembler = ldfAssembler;
        }

        protected override float UnfactoredNonDead(LoadCombinationIdentifier ldfCombinationIdentifier)
        {
            return DesignStandard.CalculateTotalAxialLoad(ldfAssembler.GetLoadCombination(ldfCombinationIdentifier, 1, spacingRatio));
        }
    }

    internal class CsaAxialLoadDurationFactorsBuilder : LoadDurationFactorsBuilder
    {
        private readonly LoadCombinationAssembler<List<AxialLoad>> ldfAssembler;
        private readonly List<LoadCombinationIdentifier> identifiers;

        internal CsaAxialLoadDurationFactorsBuilder(IEnumerable<LoadingResult<LoadFragmentIdentifier, List<AxialLoad>>> axialLoadFragments)
        {
            var loadCombinationDefinitions = new LdfLoadCombinations();
            // Both boolean options are passed as false for axial loads, unlike the spanning
            // builder, which passes them through from its caller.
            this.ldfAssembler = new LoadCombinationAssembler<List<AxialLoad>>(axialLoadFragments, loadCombinationDefinitions, new LoadObjectBuilder<AxialLoad>(), false, false);
            identifiers = ldfAssembler.GetLoadCombinations().Select(result => result.LoadIdentifier).ToList();
        }

        public override LoadDurationFactors GetLoadDurationFactors(float spacingRatio)
        {
            return new CsaAxialLoadDurationFactors(spacingRatio, ldfAssembler, identifiers);
        }
    }

    // Prescriptively define the following load combinations as Principal/CF.
    // The order of these load combinations is important.
    internal class LdfLoadCombinations : ILoadCombinationDefinitionsProvider
    {
        public LdfLoadCombinations() { }

        /// <summary>
        /// Yields only the definitions whose load types exist. The snow-only and live-only
        /// definitions appear alone, and the two mixed definitions appear only when snow and some
        /// live type are both present. Roof live counts as live here, so these definitions carry no
        /// separate roof live factor.
        /// </summary>
        IEnumerable<LoadCombinationDefinition> ILoadCombinationDefinitionsProvider.GetLoadCombinations(bool liveComponentsExist, bool roofLiveComponentsExist, bool snowComponentsExist, bool windComponentsExist)
        {
            if (snowComponentsExist)
                yield return new LoadCombinationDefinition("S", new float[] { 0, 0, 0, 1, 0 });

            if (liveComponentsExist || roofLiveComponentsExist)
                yield return new LoadCombinationDefinition("L", new float[] { 0, 1, 0, 0, 0 });

            if (snowComponentsExist && (liveComponentsExist || roofLiveComponentsExist))
            {
                yield return new LoadCombinationDefinition("S + 0.5L", new float[] { 0, 0.5f, 0, 1, 0 });
                yield return new LoadCombinationDefinition("0.5S + L", new float[] { 0, 1, 0, 0.5f, 0 });
            }
        }

        bool ILoadCombinationDefinitionsProvider.ConsiderRoofLiveAndFloorLiveTogether
        {
            get { return true; }
        }

        bool ILoadCombinationDefinitionsProvider.ConsiderUpwardLoadsInPatternedLoadCases
        {
            get { return true; }
        }
    }
}
