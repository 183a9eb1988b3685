/*
 * Holds one process-wide set of four time-gated refresh objects, each tied to a context key such
 * as a Guid and to its own interval. Callers reach them through Instance, so every caller shares
 * the same gates.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.ManagementApp.Interfaces.FacilityData;
using System;
using System.Collections.Generic;

namespace LormeNix.Management.Integration.JobCreation
{
    /// <summary>
    /// Central place for all refresh gates to keep consistent behaviour and visibility.
    /// </summary>
    public sealed class CacheRefreshers
    {
        /// <summary>
        /// Initialized once with the type; the private constructor leaves this as the only
        /// instance.
        /// </summary>
        private static readonly CacheRefreshers _instance = new CacheRefreshers();
        public static CacheRefreshers Instance => _instance;

        private CacheRefreshers()
        {
            OperatingCompany = new TimeGatedRefreshWithContext<Guid, Business>(TimeSpan.FromHours(12));
            // Tuple compares by its components, so tuples built from the same Guid and level are
            // equal.
            TrackingPointConfigurations = new TimeGatedRefreshWithContext<Tuple<Guid, TrackingPointLevel>, IList<TrackingPointConfigurationData>>(
                TimeSpan.FromHours(12));
            // Selection lists and user-defined fields use 4 hours, a third of the 12 hours above.
            ApplicationSelectionListItems = new TimeGatedRefreshWithContext<Guid, IList<ApplicationSelectionListItem>>(
                TimeSpan.FromHours(4));
            UserDefinedFields = new TimeGatedRefreshWithContext<Guid, ConfigureUserDefinedField[]>(
                TimeSpan.FromHours(4));
        }

        /// <summary>
        /// Getter-only and set in the constructor, so these gate objects are never replaced.
        /// </summary>
        public TimeGatedRefreshWithContext<Guid, Business> OperatingCompany { get; }

        public TimeGatedRefreshWithContext<Tuple<Guid, TrackingPointLevel>, IList<TrackingPointConfigurationData>> TrackingPointConfigurations { get; }

        public TimeGatedRefreshWithContext<Guid, IList<ApplicationSelectionListItem>> ApplicationSelectionListItems { get; }

        public TimeGatedRefreshWithContext<Guid, ConfigureUserDefinedField[]> UserDefinedFields { get; }
    }
}
