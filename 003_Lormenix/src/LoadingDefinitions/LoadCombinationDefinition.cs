using System.Collections.Generic;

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
        public LoadCombinationIdentifier(LoadCombinationDefinition definition)
        {
            Definition = definition;
        }

        public LoadCombinationDefinition Definition { get; private set; }

        public string Name
        {
            get { return Definition.Name; }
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
    }

    /// <summary>
    /// The load combinations of a design standard, given which kinds of load the member carries.
    /// </summary>
    public interface ILoadCombinationDefinitionsProvider
    {
        IEnumerable<LoadCombinationDefinition> GetLoadCombinations(bool liveComponentsExist, bool roofLiveComponentsExist, bool snowComponentsExist, bool windComponentsExist);
    }
}
