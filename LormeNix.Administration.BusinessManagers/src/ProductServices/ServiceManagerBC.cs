using LormeNix.Administration.BusinessEntities.ProductServices;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.ProductServices
{
    /// <summary>
    /// The manager controller of services.
    /// </summary>
    public partial class ServiceManagerBC : RootEntityManagerBC<Service, ServiceManagerBC>
    {
        protected override bool Realize(Service entity)
        {
            return true;
        }
    }
}
