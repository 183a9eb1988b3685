using System;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers.SystemConfiguration
{
    /// <summary>
    /// The settings of an organization: the settings repository's rows owned by the organization
    /// (or by the system where no organization is given), read and written through
    /// <see cref="SettingsManagerBC"/>.
    /// </summary>
    public static partial class OrgSettingsManagerBC
    {
        /// <summary>
        /// Reads a setting of the organization, or the system's setting where org is null.
        /// </summary>
        public static T Get<T>(IDataContext context, Guid settingsId, IOrganization org)
        {
            return SettingsManagerBC.Get<T>(context, settingsId, org?.Id);
        }

        /// <summary>
        /// Writes a setting of the organization, or the system's setting where org is null.
        /// </summary>
        public static void Update<T>(IDataContext context, Guid settingsId, IOrganization org, T data)
        {
            SettingsManagerBC.Update(context, settingsId, GetOwnerType(org), org?.Id, data);
        }

        private static SettingsOwnerType GetOwnerType(IOrganization org)
        {
            if (org == null)
                return SettingsOwnerType.System;
            if (org.IsFacility)
                return SettingsOwnerType.Facility;
            return org.IsOperatingCompany ? SettingsOwnerType.OperatingCompany : SettingsOwnerType.OT;
        }
    }
}
