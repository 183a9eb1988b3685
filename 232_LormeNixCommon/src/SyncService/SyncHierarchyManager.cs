using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessLogic;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.LogonComponent;

namespace LormeNix.Common.SyncService
{
    /// <summary>
    /// Provide API to maintain SyncHierarchy.
    /// </summary>
    public class SyncHierarchyManager
    {
        private readonly IEntityCacheFactory _cacheFactory = EntityCacheFactory.Instance;
        /// <summary>
        /// This is an eagerly created shared instance, but the public constructor still allows
        /// further independent instances.
        /// </summary>
        private static SyncHierarchyManager _instance = new SyncHierarchyManager();

        /// <summary>Gets the instance.</summary>
        /// <value>The instance.</value>
        public static SyncHierarchyManager Instance
        {
            get { return _instance; }
        }

        /// <summary>Initializes a new instance of the <see cref="SyncHierarchyManager"/> class.</summary>
        public SyncHierarchyManager()
        { }

        /// <summary>
        /// Performs sync over entity cache on service and partially updates existing customer hierarchy cache.
        /// </summary>
        /// <typeparam name="TEntity">The type of the entity.</typeparam>
        /// <param name="hierarchyRootId">The cached hierarchy root id.</param>
        /// <param name="cachedSyncHierarchyLevels">The hierarchy root cached details.</param>
        /// <returns>Always null.</returns>
        public BaseEntity SyncEntitiesInHierarchy<TEntity>(Guid hierarchyRootId,
            IEnumerable<SyncHierarchyLevel> cachedSyncHierarchyLevels) where TEntity : BaseEntity
        {
            var syncHierarchyBC = SyncHierarchyBC.GetSyncHierarchyRootBC(typeof(TEntity));
            var serverSideSyncInfo = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<Tuple<IEnumerable<SyncHierarchyDetail>, IEnumerable<SyncHierarchyLevel>>, SyncHierarchyBC>(false,
                SyncHierarchyBC.CustomFunction.GetModifiedEntitiesInHierarchy, cachedSyncHierarchyLevels, typeof(TEntity));
            // With no changes the cache is left untouched and the caller's timestamps are not
            // advanced.
            if (serverSideSyncInfo.Item1 == null || !serverSideSyncInfo.Item1.Any())
            {
                return null;
            }
            // The cache must come from the factory; CacheManager expects this cache and not some
            // other instance.
            using (var cacheManager = new CacheManager<TEntity>(this._cacheFactory.GetCache<TEntity>(),
                hierarchyRootId, serverSideSyncInfo.Item2, serverSideSyncInfo.Item1,
                syncHierarchyBC.SyncHierarchyLevelToEntityTypeMap))
            {
                cacheManager.UpdateCache(hierarchyRootId);
            }
            // Update Sync hierarchy Timestamps as we are done with syncing.
            foreach (var syncHierarchyLevel in serverSideSyncInfo.Item2)
            {
                // Timestamps are written only after the cache update finishes, so a failure during
                // the update leaves the old timestamps to retry from. First throws if a level
                // returned by the server is missing from the caller's list.
                cachedSyncHierarchyLevels.First(c => object.Equals(c.SyncHierarchyType, syncHierarchyLevel.SyncHierarchyType)).TimeStamp
                    = syncHierarchyLevel.TimeStamp;
            }
            return null;
        }

        #region Server GAC Method

        /// <summary>
        /// Get the sync hierarchy information when customer got downloaded.
        /// </summary>
        /// <param name="hierarchyRootDbId">Customer Id</param>
        /// <param name="syncHierarchyEnumType">enum type for the hierarchy.</param>
        /// <returns>Sync hierarchy details.</returns>
        public IEnumerable<SyncHierarchyLevel> GetSyncHierarchy(long hierarchyRootDbId, Type syncHierarchyEnumType)
        {
            return TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<IEnumerable<SyncHierarchyLevel>,
                SyncHierarchyBC>(false,
                    SyncHierarchyBC.CustomFunction.GetSyncHierarchy, hierarchyRootDbId, syncHierarchyEnumType);
        }

        /// <summary>
        /// Create sync hierarchy details for a hierarchy.
        /// </summary>
        /// <param name="hierarchyRootDbId">Customer Id</param>
        /// <param name="syncHierarchyEnumType">enum type for the hierarchy.</param>
        /// <returns>sync hierarchy details.</returns>
        public IEnumerable<SyncHierarchyLevel> CreateSyncHierarchy(long hierarchyRootDbId, Type syncHierarchyEnumType)
        {
            return
                (IEnumerable<SyncHierarchyLevel>)
                    TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC(true,
                        typeof(SyncHierarchyBC).Name.ToString(), SyncHierarchyBC.CustomFunction.CreateSyncHierarchy,
                        hierarchyRootDbId, Enum.GetValues(syncHierarchyEnumType), syncHierarchyEnumType,
                        LogonAPI.Instance.GetSessionId());
        }

        /// <summary>
        /// Delete sync hierarchy details for hierarchies.
        /// </summary>
        /// <param name="hierarchyRootDatabaseIds">Customer Ids</param>
        public void DeleteSyncHierarchy(long[] hierarchyRootDatabaseIds)
        {
            TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC(true,
                typeof(SyncHierarchyBC).Name.ToString(), SyncHierarchyBC.CustomFunction.DeleteSyncHierarchy,
                hierarchyRootDatabaseIds, LogonAPI.Instance.GetSessionId());
        }

        #endregion
    }
}
