using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.SystemConfiguration
{
    /// <summary>
    /// The manager controller of the messenger service settings (the host, port and certificate
    /// subject by which the suite reaches the messenger service).
    /// </summary>
    public class MessengerServiceSettingsManagerBC : RootEntityManagerBC<MessengerServiceSettings, MessengerServiceSettingsManagerBC>
    {
        protected override bool Realize(MessengerServiceSettings entity)
        {
            return entity != null;
        }

        /// <summary>
        /// The one messenger service settings record, stored under its type's id (its business
        /// controller stores a blank one on first reading).
        /// </summary>
        public MessengerServiceSettings GetSettings()
        {
            return Get(typeof(MessengerServiceSettings).GUID);
        }
    }
}
