using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.MaterialsLaborCostingConfiguration
{
    /// <summary>
    /// The manager controller of labor work types.
    /// </summary>
    public class LaborWorkTypeManagerBC : RootEntityManagerBC<LaborWorkType, LaborWorkTypeManagerBC>
    {
        protected override bool Realize(LaborWorkType entity)
        {
            return true;
        }
    }
}
