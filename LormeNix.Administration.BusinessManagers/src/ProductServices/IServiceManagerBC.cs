using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.ProductServices;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessManagers.ProductServices
{
    /// <summary>
    /// The services' contract, as the projects shell (part 182) registers it.
    /// </summary>
    public interface IServiceManagerBC
    {
        EntityCollection<Service> GetListServiceByFacility(Facility facility);
    }

    public partial class ServiceManagerBC : IServiceManagerBC
    {
    }
}
