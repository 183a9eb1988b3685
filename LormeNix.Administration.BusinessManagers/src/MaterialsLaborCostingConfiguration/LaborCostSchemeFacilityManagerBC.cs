using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.MaterialsLaborCostingConfiguration
{
    /// <summary>
    /// The manager controller of the facilities' labor cost schemes.
    /// </summary>
    public class LaborCostSchemeFacilityManagerBC : ChildEntityManagerBC<LaborCostSchemeFacility, LaborCostSchemeFacilityManagerBC>
    {
        protected override bool Realize(LaborCostSchemeFacility entity)
        {
            return true;
        }
    }
}
