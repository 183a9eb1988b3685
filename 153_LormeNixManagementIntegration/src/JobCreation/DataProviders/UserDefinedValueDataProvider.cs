/*
 * Supplies user-defined field configuration and values for job creation. A facility's field
 * definitions are served from the CacheRefreshers.Instance.UserDefinedFields cache. When that
 * cache reports it is stale, it reloads through a worker that fetches the facility's field
 * configurations and re-syncs the matching entity-cache copies. Values are gathered separately
 * from a ProjectData tree and grouped by level: the project, the first order transaction, and all
 * of that transaction's structures combined.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessManagers.UserDefinedFields;
using LormeNix.Common.SyncService;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ManagementApp.Interfaces.JobCreation;

namespace LormeNix.Management.Integration.JobCreation.DataProviders
{
    public class UserDefinedValueDataProvider : IUserDefinedValueDataProvider
    {
        private readonly IFacilityManagerBC _facilityManagerBC;
        private readonly ConfigureUserDefinedFieldManagerBC _configureUserDefinedFieldManagerBC;
        private readonly IAdminSyncManager _syncManager;

        public UserDefinedValueDataProvider(IFacilityManagerBC facilityManagerBC)
        {
            _facilityManagerBC = facilityManagerBC;
            _configureUserDefinedFieldManagerBC =
                ManagerBCMapper.Instance.GetManagerBC<ConfigureUserDefinedFieldManagerBC,
                    ConfigureUserDefinedField>();
            // Created directly rather than injected, so each provider instance has its own sync
            // manager.
            _syncManager = new AdminSyncManager();
        }

        public ConfigureUserDefinedField[] GetRefreshUserDefinedFields(Guid facilityId)
        {
            // A refresh runs only when the cache reports this facility as stale. In both cases the
            // result is read from the cache afterwards, not taken straight from the worker.
            if (CacheRefreshers.Instance.UserDefinedFields.NeedsRefresh(facilityId))
            {
                CacheRefreshers.Instance.UserDefinedFields.Refresh(facilityId, () =>
                {
                    return GetRefreshUserDefinedFields_Worker(facilityId);
                }, false);
            }

            return CacheRefreshers.Instance.UserDefinedFields.Current(facilityId);
        }

        public Dictionary<UserDefinedFieldLevel, List<UserDefinedValueData>> GetUserDefinedValues(
            ProjectData projectData)
        {
            Dictionary<UserDefinedFieldLevel, List<UserDefinedValueData>> userDefinedValues =
                new Dictionary<UserDefinedFieldLevel, List<UserDefinedValueData>>();

            // Only the first order transaction is read, so OrderTransactions must hold at least
            // one entry and any later transactions are ignored.
            var orderTransactionData = projectData.OrderTransactions[0];

            if (projectData.UserDefinedValues != null)
            {
                userDefinedValues.Add(UserDefinedFieldLevel.Project, projectData.UserDefinedValues.ToList());
            }

            if (orderTransactionData.UserDefinedValues != null)
            {
                userDefinedValues.Add(UserDefinedFieldLevel.Order, orderTransactionData.UserDefinedValues.ToList());
            }

            // Unlike the project and order levels, the Structure key is always added, so callers
            // get an empty list rather than a missing key. Structures whose values are null are
            // skipped. For example, structures with 3 values and with null values give a Structure
            // list of 3 entries.
            userDefinedValues.Add(UserDefinedFieldLevel.Structure, new List<UserDefinedValueData>());

            foreach (StructureData structureData in orderTransactionData.Structures)
            {
                if (structureData.UserDefinedValues != null)
                {
                    userDefinedValues[UserDefinedFieldLevel.Structure].AddRange(structureData.UserDefinedValues);
                }
            }

            return userDefinedValues;
        }

        private ConfigureUserDefinedField[] GetRefreshUserDefinedFields_Worker(Guid facilityId)
        {
            var facility = _facilityManagerBC.Get(facilityId);

            if (facility == null)
            {
                // An unknown facility yields null without touching any entity cache.
                return null;
            }

            var excludeParentTypesList = new Type[] { typeof(IConfigurationBlock), typeof(IOrganization) };
                
            var configurationBlocksUDFields =
                _configureUserDefinedFieldManagerBC.GetByParent(typeof(Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility),
                    facilityId);

            // The facility and each configuration's UserDefinedField are refreshed, but only
            // entities already present in their type's entity cache. Each cached object is synced
            // first, and DeepCopy then runs between it and the freshly loaded entity.
            var entitiesToRefresh = new List<BaseEntity> { facility };
            entitiesToRefresh.AddRange(configurationBlocksUDFields.Select(cudf => cudf.UserDefinedField));
            foreach (var entity in entitiesToRefresh)
            {
                var entityCache = EntityCacheFactory.Instance.GetCache(entity.GetType());
                var cachedEntity = entityCache.GetValue(entity.Id);
                if (cachedEntity != null)
                {
                    _syncManager.AdminRefreshEntityEx(cachedEntity, false, excludeParentTypesList, null);
                    ManagerBCHelper.DeepCopy(cachedEntity, entity, entityCache);
                }
            }

            // The configurations are returned whether or not any cache entry was refreshed.
            return configurationBlocksUDFields;
        }
    }
}
