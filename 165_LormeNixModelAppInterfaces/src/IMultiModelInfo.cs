using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Foundation.Validation;
using LormeNix.Integration.FramingModel;

namespace LormeNix.ModelApp.Interfaces
{
    /// <summary>
    /// Represents information about multiple models.
    /// </summary>
    public interface IMultiModelInfo
    {
        /// <summary>
        /// Gets a dictionary of framing models keyed by a string (likely referring to the address).
        /// </summary>
        IDictionary<string, IFramingModel> FramingModels { get; }

        /// <summary>
        /// Gets the collection of dynamic property calculators.
        /// </summary>
        IEnumerable<IDynamicPropertyCalculator> DynamicPropertyCalculators { get; }

        /// <summary>
        /// Gets the broken rules.
        /// </summary>
        IEnumerable<BrokenRule> BrokenRules { get; }

        /// <summary>
        /// Each option maps to the list of options that go with it, so the key type must compare
        /// equal for the same option.
        /// </summary>
        IDictionary<ITractOptionData, IList<ITractOptionData>> OptionList { get; }
    }
}
