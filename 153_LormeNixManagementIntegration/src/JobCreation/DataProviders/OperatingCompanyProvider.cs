/*
 * Supplies the operating company Business, cached in a shared refresher keyed by its id. When the
 * entry is stale, the worker takes the application model's operating company and looks up its
 * entry in the entity cache. It syncs that entry together with its Facility and Business data and
 * rebuilds each facility's configuration blocks. It then deep-copies between the cached entity and
 * the model instance, which is what gets returned. ActiveAccessibleFacilityProvider relies on this
 * to pick the company whose facilities it filters.
 */
using System;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessLogic.BusinessOrganizationConfiguration;
using LormeNix.Common.Managed;
using LormeNix.Common.SyncService;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Foundation.Utilities.ObjectHelpers;
using LormeNix.Infrastructure.BusinessEntities;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Entity;


namespace LormeNix.Management.Integration.JobCreation.DataProviders
{
    public class OperatingCompanyProvider : IOperatingCompanyDataProvider
    {
        #region Private Fields

        private readonly IAdminSyncManager _syncManager;

        #endregion

        public OperatingCompanyProvider()
        {
            _syncManager = new AdminSyncManager();
        }

        public Business GetOperatingCompany()
        {
            Guid operatingCompanyGuid = Fusion.Model.ApplicationModel.OperatingCompany.Id;
            // Unlike the selection list provider, this never forces a refresh: false is passed,
            // and the worker runs only when the refresher reports the entry as stale.
            if (CacheRefreshers.Instance.OperatingCompany.NeedsRefresh(operatingCompanyGuid))
            {
                CacheRefreshers.Instance.OperatingCompany.Refresh(operatingCompanyGuid,
                                                                    () => { return GetOperatingCompany_Worker(); },
                                                                    false);
            }

            return CacheRefreshers.Instance.OperatingCompany.Current(operatingCompanyGuid);
        }

        private Business GetOperatingCompany_Worker()
        {
            Business businessOrg = Fusion.Model.ApplicationModel.OperatingCompany;
            // Limits the sync to the facility and business entity types.
            Type[] FacilityContainingTypes = new[] { typeof(Facility), typeof(Business) };
            var cache = EntityCacheFactory.Instance.GetCache(businessOrg.GetType());
            var currentBusiness = cache.GetValue(businessOrg.Id);
            // When the business is not in the entity cache, no sync or block rebuild happens and
            // the model object is returned unchanged.
            if (currentBusiness != null)
            {
                _syncManager.AdminRefreshEntityEx(currentBusiness, true, FacilityContainingTypes);
                foreach (var item in ((Business)currentBusiness).Facilities)
                {
                    // Blocks are cleared before reloading so repeated refreshes do not pile up
                    // duplicates; a null block array or null entries are skipped.
                    item.Blocks.Clear();
                    ConfigurationBlock[] blocks = ConfigurationBlockManagerBC.Instance.GetByOrganization(item);
                    if (blocks != null)
                    {
                        foreach (var block in blocks)
                        {
                            if (block != null)
                                item.Blocks.Add(block);
                        }
                    }
                }
                // DeepCopy receives the refreshed cached entity, the model instance and the cache;
                // the model instance is what callers receive.
                ManagerBCHelper.DeepCopy(currentBusiness, businessOrg, cache);;
            }
            return businessOrg;
        }
    }
}
