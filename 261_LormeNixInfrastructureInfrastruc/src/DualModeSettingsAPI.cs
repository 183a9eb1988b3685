using System;
using System.Collections.Concurrent;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Common;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.InfrastructureAPI
{
	/// <summary>
	/// API for dual mode configuration.
	/// </summary>
    public sealed class DualModeSettingsAPI
    {
        #region Data Members

        /// <summary>
        /// This is used by the service to map our applications to the service's settings.  
        /// </summary>
        private static readonly ConcurrentDictionary<Guid, DualModeSettings> _dualModeMappings = new ConcurrentDictionary<Guid, DualModeSettings>();

        private readonly DualModeSettingsDAC _dualModeSettingsDAC;

        #endregion //Data Members

        #region Constructors

        /// <summary>
        /// The static constructor runs initialization before any use of the type.
        /// </summary>
        static DualModeSettingsAPI()
        {
            // Required for the static datacontexts.
            SystemInitializer.Initialize<Initializer>();
        }

        /// <summary>
        /// Initializes the API for the given <paramref name="dataContext" />.
        /// </summary>
        /// <param name="dataContext">The <see cref="IDataContext"/> to run against.</param>
        ///<exception cref="ArgumentNullException">The <paramref name="dataContext" /> is null</exception>
        public DualModeSettingsAPI(IDataContext dataContext)
        {
            if (dataContext == null)
            {
                throw new ArgumentNullException(nameof(dataContext));
            }

            _dualModeSettingsDAC = new DualModeSettingsDAC(dataContext);
        }

        #endregion // Constructors

        #region Static and Helper Methods

        /// <summary>
        /// This method returns a <see cref="IDataContext"/> for the given
        /// <paramref name="application"/> for the facility with the id of
        /// <paramref name="facilityId"/> given the configured Dual-Mode 
        /// settings.
        /// </summary>
        /// <param name="application"> The <see cref="DualModeApplication" /> 
        /// to get the <see cref="IDataContext"/> for.
        /// </param>
        /// <param name="facilityId">The <see cref="Guid">id</see> of the 
        /// facility to get the 
        /// <see cref="IDataContext"/> for.
        /// </param>
        /// <returns>
        /// A <see cref="IDataContext"/> for the given <paramref name="application"/> for the
        /// facility with id <paramref name="facilityId"/>.
        /// </returns>
        public static IDataContext GetDataContext(DualModeApplication application, Guid facilityId)
        {
            // Once failed over, every application and facility uses the secondary, whatever the
            // per-facility settings say.
            if (DatabaseFactoryWrapper.IsFailedOver)
            {
                return DataContextBuilder.SecondaryContext;
            }

            // Two threads may both run the factory for the same id, but only one result is stored.
            var settings = _dualModeMappings.GetOrAdd(facilityId, key =>
            {
                // We need a DualModeSettingsDAC instance to guarantee usage of the primary database
                var dac = new DualModeSettingsDAC(DataContextBuilder.PrimaryContext);

                return dac.Select(facilityId);
            });

            // An application not listed as running against the secondary gets the primary.
            return settings.ApplicationsRunningAgainstSecondary.Contains(application) ? DataContextBuilder.SecondaryContext : DataContextBuilder.PrimaryContext;
        }

        #endregion // Static and Helper Methods
        #region Methods

        /// <returns>
        /// True if the application is configured for Dual Mode.
        /// </returns>
        public bool IsDualModeConfigured()
        {
            return _dualModeSettingsDAC.IsDualModeConfigured();
        }

        public DualModeSettings GetDualModeSettings(Guid facilityId)
        {
            return _dualModeSettingsDAC.Select(facilityId);
        }

        /// <summary>
        /// This method deletes the old settings for the corresponding facility
        /// in <paramref name="settings"/> and inserts the new settings provided.
        /// </summary>
        /// <param name="settings">The new settings for dual mode.</param>
        public void UpdateDualModeSettings(DualModeSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            // The delete and the insert are separate calls, so a failed insert leaves the facility
            // with no settings.
            _dualModeSettingsDAC.Delete(settings.FacilityId);
            _dualModeSettingsDAC.Insert(settings);

            DualModeSettings cachedSettings;
            _dualModeMappings.TryRemove(settings.FacilityId, out cachedSettings);
        }

        #endregion // Methods
    }
}
