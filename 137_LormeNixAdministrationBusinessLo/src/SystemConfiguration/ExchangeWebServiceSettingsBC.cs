/*
 * Loads Exchange web service settings through the global settings base class, and when Get or
 * GetMostRecent finds none, creates a default ExchangeWebServiceSettings and inserts it. Both
 * lookups pass their result through ValidateSettings, so a missing record is filled in the first
 * time it is read.
 */
using System;
using System.Linq;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessLogic.SystemConfiguration
{
    public sealed class ExchangeWebServiceSettingsBC : GlobalSettingsBC<ExchangeWebServiceSettings>
    {
        public override BaseEntity Get(Guid id, long? databaseId)
        {
            ExchangeWebServiceSettings settings = (ExchangeWebServiceSettings)base.Get(id, databaseId);

            return ValidateSettings(settings);
        }

        public override ExchangeWebServiceSettings GetMostRecent()
        {
            ExchangeWebServiceSettings settings = base.GetMostRecent();

            return ValidateSettings(settings);
        }

        private ExchangeWebServiceSettings ValidateSettings(ExchangeWebServiceSettings settings)
        {
            if (settings == null)
            {
                settings = new ExchangeWebServiceSettings();
                // Insert returns a sequence. If it has any element, null is returned instead of
                // the unsaved default. An empty result returns the newly inserted object.
                if (Insert(settings).Any())
                {
                    return null;
                }
            }

            return settings;
        }
    }
}
