using System.Collections.Generic;
using System.Linq;

namespace LormeNix.LoadingDefinitions
{
    /// <summary>
    /// Combines the results of a member's load fragments under each load combination of a
    /// provider: every fragment's result scaled by the factor of its load case, summed by the
    /// builder. A roof member's live loads count as roof live, another member's as floor live.
    /// </summary>
    public class LoadCombinationAssembler<T>
    {
        private readonly List<LoadingResult<LoadFragmentIdentifier, T>> fragments;
        private readonly ILoadCombinationDefinitionsProvider provider;
        private readonly ILoadObjectBuilder<T> builder;
        private readonly bool isRoof;

        /// <param name="useBareJoistLoadCombinations">Which combinations apply to a bare joist is the provider's choice; the assembler combines what it is given.</param>
        public LoadCombinationAssembler(IEnumerable<LoadingResult<LoadFragmentIdentifier, T>> fragments, ILoadCombinationDefinitionsProvider provider, ILoadObjectBuilder<T> builder, bool isRoof, bool useBareJoistLoadCombinations)
        {
            this.fragments = fragments.ToList();
            this.provider = provider;
            this.builder = builder;
            this.isRoof = isRoof;
        }

        public ILoadCombinationDefinitionsProvider Provider
        {
            get { return provider; }
        }

        /// <summary>
        /// The result under one combination for another product: each fragment scaled by its load
        /// case's factor and by the spacing ratio, the member's own weight by the weight ratio.
        /// </summary>
        public T GetLoadCombination(LoadCombinationIdentifier identifier, float weightRatio, float spacingRatio)
        {
            ILoadObjectBuilder<T> combination = builder.Copy();
            foreach (LoadingResult<LoadFragmentIdentifier, T> fragment in fragments)
            {
                float factor = identifier.Definition.LoadCaseFactor(LoadCaseOf(fragment.LoadIdentifier));
                if (factor != 0f)
                {
                    float ratio = fragment.LoadIdentifier.LoadType == LoadType.SelfWeight ? weightRatio : spacingRatio;
                    combination.Add(new[] { fragment.LoadObject }, factor * ratio);
                }
            }
            return combination.Create();
        }

        private LoadCase LoadCaseOf(LoadFragmentIdentifier identifier)
        {
            LoadCase loadCase = identifier.LoadType.GetLoadCase();
            if (loadCase == LoadCase.Live || loadCase == LoadCase.LiveRoof)
            {
                return isRoof ? LoadCase.LiveRoof : LoadCase.Live;
            }
            return loadCase;
        }

        public IEnumerable<LoadingResult<LoadCombinationIdentifier, T>> GetLoadCombinations()
        {
            List<LoadCase> cases = fragments.Select(fragment => LoadCaseOf(fragment.LoadIdentifier)).Distinct().ToList();
            var combinations = new List<LoadingResult<LoadCombinationIdentifier, T>>();
            foreach (LoadCombinationDefinition definition in provider.GetLoadCombinations(cases.Contains(LoadCase.Live), cases.Contains(LoadCase.LiveRoof), cases.Contains(LoadCase.Snow), cases.Contains(LoadCase.Wind)))
            {
                ILoadObjectBuilder<T> combination = builder.Copy();
                foreach (LoadingResult<LoadFragmentIdentifier, T> fragment in fragments)
                {
                    float factor = definition.LoadCaseFactor(LoadCaseOf(fragment.LoadIdentifier));
                    if (factor != 0f)
                    {
                        combination.Add(new[] { fragment.LoadObject }, factor);
                    }
                }
                combinations.Add(new LoadingResult<LoadCombinationIdentifier, T>(new LoadCombinationIdentifier(definition), combination.Create()));
            }
            return combinations;
        }
    }
}
