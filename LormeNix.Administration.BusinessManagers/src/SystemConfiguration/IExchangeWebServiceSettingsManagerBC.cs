using LormeNix.Administration.BusinessEntities.SystemConfiguration;

namespace LormeNix.Administration.BusinessManagers.SystemConfiguration
{
    /// <summary>
    /// The mail server (Exchange web service) settings' manager, as the management integration's
    /// e-mail synchronizer (part 153) is handed it.
    /// </summary>
    public interface IExchangeWebServiceSettingsManagerBC
    {
        /// <summary>
        /// The suite's one mail server settings record.
        /// </summary>
        IExchangeWebServiceSettings GetSettings();
    }
}
