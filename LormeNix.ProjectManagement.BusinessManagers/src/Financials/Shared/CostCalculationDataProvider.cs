using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;

namespace LormeNix.ProjectManagement.BusinessManagers.Financials.Shared
{
    /// <summary>
    /// What a pricing engine costs an item under: the facility, its labor cost scheme and the
    /// material cost category whose stock lengths the item's pieces take (the management costing
    /// API, part 153, builds one for a facility id).
    /// </summary>
    public interface ICostCalculationDataProvider
    {
        Facility Facility { get; }

        LaborCostScheme LaborCostScheme { get; }

        IMaterialCostCategoryModel MaterialCostCategory { get; }
    }

    /// <summary>
    /// A labor cost worked out by a pricing engine (<see cref="IPricingEngine.GetLaborCostForComponentItem"/>).
    /// </summary>
    public class ComponentItemLaborCost
    {
        public ComponentItemLaborCost(decimal cost)
        {
            Cost = cost;
        }

        public decimal Cost { get; }
    }
}
