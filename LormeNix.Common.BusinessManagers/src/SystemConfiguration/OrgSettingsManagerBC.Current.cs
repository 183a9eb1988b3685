using System;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers.SystemConfiguration
{
    public static partial class OrgSettingsManagerBC
    {
        /// <summary>
        /// Reads a setting of the organization, or the system's setting where org is null, in the
        /// default data context.
        /// </summary>
        public static T Get<T>(Guid settingsId, IOrganization org = null)
        {
            return SettingsManagerBC.Get<T>(settingsId, org?.Id);
        }

        /// <summary>
        /// Writes a setting of the organization, or the system's setting where org is null, in the
        /// default data context.
        /// </summary>
        public static void Update<T>(Guid settingsId, IOrganization org, T data)
        {
            SettingsManagerBC.Update(settingsId, GetOwnerType(org), org?.Id, data);
        }
    }
}
