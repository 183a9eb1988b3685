using System.Collections.Generic;
using LormeNix.Infrastructure.BusConfiguration.DataAccess.Entity;
using LormeNix.Infrastructure.BusConfiguration.DataAccess.Interfaces;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.MessengerService.Client.BusIntegration;


namespace LormeNix.Infrastructure.BusConfiguration.DataAccess.ManagerBC
{
    /// <summary>
    /// Manages the single stored settings record, which is always keyed by the GUID of the
    /// BusConfigurationSettings type.
    /// </summary>
    public sealed class BusConfigurationSettingsManagerBC : RootEntityManagerBC<BusConfigurationSettings, BusConfigurationSettingsManagerBC>, IBusConfigurationSettingsManagerBC
    {
        /// <summary>
        /// Always returns a configuration object; when no settings exist or they are disabled, it
        /// is left with its default values instead of null.
        /// </summary>
        public static MessengerService.Client.BusIntegration.BusConfiguration GetBusConfiguration()
        {
            var settings = ManagerBCMapper
                .Instance
                .GetManagerBC<BusConfigurationSettingsManagerBC, BusConfigurationSettings>()
                .GetSettings();

            var busConfiguration = new MessengerService.Client.BusIntegration.BusConfiguration();

            // A disabled record is treated the same as a missing one, so turning the bus off needs
            // no deletion of the stored values.
            if (settings != null && !settings.IsDisabled)
            {
                busConfiguration.AzureConnectionString = settings.AzureConnectionString;
                busConfiguration.BrokerType = settings.BrokerType;
                busConfiguration.BrokerAddress = settings.BrokerAddress;
                busConfiguration.MessengerServiceQueueHumanReadableIdentifier = settings.SuiteQueueHumanReadableIdentifier;
                busConfiguration.MessengerServiceQueueUniqueIdentifier = settings.SuiteQueueUniqueIdentifier;
                busConfiguration.Password = settings.Password;
                busConfiguration.Port = settings.Port;
                busConfiguration.UserName = settings.UserName;
                busConfiguration.VHost = settings.VHost;
                busConfiguration.SslEnabled = settings.SslEnabled;
                // Casts the stored integer straight to the enum; a stored number with no matching
                // member still passes through unchecked.
                busConfiguration.AuthenticationDevice = (IntegrationMessaging.Endpoints.SslAuthenticationDevice)settings.SslAuthenticationDevice;
                busConfiguration.SslServerName = settings.SslServerName;
                busConfiguration.SslCertSubjectName = settings.SslCertSubjectName;
                busConfiguration.SslCertPath = settings.SslCertPath;
                // The names differ between the two types, so a rename on either side must keep
                // this pairing.
                busConfiguration.SslCertPassphrase = settings.SslCertPassword;
                busConfiguration.CertificateString = settings.CertificatePayloadString;
                busConfiguration.CertificatePassword = settings.CertificatePassword;
            }

            return busConfiguration;
        }

        /// <summary>
        /// The id is the type's fixed GUID, so there is at most one settings record to look up.
        /// </summary>
        public BusConfigurationSettings GetSettings()
        {
            return Get(typeof(BusConfigurationSettings).GUID);
        }

        public IList<BrokenRule> SaveSettings(BusConfigurationSettings settings)
        {
            return Update(settings);
        }


        /// <summary>
        /// Only a non-null entity counts as realized.
        /// </summary>
        protected override bool Realize(BusConfigurationSettings entity)
        {
            return entity != null;
        }


        /// <summary>
        /// With no cached copy there is nothing to compare against, so an empty array is returned
        /// rather than every field being reported as changed.
        /// </summary>
        public override ChangedEntity[] GetChanges(BaseEntity entity)
        {
            var newItem = entity as BusConfigurationSettings;
            // Reads entity.Id before any null check, so a null entity throws here.
            var cachedItem = Cache.GetValue(entity.Id);

            var changes = new List<ChangedEntity>();

            if (cachedItem != null)
            {
                changes.AddRange(ManagerBCHelper.GetChanges(cachedItem, newItem, Cache));
            }

            return changes.ToArray();
        }
    }
}
