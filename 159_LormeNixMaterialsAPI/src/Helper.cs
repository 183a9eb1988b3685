using LormeNix.Common;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Materials.API
{
    /// <summary>
    /// Contains various implementation helpersat the moment.
    /// </summary>
    public class Helper
    {
        /// <summary>
        /// Get the Root Organization
        /// </summary>
        public static IOrganization RootOrganization
        {
            get
            {
                // Resolved again on every access. Nothing is cached.
                return ManagerBCMapper.Instance.GetManagerBC<OrganizationManagerBC, LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration.Organization>().GetRootOrganization();
            }
        }
    }
}
