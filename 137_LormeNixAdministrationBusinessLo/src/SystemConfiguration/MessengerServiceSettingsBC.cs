/*
 * Loads messenger service settings through the global settings base class, and when Get or
 * GetMostRecent finds none, builds a default MessengerServiceSettings, inserts it and returns it.
 * Later reads then find the stored record instead of creating another.
 */
using System;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessLogic.SystemConfiguration
{
    public sealed class MessengerServiceSettingsBC : GlobalSettingsBC<MessengerServiceSettings>
    {
        public override BaseEntity Get(Guid id, long? databaseId = null)
        {
            MessengerServiceSettings settings = (MessengerServiceSettings)base.Get(id, databaseId);

            return InsertIfNotExists(settings);
        }

        public override MessengerServiceSettings GetMostRecent()
        {
            MessengerServiceSettings settings = base.GetMostRecent();

            return InsertIfNotExists(settings);
        }

        private MessengerServiceSettings InsertIfNotExists(MessengerServiceSettings settings)
        {
            if (settings == null)
            {
                settings = new MessengerServiceSettings();
                // The value returned by Insert is not examined, so the new default object is
                // returned whatever the insert yields.
                Insert(settings);
            }

            return settings;
        }
    }
}
