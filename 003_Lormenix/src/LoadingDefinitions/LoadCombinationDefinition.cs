using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.LoadingDefinitions
{
    /// <summary>
    /// A load combination: its name and the factor of each load case, in the order of
    /// <see cref="LoadCase"/>; a case past the end of the factors has factor 0.
    /// </summary>
    public class LoadCombinationDefinition
    {
        private readonly float[] factors;

        public LoadCombinationDefinition(string name, float[] factors)
        {
            Name = name;
            this.factors = (float[])factors.Clone();
        }

        public string Name { get; private set; }

        public float LoadCaseFactor(LoadCase loadCase)
        {
            int index = (int)loadCase;
            return index < factors.Length ? factors[index] : 0f;
        }
    }

    /// <summary>
    /// The key of a combined result: the load combination it was made under.
    /// </summary>
    public class LoadCombinationIdentifier
    {
        // The load cases a combination holds, over all spans of the member, as the single member
        // design engine (part 184) asks for them.
        private static readonly LoadSpanPattern AllSpans = new LoadSpanPattern();

        public LoadCombinationIdentifier(LoadCombinationDefinition definition)
        {
            Definition = definition;
            if (definition.LoadCaseFactor(LoadCase.Live) != 0f)
                LiveLoadCase = new LiveLoadCaseIdentifier(AllSpans, LoadDirectionSign.NEGATIVE);
            if (definition.LoadCaseFactor(LoadCase.LiveRoof) != 0f)
                RoofLiveLoadCase = new RoofLiveLoadCaseIdentifier(AllSpans, LoadDirectionSign.NEGATIVE);
            if (definition.LoadCaseFactor(LoadCase.Snow) != 0f)
                SnowLoadCase = new PlainLoadCaseIdentifier(LoadCase.Snow, "S", "Snow");
            if (definition.LoadCaseFactor(LoadCase.Wind) != 0f)
                WindLoadCase = new PlainLoadCaseIdentifier(LoadCase.Wind, "W", "Wind");
        }

        public LoadCombinationDefinition Definition { get; private set; }

        public string Name
        {
            get { return Definition.Name; }
        }

        /// <summary>The live load case of the combination, or null when it has none.</summary>
        public LiveLoadCaseIdentifier LiveLoadCase { get; private set; }

        public RoofLiveLoadCaseIdentifier RoofLiveLoadCase { get; private set; }

        public LoadCaseIdentifier SnowLoadCase { get; private set; }

        public LoadCaseIdentifier WindLoadCase { get; private set; }

        /// <summary>True when other is the combination of the same name and factors.</summary>
        public bool SameContents(LoadCombinationIdentifier other)
        {
            return other != null && other.Name == Name
                && Enum.GetValues(typeof(LoadCase)).Cast<LoadCase>().All(loadCase => other.Definition.LoadCaseFactor(loadCase) == Definition.LoadCaseFactor(loadCase));
        }

        /// <summary>True when other holds the same load cases, each at the same factor.</summary>
        public bool EquivalentContents(LoadCombinationIdentifier other)
        {
            return other != null
                && Enum.GetValues(typeof(LoadCase)).Cast<LoadCase>().All(loadCase => other.Definition.LoadCaseFactor(loadCase) == Definition.LoadCaseFactor(loadCase));
        }

        /// <summary>True when other holds the same load cases, at whatever factors.</summary>
        public bool SimilarContents(LoadCombinationIdentifier other)
        {
            return other != null
                && Enum.GetValues(typeof(LoadCase)).Cast<LoadCase>().All(loadCase => (other.Definition.LoadCaseFactor(loadCase) != 0f) == (Definition.LoadCaseFactor(loadCase) != 0f));
        }

        [Serializable]
        private sealed class PlainLoadCaseIdentifier : LoadCaseIdentifier
        {
            private readonly LoadCase loadCase;
            private readonly string abbreviation, name;

            public PlainLoadCaseIdentifier(LoadCase loadCase, string abbreviation, string name)
            {
                this.loadCase = loadCase;
                this.abbreviation = abbreviation;
                this.name = name;
            }

            public override string NameAbbreviated { get { return abbreviation; } }

            public override string NameGeneral { get { return name; } }

            public override LoadCase LoadCase { get { return loadCase; } }
        }

        /// <summary>
        /// An identifier known only by its name, as a calculation's results give it.
        /// </summary>
        public static LoadCombinationIdentifier NewInstance(string name)
        {
            return new LoadCombinationIdentifier(new LoadCombinationDefinition(name, new float[0]));
        }

        /// <summary>
        /// The identifier of no combination: its name is empty.
        /// </summary>
        public static LoadCombinationIdentifier NullInstance()
        {
            return NewInstance(string.Empty);
        }

        /// <summary>
        /// The combination's name with the load cases it holds named after it by their
        /// abbreviations (live, roof live, snow, wind), as the member problem report (part 186)
        /// shows it beside the plain name: "D+L (L)". Just the name when it names none of them.
        /// </summary>
        public string NameSpecific
        {
            get
            {
                string[] cases = new LoadCaseIdentifier[] { LiveLoadCase, RoofLiveLoadCase, SnowLoadCase, WindLoadCase }
                    .Where(c => c != null)
                    .Select(c => c.NameAbbreviated)
                    .ToArray();
                return cases.Length == 0 ? Name : Name + " (" + string.Join(", ", cases) + ")";
            }
        }
    }

    /// <summary>
    /// The load combinations of a design standard, given which kinds of load the member carries.
    /// </summary>
    /// <summary>
    /// Tells combination keys apart by their contents, so equal combinations made separately find
    /// one entry.
    /// </summary>
    public sealed class LoadCombinationIdentifierComparer : IEqualityComparer<LoadCombinationIdentifier>
    {
        public bool Equals(LoadCombinationIdentifier x, LoadCombinationIdentifier y)
        {
            return ReferenceEquals(x, y) || (x != null && x.SameContents(y));
        }

        public int GetHashCode(LoadCombinationIdentifier obj)
        {
            return obj.Name == null ? 0 : obj.Name.GetHashCode();
        }
    }

    /// <summary>
    /// The values kept under combinations like a given one: those with the same load cases at the
    /// same factors (equivalent), or with the same load cases at any factors (similar).
    /// </summary>
    public static class LoadCombinationMapExtensions
    {
        public static IEnumerable<TValue> GetEquivalentSubsets<TValue>(this IDictionary<LoadCombinationIdentifier, TValue> map, LoadCombinationIdentifier identifier)
        {
            return map.Where(entry => identifier.EquivalentContents(entry.Key)).Select(entry => entry.Value);
        }

        public static IEnumerable<TValue> GetSimilarSubsets<TValue>(this IDictionary<LoadCombinationIdentifier, TValue> map, LoadCombinationIdentifier identifier)
        {
            return map.Where(entry => identifier.SimilarContents(entry.Key)).Select(entry => entry.Value);
        }
    }

    public interface ILoadCombinationDefinitionsProvider
    {
        IEnumerable<LoadCombinationDefinition> GetLoadCombinations(bool liveComponentsExist, bool roofLiveComponentsExist, bool snowComponentsExist, bool windComponentsExist);

        bool ConsiderRoofLiveAndFloorLiveTogether { get; }

        bool ConsiderUpwardLoadsInPatternedLoadCases { get; }
    }
}
