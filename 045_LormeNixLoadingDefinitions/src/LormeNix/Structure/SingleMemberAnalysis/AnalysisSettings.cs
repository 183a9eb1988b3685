using System.Collections.Generic;
using LormeNix.Foundation.Units;
using LormeNix.LoadingDefinitions;

namespace LormeNix.Structure.SingleMemberAnalysis
{
    /// <summary>
    /// The analysis engine's own settings: the load combinations it checks long supports for
    /// uplift under, and how hard a support may pull down before it is let go of.
    /// </summary>
    public static class AnalysisSettings
    {
        private const float NegativeSupportRemovalPounds = 10f;

        /// <summary>The basic combinations: D, D + L, D + Lr, D + S and 0.6D + W, each where its loads exist.</summary>
        public static ILoadCombinationDefinitionsProvider HybridLoadCombinationProvider { get; } = new BasicLoadCombinations();

        /// <summary>The downward pull at which a support is let go of, in forceUnit.</summary>
        public static float GetNegativeSupportRemoval(ForceMeasurementUnit forceUnit)
        {
            return NegativeSupportRemovalPounds.ConvertToInternal(ForceMeasurementUnit.Pounds).ConvertToExternal(forceUnit);
        }

        private sealed class BasicLoadCombinations : ILoadCombinationDefinitionsProvider
        {
            public IEnumerable<LoadCombinationDefinition> GetLoadCombinations(bool liveComponentsExist, bool roofLiveComponentsExist, bool snowComponentsExist, bool windComponentsExist)
            {
                yield return new LoadCombinationDefinition("D", new float[] { 1, 0, 0, 0, 0 });
                if (liveComponentsExist)
                    yield return new LoadCombinationDefinition("D + L", new float[] { 1, 1, 0, 0, 0 });
                if (roofLiveComponentsExist)
                    yield return new LoadCombinationDefinition("D + Lr", new float[] { 1, 0, 1, 0, 0 });
                if (snowComponentsExist)
                    yield return new LoadCombinationDefinition("D + S", new float[] { 1, 0, 0, 1, 0 });
                if (windComponentsExist)
                    yield return new LoadCombinationDefinition("0.6D + W", new float[] { 0.6f, 0, 0, 0, 1 });
            }

            // Floor live and roof live each stand in a combination of their own.
            public bool ConsiderRoofLiveAndFloorLiveTogether => false;

            public bool ConsiderUpwardLoadsInPatternedLoadCases => false;
        }
    }
}
