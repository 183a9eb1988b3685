using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.Integration
{
    /// <summary>
    /// The manager of facility schemes, as the admin screens' services (part 135) are handed it.
    /// </summary>
    public interface IFacilitySchemeManagerBC : IRootEntityManagerBC<FacilityScheme>
    {
    }
}
