using LormeNix.Common.SyncService;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Common.Sync
{
    /// <summary>
    /// Brings caller-held entity lists back in line with the entity cache after a sync, keeping the
    /// caller's list instance so references held elsewhere stay valid.
    /// </summary>
    public static class RefreshHelper
    {
        #region Public Methods

        /// <summary>
        /// Refreshes a collection of entities, wit no parent collection.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="collection">The collection of entities to be refreshed</param>
        /// <param name="syncManager">The manager to update the entity(entities)</param>
        public static void RefreshCollectionNotInParentEntity<T>(this IList<T> collection, IAdminSyncManager syncManager = null, bool isCollectionOfCachedEntities = false)
            where T : BaseEntity
        {
            EntityCollection<T> cachedCollection = new EntityCollection<T>();
            // When any entity in the list is missing from the cache, nothing is refreshed and the
            // list is left exactly as passed in.
            if (!CanRefreshCollection(collection, ref syncManager, isCollectionOfCachedEntities, out cachedCollection))
            {
                return;
            }

            // The fill info is built from the cache copies, so the manager refreshes the cached
            // objects rather than the caller's.
            IEntityFieldInfo fieldInfo = ManagerBCHelper.CreateEntityCollectionFillInfo(cachedCollection);
            syncManager.RefreshCollectionWithoutParent(fieldInfo);

            UpdateCollection(cachedCollection, collection, isCollectionOfCachedEntities);
        }

        /// <summary>
        /// Refreshes a collection of entities, wit parent collection.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="collection">The collection of entities to be refreshed</param>
        /// <param name="syncManager">The manager to update the entity(entities)</param>
        public static void RefreshCollectionNotInParentEntity<T>(IList<T> collection, Guid parentId, Type parentType, IAdminSyncManager syncManager = null, bool isCollectionOfCachedEntities = false)
            where T : BaseEntity
        {
            // A null parent type belongs to the overload without a parent; throwing here keeps the
            // two refresh paths apart.
            if (parentType == null)
            {
                throw new ArgumentException("Use Overloaded method for null ParentType", "parentType");
            }
            if (parentId == Guid.Empty)
            {
                throw new ArgumentException("parentId cannot be an Empty Guid", "parentId");
            }

            EntityCollection<T> cachedCollection = new EntityCollection<T>();
            if (!CanRefreshCollection(collection, ref syncManager, isCollectionOfCachedEntities, out cachedCollection))
            {
                return;
            }

            // Limits the refresh to children of this parent, which is why an empty parent id is
            // rejected above.
            IEntityFieldInfo fieldInfo = ManagerBCHelper.CreateEntityCollectionFillInfo(cachedCollection, parentType, parentId, null);
            syncManager.RefreshCollection(fieldInfo);

            UpdateCollection(cachedCollection, collection, isCollectionOfCachedEntities);
        }
        #endregion Public Methods

        /// <summary>
        /// Updates a collection of entities, based on a source collection whilst preserving references belonging to the object
        /// referencing the collection being updated.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sourceCollection">The collection that contains the result, to be used to update the collection</param>
        /// <param name="collection">The collection to be updated</param>
        private static void UpdateCollection<T>(EntityCollection<T> sourceCollection, IList<T> collection, bool isCollectionOfCachedEntities)
            where T : BaseEntity
        {
            // Walks backwards so RemoveAt does not shift the indexes still to be visited; entities
            // the refresh dropped are removed.
            for (int count = collection.Count - 1; count >= 0; count--)
            {
                if (sourceCollection.FirstOrDefault(ce => ce.Id == collection[count].Id) == null)
                {
                    collection.RemoveAt(count);
                }
            }

            EntityCache<T> cache = EntityCacheFactory.Instance.GetCache<T>();
            foreach (T cachedEntity in sourceCollection)
            {
                // Linear search per source item, so the cost is quadratic in list size.
                T matchingEntity = collection.FirstOrDefault(entity => entity.Id == cachedEntity.Id);
                if (matchingEntity == null)
                {
                    // A list of cached entities takes the cached instance itself; otherwise a
                    // clone is added so the caller never shares the cache object.
                    if (isCollectionOfCachedEntities)
                    {
                        collection.Add(cachedEntity);
                    }
                    else
                    {
                        collection.Add((T)cachedEntity.Clone());
                    }

                }
                else
                {
                    // Cached-entity lists already point at the refreshed objects, so only detached
                    // copies need their values copied over.
                    if (!isCollectionOfCachedEntities)
                    {
                        ManagerBCHelper.DeepCopy(cachedEntity, matchingEntity, cache);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the collection of entities to be refreshed, based on the input flag.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="collection"></param>
        /// <param name="isCollectionOfCachedEntities"></param>
        /// <returns></returns>
        private static EntityCollection<T> GetCollectionToBeRefreshed<T>(IList<T> collection, bool isCollectionOfCachedEntities)
            where T : BaseEntity
        {
            var entityCache = EntityCacheFactory.Instance.GetCache<T>();
            var cachedCollection = new EntityCollection<T>();
            foreach (T entity in collection)
            {
                // For cached-entity lists the caller's items are used as they are, with no cache
                // lookup.
                T cachedEntity = entity;
                if (!isCollectionOfCachedEntities)
                {
                    // Swaps each caller entity for its cache entry by Id, so the refresh works on
                    // the cache and not on caller copies.
                    cachedEntity = entityCache.GetValue(entity.Id);
                    if (cachedEntity == null)
                    {
                        //This picks up in two scenarios to do with stale data (which should not be an issue in WCF scenarios):
                        //1) We pass in data which is new, so obviously doesn't exist in some other cache, so shouldn't be refreshed.
                        //2) We fail on a read, for some other reason, the actual read failed but we have asked to refresh some stored, external collection.
                        return null;
                    }
                }
                //Add the cached entities to be refreshed, even if they where not part of the cached collection
                cachedCollection.Add(cachedEntity);
            }

            return cachedCollection;
        }

        /// <summary>
        /// Resolves the cache collection and supplies a default AdminSyncManager when none is
        /// given; the ref lets the caller use the manager created here.
        /// </summary>
        private static bool CanRefreshCollection<T>(IList<T> collection, ref IAdminSyncManager syncManager, bool isCollectionOfCachedEntities, out EntityCollection<T> cachedCollection)
            where T : BaseEntity
        {
            cachedCollection = GetCollectionToBeRefreshed(collection, isCollectionOfCachedEntities);
            if (cachedCollection == null)
            {
                return false;
            }

            if (syncManager == null)
            {
                //If no manager is produced from outside this method, user a default one
                syncManager = new AdminSyncManager();
            }

            return true;
        }
    }
}
