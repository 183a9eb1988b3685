using System.Collections.Generic;
using Daldaren.Materials;

namespace Daldaren.ServiceInterfaces
{
    public partial interface IJob
    {
        /// <summary>
        /// Prices the job's materials by its costing settings.
        /// </summary>
        IJobCoster JobCoster { get; }
    }

    /// <summary>
    /// A job's costing: its settings (parts 066, 266 read them).
    /// </summary>
    public interface IJobCoster
    {
        DisplayCostingProperties DisplayCostingProperties { get; }

        /// <summary>
        /// A connector's prices from the consider list it was chosen from (part 054's hanger engines).
        /// </summary>
        Costing.ConnectorJobCost GetConnectorCost(System.Guid materialId, System.Guid considerListId, MaterialApplicationCategory applicationCategory,
            Daldaren.Shared.DisplayProperties.ConnectorProductType productType);
    }

    /// <summary>
    /// The display properties of a job's costing settings.
    /// </summary>
    public class DisplayCostingProperties
    {
        public DisplayCostingProperties(CostingProperties properties)
        {
            ContainedProperties = properties;
        }

        public CostingProperties ContainedProperties { get; set; }
    }

    /// <summary>
    /// A job's costing settings: whether materials are priced by cost category, and the cost
    /// category edition chosen for each material category.
    /// </summary>
    public class CostingProperties
    {
        public bool UseCostCategories { get; set; }

        public IDictionary<MaterialCategory, CostCategory.Edition> Editions { get; } = new Dictionary<MaterialCategory, CostCategory.Edition>();

        /// <summary>
        /// The edition chosen for the material category; null when none is.
        /// </summary>
        public CostCategory.Edition GetEdition(MaterialCategory materialCategory)
        {
            return Editions.TryGetValue(materialCategory, out CostCategory.Edition edition) ? edition : null;
        }
    }
}
