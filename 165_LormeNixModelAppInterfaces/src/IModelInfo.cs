using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Foundation.Validation;
using LormeNix.Integration.FramingModel;

namespace LormeNix.ModelApp.Interfaces
{
    /// <summary>
    /// Holds information relating to a modeling application.
    /// </summary>
    public interface IModelInfo
    {
        /// <summary>
        /// Gets the framing model.
        /// </summary>
        IFramingModel FramingModel { get; }

        /// <summary>
        /// Gets the collection of dynamic property calculators.
        /// </summary>
        IEnumerable<IDynamicPropertyCalculator> DynamicPropertyCalculators { get; }

        /// <summary>
        /// Gets the broken rules.
        /// </summary>
        IEnumerable<BrokenRule> BrokenRules { get; }
    }

    public interface IModelSiteSpecificOptionsInfo
    {
        /// <summary>
        /// Gets the site specific collection of model infos.
        /// </summary>
        IEnumerable<ISiteSpecificOptionsModel> SiteSpecifics { get; }

        /// <summary>
        /// Gets a reference to the job that the site specific files belong to.
        /// </summary>
        object JobReference { get; }
    }
}
