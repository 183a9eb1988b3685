using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration
{
    /// <summary>
    /// The manager controller of sales delivery areas.
    /// </summary>
    public class SalesDeliveryAreaManagerBC : RootEntityManagerBC<SalesDeliveryArea, SalesDeliveryAreaManagerBC>
    {
        protected override bool Realize(SalesDeliveryArea entity)
        {
            return true;
        }
    }
}
