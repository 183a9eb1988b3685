/*
 * Serves the active items of an application selection list category through a shared per-category
 * cache. The enum overload converts the category type to its Guid and delegates to the Guid
 * overload. The Guid overload reloads the cache entry when a refresh is forced or the entry is
 * stale, using the private worker as the loader. It then returns the cached value. The worker
 * loads the category, syncs it unless it is a fixed predefined list, and returns its
 * ActiveApplicationSelectionListItems.
 */
using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.SyncService;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.BusinessLogic.SystemConfiguration;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.SortEngine;

namespace LormeNix.Management.Integration.JobCreation.DataProviders
{
    public class ApplicationSelectionListItemProvider : IApplicationSelectionListItemDataProvider
    {
        #region Private Fields

        private readonly IAdminSyncManager _syncManager;
        private readonly ApplicationSelectionListCategoryManagerBC _applicationSelectionListCategoryManagerBC;

        #endregion


        /// <summary>
        /// Both dependencies are created here rather than injected: a new sync manager, and the
        /// manager BC taken from the ManagerBCMapper singleton.
        /// </summary>
        public ApplicationSelectionListItemProvider()
        {
            _syncManager = new AdminSyncManager();
            _applicationSelectionListCategoryManagerBC = ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListCategoryManagerBC, ApplicationSelectionListCategory>();
        }

        /// <summary>
        /// forceRefresh defaults to true, so callers that omit it always reload from the worker
        /// instead of using a cached list.
        /// </summary>
        public IList<ApplicationSelectionListItem> GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType categoryType, bool forceRefresh = true)
        {
            return GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryBC.GetGuid(categoryType), forceRefresh);
        }

        public IList<ApplicationSelectionListItem> GetApplicationSelectionListItemsByCategory(Guid categoryId, bool forceRefresh = true)
        {
            // The cache is read after this block in both cases, so a fresh, non-forced entry is
            // served without running the worker; forceRefresh is also passed on to Refresh.
            if (forceRefresh || CacheRefreshers.Instance.ApplicationSelectionListItems.NeedsRefresh(categoryId))
            {
                CacheRefreshers.Instance.ApplicationSelectionListItems.Refresh(categoryId,
                                                                               () => { return GetApplicationSelectionListItemsByCategory_Worker(categoryId); },
                                                                               forceRefresh);
            }
            return CacheRefreshers.Instance.ApplicationSelectionListItems.Current(categoryId);
        }

        private IList<ApplicationSelectionListItem> GetApplicationSelectionListItemsByCategory_Worker(Guid categoryId)
        {
            ApplicationSelectionListCategory applicationSelectionListCategory = _applicationSelectionListCategoryManagerBC.Get(categoryId);
            if (applicationSelectionListCategory != null)
            {
                // The condition reduces to "not predefined, or user-extensible": only a predefined
                // list that users cannot extend is returned without a sync.
                if (!applicationSelectionListCategory.IsPredefined || (applicationSelectionListCategory.IsPredefined && applicationSelectionListCategory.IsUserExtensible))
                    _syncManager.AdminRefreshEntityEx(applicationSelectionListCategory);
                return applicationSelectionListCategory.ActiveApplicationSelectionListItems;
            }
            // An unknown category id gives null; UserDefinedValueSetter treats a null list as a
            // failed lookup.
            return null;
        }
    }
}
