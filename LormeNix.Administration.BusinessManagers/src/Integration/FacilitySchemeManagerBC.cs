using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.Integration
{
    /// <summary>
    /// The manager controller of facility schemes.
    /// </summary>
    public class FacilitySchemeManagerBC : RootEntityManagerBC<FacilityScheme, FacilitySchemeManagerBC>, IFacilitySchemeManagerBC
    {
        protected override bool Realize(FacilityScheme entity)
        {
            return true;
        }
    }
}
