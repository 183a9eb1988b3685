using System;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.BusConfiguration.DataAccess.Entity;
using LormeNix.Infrastructure.BusConfiguration.DataAccess.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.DAC;

namespace LormeNix.Infrastructure.BusConfiguration.DataAccess.BC
{
    /// <summary>
    /// Read paths create and store default settings when none exist, so callers never receive null
    /// from Get or GetMostRecent.
    /// </summary>
    public sealed class BusConfigurationSettingsBC : GlobalSettingsBC<BusConfigurationSettings>
    {
        public override BaseEntity Get(Guid id, long? databaseId = null)
        {
            var item = base.Get(id, databaseId);

            // The direct cast assumes the base returns BusConfigurationSettings or null; any other
            // type throws.
            return InsertIfNotExists((BusConfigurationSettings)item);
        }

        public override BusConfigurationSettings GetMostRecent()
        {
            var item = base.GetMostRecent();

            return InsertIfNotExists(item);
        }

        /// <summary>
        /// Inserts a fresh record with a new unique queue GUID so each installation gets its own
        /// queue name. Two callers racing on an empty store can each insert one.
        /// </summary>
        private BusConfigurationSettings InsertIfNotExists(BusConfigurationSettings settings)
        {
            if (settings == null)
            {
                settings = new BusConfigurationSettings { SuiteQueueUniqueIdentifier = Guid.NewGuid() };
                // The result of Insert is ignored, so the new settings are returned even if the
                // insert reports problems.
                Insert(settings);
            }

            return settings;
        }
    }
}
