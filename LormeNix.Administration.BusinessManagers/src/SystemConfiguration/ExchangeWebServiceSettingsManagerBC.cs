using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.SystemConfiguration
{
    /// <summary>
    /// The manager controller of the mail server (Exchange web service) settings.
    /// </summary>
    public class ExchangeWebServiceSettingsManagerBC : RootEntityManagerBC<ExchangeWebServiceSettings, ExchangeWebServiceSettingsManagerBC>, IExchangeWebServiceSettingsManagerBC
    {
        protected override bool Realize(ExchangeWebServiceSettings entity)
        {
            return true;
        }

        /// <summary>
        /// The one mail server settings record, stored under its type's id like the system
        /// settings; its business controller (part 137) stores a default record where there is
        /// none yet.
        /// </summary>
        public IExchangeWebServiceSettings GetSettings()
        {
            return Get(typeof(ExchangeWebServiceSettings).GUID);
        }
    }
}
