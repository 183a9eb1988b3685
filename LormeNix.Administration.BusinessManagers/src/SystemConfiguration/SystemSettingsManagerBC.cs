using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.SystemConfiguration
{
    /// <summary>
    /// The manager controller of the system settings.
    /// </summary>
    public class SystemSettingsManagerBC : RootEntityManagerBC<SystemSettings, SystemSettingsManagerBC>, ISystemSettingsManagerBC
    {
        protected override bool Realize(SystemSettings entity)
        {
            return true;
        }

        /// <summary>
        /// The one system settings record, stored under its type's id (as part 044 reads it).
        /// </summary>
        public SystemSettings Get()
        {
            return Get(typeof(SystemSettings).GUID);
        }
    }
}
