using LormeNix.Administration.BusinessEntities.ProductServices;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.ProductServices
{
    /// <summary>
    /// The facility services' contract, as the projects shell (part 182) registers it; no file
    /// calls a member of it yet.
    /// </summary>
    public interface IFacilityServiceManagerBC
    {
    }

    /// <summary>
    /// The manager controller of a facility's services (the links of a facility to the services
    /// it offers).
    /// </summary>
    public class FacilityServiceManagerBC : ChildEntityManagerBC<FacilityService, FacilityServiceManagerBC>, IFacilityServiceManagerBC
    {
        protected override bool Realize(FacilityService entity)
        {
            return true;
        }
    }
}
