using System.Collections.Generic;
using System.Linq;
using Lormenix.Design;

namespace LormeNix.LoadingDefinitions
{
    /// <summary>
    /// The groups of allowable stress combinations of the American codes: the IBC's basic ones, the
    /// IBC's alternative (IRC) ones, and Florida's.
    /// </summary>
    public enum ASDLoadCombinationsBuildingCodeGroup
    {
        IBC,
        IRC_Alt,
        FBC_FF,
    }

    /// <summary>
    /// A design standard's load combinations as a list of definitions, each given when every load
    /// case it holds (besides dead) is on the member. Factors are in the order of
    /// <see cref="LoadCase"/>: dead, live, roof live, snow, wind.
    /// </summary>
    public abstract class LoadCombinationList : ILoadCombinationDefinitionsProvider
    {
        protected abstract IEnumerable<LoadCombinationDefinition> Definitions { get; }

        public IEnumerable<LoadCombinationDefinition> GetLoadCombinations(bool liveComponentsExist, bool roofLiveComponentsExist, bool snowComponentsExist, bool windComponentsExist)
        {
            return Definitions.Where(definition =>
                (definition.LoadCaseFactor(LoadCase.Live) == 0f || liveComponentsExist || (roofLiveComponentsExist && definition.LoadCaseFactor(LoadCase.LiveRoof) != 0f))
                && (definition.LoadCaseFactor(LoadCase.LiveRoof) == 0f || roofLiveComponentsExist || (liveComponentsExist && definition.LoadCaseFactor(LoadCase.Live) != 0f))
                && (definition.LoadCaseFactor(LoadCase.Snow) == 0f || snowComponentsExist)
                && (definition.LoadCaseFactor(LoadCase.Wind) == 0f || windComponentsExist));
        }

        public bool ConsiderRoofLiveAndFloorLiveTogether => true;

        public bool ConsiderUpwardLoadsInPatternedLoadCases => true;

        protected static LoadCombinationDefinition Combination(string name, float dead, float live, float roofLive, float snow, float wind)
        {
            return new LoadCombinationDefinition(name, new[] { dead, live, roofLive, snow, wind });
        }
    }

    /// <summary>
    /// The limit states combinations of the Canadian codes (NBCC, design to CSA O86): the ultimate
    /// ones, with snow and wind scaled by their importance factors, and the serviceability ones,
    /// with snow and wind scaled by theirs. The principal load of a combination is the one of the
    /// largest factor.
    /// </summary>
    public class LsdLoadCombinations : LoadCombinationList
    {
        private readonly List<LoadCombinationDefinition> ultimate;
        private readonly List<LoadCombinationDefinition> serviceability;

        public LsdLoadCombinations(float snowImportanceUltimate, float windImportanceUltimate, BuildingCodeType buildingCode, float snowImportanceServiceability, float windImportanceServiceability)
        {
            BuildingCode = buildingCode;
            float s = 1.5f * snowImportanceUltimate, w = 1.4f * windImportanceUltimate;
            ultimate = new List<LoadCombinationDefinition>
            {
                Combination("1.4D", 1.4f, 0, 0, 0, 0),
                Combination("1.25D + 1.5L", 1.25f, 1.5f, 1.5f, 0, 0),
                Combination("1.25D + 1.5L + 0.5S", 1.25f, 1.5f, 1.5f, 0.5f * snowImportanceUltimate, 0),
                Combination("1.25D + 1.5L + 0.4W", 1.25f, 1.5f, 1.5f, 0, 0.4f * windImportanceUltimate),
                Combination("1.25D + 1.5S", 1.25f, 0, 0, s, 0),
                Combination("1.25D + 1.5S + 0.5L", 1.25f, 0.5f, 0.5f, s, 0),
                Combination("1.25D + 1.5S + 0.4W", 1.25f, 0, 0, s, 0.4f * windImportanceUltimate),
                Combination("1.25D + 1.4W", 1.25f, 0, 0, 0, w),
                Combination("1.25D + 1.4W + 0.5L", 1.25f, 0.5f, 0.5f, 0, w),
                Combination("1.25D + 1.4W + 0.5S", 1.25f, 0, 0, 0.5f * snowImportanceUltimate, w),
                Combination("0.9D + 1.4W", 0.9f, 0, 0, 0, w),
            };
            serviceability = new List<LoadCombinationDefinition>
            {
                Combination("D", 1, 0, 0, 0, 0),
                Combination("D + L", 1, 1, 1, 0, 0),
                Combination("D + S", 1, 0, 0, snowImportanceServiceability, 0),
                Combination("D + L + 0.5S", 1, 1, 1, 0.5f * snowImportanceServiceability, 0),
                Combination("D + S + 0.5L", 1, 0.5f, 0.5f, snowImportanceServiceability, 0),
                Combination("D + W", 1, 0, 0, 0, windImportanceServiceability),
            };
        }

        public BuildingCodeType BuildingCode { get; private set; }

        protected override IEnumerable<LoadCombinationDefinition> Definitions
        {
            get { return ultimate.Concat(serviceability); }
        }

        public bool IsServiceabilityCombination(LoadCombinationIdentifier identifier)
        {
            return serviceability.Any(definition => definition.Name == identifier.Name);
        }

        public bool IsUltimateLimitCombination(LoadCombinationIdentifier identifier)
        {
            return ultimate.Any(definition => definition.Name == identifier.Name);
        }

        /// <summary>
        /// True when the load case is in the combination at the largest factor of its loads other
        /// than dead: in 1.25D + 1.5S + 0.5L snow is principal, live a companion.
        /// </summary>
        public static bool IsPrincipalInCombination(LoadCombinationIdentifier identifier, LoadCase loadCase)
        {
            float factor = identifier.Definition.LoadCaseFactor(loadCase);
            return factor > 0f && new[] { LoadCase.Live, LoadCase.LiveRoof, LoadCase.Snow, LoadCase.Wind }.All(other => identifier.Definition.LoadCaseFactor(other) <= factor);
        }
    }

    /// <summary>
    /// The allowable stress combinations of the American codes (design to the NDS), by group.
    /// </summary>
    public class AsdLoadCombinations : LoadCombinationList
    {
        private readonly List<LoadCombinationDefinition> definitions;

        public AsdLoadCombinations(ASDLoadCombinationsBuildingCodeGroup group)
        {
            Group = group;
            if (group == ASDLoadCombinationsBuildingCodeGroup.IRC_Alt)
            {
                definitions = new List<LoadCombinationDefinition>
                {
                    Combination("D", 1, 0, 0, 0, 0),
                    Combination("D + L", 1, 1, 0, 0, 0),
                    Combination("D + L + Lr", 1, 1, 1, 0, 0),
                    Combination("D + L + S", 1, 1, 0, 1, 0),
                    Combination("D + L + 0.6W", 1, 1, 0, 0, 0.6f),
                    Combination("D + L + 0.6W + S/2", 1, 1, 0, 0.5f, 0.6f),
                    Combination("D + L + S + 0.3W", 1, 1, 0, 1, 0.3f),
                    Combination("0.6D + 0.6W", 0.6f, 0, 0, 0, 0.6f),
                };
            }
            else
            {
                definitions = new List<LoadCombinationDefinition>
                {
                    Combination("D", 1, 0, 0, 0, 0),
                    Combination("D + L", 1, 1, 0, 0, 0),
                    Combination("D + Lr", 1, 0, 1, 0, 0),
                    Combination("D + S", 1, 0, 0, 1, 0),
                    Combination("D + 0.75L + 0.75Lr", 1, 0.75f, 0.75f, 0, 0),
                    Combination("D + 0.75L + 0.75S", 1, 0.75f, 0, 0.75f, 0),
                    Combination("D + 0.6W", 1, 0, 0, 0, 0.6f),
                    Combination("D + 0.75L + 0.45W + 0.75S", 1, 0.75f, 0, 0.75f, 0.45f),
                    Combination("0.6D + 0.6W", 0.6f, 0, 0, 0, 0.6f),
                };
            }
        }

        public ASDLoadCombinationsBuildingCodeGroup Group { get; private set; }

        protected override IEnumerable<LoadCombinationDefinition> Definitions
        {
            get { return definitions; }
        }
    }

    /// <summary>
    /// The load type of the basic load conditions, kept in every axial check whatever its direction.
    /// </summary>
    public static class BasicLoadCondition
    {
        public static LoadType DefaultLoadType
        {
            get { return LoadType.Dead; }
        }
    }
}

namespace LormeNix.LoadingDefinitions.Implementations
{
    /// <summary>
    /// The single member design engine's hole design (part 184) imports this namespace and uses
    /// none of its types. This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
