using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.MaterialsLaborCostingConfiguration
{
    /// <summary>
    /// The manager controller of labor cost categories.
    /// </summary>
    public class LaborCostCategoryManagerBC : RootEntityManagerBC<LaborCostCategory, LaborCostCategoryManagerBC>
    {
        protected override bool Realize(LaborCostCategory entity)
        {
            return true;
        }
    }
}
