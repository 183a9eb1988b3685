using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;

namespace LormeNix.Fusion.Model
{
    /// <summary>
    /// The condition attributes of the component details (parts 135, 153).
    /// </summary>
    public interface IComponentDetailMappingHelper
    {
        IEnumerable<ComponentDetailMapping> GetComponentDetailConditionAttributes();
    }

    /// <summary>
    /// Reads the application's component details: a detail with a condition names it
    /// (<see cref="ComponentDetailMapping.ConditionName"/>), and the attributes of that condition are the
    /// details without a condition of their own that carry the same condition name.
    /// </summary>
    public class ComponentDetailMappingHelper : IComponentDetailMappingHelper
    {
        private static readonly char[] CategorySeparators = { ',', ';', '|' };

        /// <summary>
        /// Every condition attribute of the application's component details.
        /// </summary>
        public IEnumerable<ComponentDetailMapping> GetComponentDetailConditionAttributes()
        {
            return ApplicationModel.ComponentDetails.Where(mapping => !mapping.HasCondition && !string.IsNullOrEmpty(mapping.ConditionName)).ToList();
        }

        /// <summary>
        /// The attributes of the named condition.
        /// </summary>
        public static IEnumerable<ComponentDetailMapping> GetConditionAttributes(string conditionName)
        {
            return ApplicationModel.ComponentDetails.Where(mapping => !mapping.HasCondition && mapping.ConditionName == conditionName).ToList();
        }

        /// <summary>
        /// Whether the mapping serves the product category: its product category text lists the
        /// categories' names; a mapping without one serves all.
        /// </summary>
        public static bool BelongsToCategory(ComponentDetailMapping mapping, CostProductCategoryEnum productCategory)
        {
            if (string.IsNullOrWhiteSpace(mapping.ProductCategory))
            {
                return true;
            }
            return mapping.ProductCategory.Split(CategorySeparators, StringSplitOptions.RemoveEmptyEntries)
                .Any(name => string.Equals(name.Trim(), productCategory.ToString(), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The text a mapping is shown and sorted by: its name (the names are the display texts, as the
        /// callers compare them with the resources' attribute names).
        /// </summary>
        public static string GetLocalizedString(ComponentDetailMapping mapping)
        {
            return mapping?.Name;
        }

        /// <summary>
        /// The text a detail is shown by where details of several containers stand together (part 153's
        /// sort keys): the name after its container's; the name alone when it has no container.
        /// </summary>
        public static string CreateLocalizedComponentDetailName(string container, string name)
        {
            if (string.IsNullOrWhiteSpace(container))
            {
                return name;
            }
            return container.Trim() + " " + name;
        }
    }
}
