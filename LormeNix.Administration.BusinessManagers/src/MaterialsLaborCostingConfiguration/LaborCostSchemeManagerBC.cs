using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.MaterialsLaborCostingConfiguration
{
    /// <summary>
    /// The manager controller of labor cost schemes.
    /// </summary>
    public class LaborCostSchemeManagerBC : RootEntityManagerBC<LaborCostScheme, LaborCostSchemeManagerBC>
    {
        protected override bool Realize(LaborCostScheme entity)
        {
            return true;
        }
    }
}
