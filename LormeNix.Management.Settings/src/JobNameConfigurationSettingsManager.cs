using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LormeNix.Administration.BusinessEntities.JobNameConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Management.Settings
{
    /// <summary>
    /// A facility's job and model name configurations (one per project category), stored as XML in
    /// the settings repository with the facility as owner (no stored id can be had: a GUID of its own).
    /// The admin screens call it statically; the projects shells (parts 156, 182) have it injected as
    /// <see cref="IJobNameConfigurationSettingsManager"/>.
    /// </summary>
    public class JobNameConfigurationSettingsManager : IJobNameConfigurationSettingsManager
    {
        public static readonly Guid SettingsId = new Guid("{7252F8F5-E75D-402E-A52C-E452D089D238}");

        private static readonly XmlSerializer _serializer = new XmlSerializer(typeof(JobNameConfigurationSettings));

        /// <summary>
        /// The facility's settings; empty ones where none are stored.
        /// </summary>
        public static JobNameConfigurationSettings GetSettings(Guid facilityId)
        {
            return SettingsManagerBC.Get(SettingsId, facilityId, _serializer) as JobNameConfigurationSettings ?? new JobNameConfigurationSettings();
        }

        /// <summary>
        /// The facility's settings, as <see cref="GetSettings"/> gives them.
        /// </summary>
        public JobNameConfigurationSettings GetJobNameSettings(Guid facilityId)
        {
            return GetSettings(facilityId);
        }

        public static void SaveSettings(JobNameConfigurationSettings settings, Guid facilityId)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            SettingsManagerBC.Update(SettingsId, SettingsOwnerType.Facility, facilityId, settings, _serializer);
        }

        /// <summary>
        /// Stores the screen's configurations (one per project category) as the facility's settings.
        /// </summary>
        public static void SaveSettings(JobNameConfigurationSettings settings, IDictionary<Guid, ObservableJobNameConfiguration> configurations, Guid facilityId)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            settings.JobNameConfigurations = configurations == null
                ? new List<JobNameConfiguration>()
                : configurations.Values.Select(configuration => new JobNameConfiguration(configuration)).ToList();
            SaveSettings(settings, facilityId);
        }
    }
}
