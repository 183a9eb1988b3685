/*
 * Applies server-side sync changes to an entity hierarchy that is already held in the entity
 * cache. The constructor sorts the changed details into several groups: the root's own change,
 * deletions grouped by entity type, children grouped by parent id, and entities without a parent
 * id. UpdateCache(Guid) copies the root's fields and then walks the cached tree depth-first,
 * applying and removing the pending changes that match each node. It then runs the post-processing
 * callbacks bottom-up. The pending collections shrink as changes are applied, and the walk stops
 * early once they are empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessLogic;
using LormeNix.Common.Sync;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.SyncService
{
    /// <summary>
    /// Provide API to update server cache.
    /// NOTE :: This class must be used only when AppServer is running.
    /// </summary>
    /// <typeparam name="TEntity">Entity type of cache.</typeparam>
    internal class CacheManager<TEntity> : IDisposable where TEntity : BaseEntity
    {
        #region Private Members :: Fields

        private readonly IEnumerable<SyncHierarchyLevel> _syncHierarchyLevels;
        /// <summary>
        /// Pending changed children keyed by ParentId; an entry is removed as soon as its parent
        /// node has been visited.
        /// </summary>
        private readonly Dictionary<Guid, UpdatedEntityProvider> _parentIdToModifiedEntitiesMap;
        /// <summary>
        /// Detail for the hierarchy root itself, or null when the root is not among the changed
        /// entities.
        /// </summary>
        private readonly SyncHierarchyDetail _syncHierarchyRoot;
        /// <summary>
        /// Pending deletions grouped by the entity type their SyncLevel maps to; matched details
        /// are removed from the lists, but the type keys stay.
        /// </summary>
        private readonly IDictionary<Type, List<SyncHierarchyDetail>> _deletedEntityDict;
        private readonly IDictionary<Enum, Type> _syncHierarchyLevelToEntityTypeMap;
        /// <summary>
        /// Changed details whose entity does not implement IParentId; they are matched against a
        /// node's shared fields by type and entity id.
        /// </summary>
        private readonly List<SyncHierarchyDetail> _sharedOrAssociatedEntities;
        private readonly EntityCache<TEntity> _rootEntityCache;

        #endregion Private Members :: Fields

        /// <summary>
        /// Initializes a new instance of the <see cref="CacheManager{TEntity}"/> class.
        /// </summary>
        /// <param name="syncHierarchyRootId">Identifies sync hierarchy.</param>
        /// <param name="syncHierarchyLevels">latest versions for syncable entities.</param>
        /// <param name="modifiedEntities">latest hierarchy details for entities changed since last sync.</param>
        /// <param name="syncHierarchyLevelToEntityTypeMap">Sync Hierarchy level to EntityType mapping</param>
        /// <param name="cache">EntityCache for TEntity. This must be obtained from CacheFactory.</param>
        public CacheManager(EntityCache<TEntity> cache, Guid syncHierarchyRootId,
            IEnumerable<SyncHierarchyLevel> syncHierarchyLevels, IEnumerable<SyncHierarchyDetail> modifiedEntities,
            IDictionary<Enum, Type> syncHierarchyLevelToEntityTypeMap)
        {
            _parentIdToModifiedEntitiesMap = new Dictionary<Guid, UpdatedEntityProvider>();
            _sharedOrAssociatedEntities=new List<SyncHierarchyDetail>();
            _rootEntityCache = cache;
            _syncHierarchyLevels = syncHierarchyLevels;
            _syncHierarchyLevelToEntityTypeMap = syncHierarchyLevelToEntityTypeMap;
            // FirstOrDefault leaves the root detail null when the root itself did not change.
            _syncHierarchyRoot = modifiedEntities.FirstOrDefault(m => (m.EntityId == syncHierarchyRootId));
            var deletedEntities = modifiedEntities.Where(m => m.SyncStatus == SyncStatus.Delete).ToList();
            // Grouping looks up each deleted detail's SyncLevel in the map, so a level missing
            // from the map throws KeyNotFoundException here.
            _deletedEntityDict = deletedEntities.GroupBy(x => _syncHierarchyLevelToEntityTypeMap[x.SyncLevel]).
                ToDictionary(y => y.Key, y => y.ToList());
            // A deleted root is flushed from the cache and nothing else is sorted, so the parent
            // map and the shared list stay empty.
            if (deletedEntities.Contains(_syncHierarchyRoot))
            {
                ManagerBCHelper.FlushObjectFromCache(_rootEntityCache.GetValue(_syncHierarchyRoot.EntityId),
                    _rootEntityCache);
                return;
            }
            // Every detail that is neither a deletion nor the root is sorted; Except is a set
            // operation and yields equal details only once.
            foreach (var syncEntity in modifiedEntities.Except(deletedEntities.Concat(new[] { _syncHierarchyRoot })).ToArray())
            {
                var parentIdContainer = syncEntity.ModifiedEntity as IParentId;
                if (parentIdContainer == null)
                {
                    // Entities without a parent id cannot be grouped under a node, so they wait
                    // here until a shared field with the same type and id is met.
                    _sharedOrAssociatedEntities.Add(syncEntity);
                    
                }
                else if (!_parentIdToModifiedEntitiesMap.ContainsKey(parentIdContainer.ParentId))
                {
                    // The first child seen for a parent creates that parent's provider; later
                    // children are appended to it.
                    var provider = new UpdatedEntityProvider(syncHierarchyLevelToEntityTypeMap);
                    provider.AddEntity(syncEntity);
                    _parentIdToModifiedEntitiesMap.Add(parentIdContainer.ParentId,
                        provider);
                }
                else
                {
                    _parentIdToModifiedEntitiesMap[parentIdContainer.ParentId].AddEntity(syncEntity);
                }
            }
        }

        /// <summary>
        /// Update Server cache.
        /// </summary>
        /// <param name="syncHierarchyRootId">Sync hierarchy root id</param>
        public void UpdateCache(Guid syncHierarchyRootId)
        {
            // get Root Cached Entity.
            var cachedEntity = _rootEntityCache.GetValue(syncHierarchyRootId);
            // if cached entity is null return.
            if (cachedEntity == null)
            {
                // When the root is not cached there is nothing to patch, and the pending changes
                // are dropped.
                return;
            }
            // Update Root entity cache.
            if (_syncHierarchyRoot != null)
            {
                // The shallow copy skips child entities and collections, so the cached child
                // instances stay in place for the walk below to update one by one.
                ManagerBCHelper.CopyTo(_syncHierarchyRoot.ModifiedEntity, cachedEntity, CopyMethod.Shallow, CopyIgnoreFields.ChildEntities | CopyIgnoreFields.EntityCollections, _rootEntityCache);
            }
            // Update entities in cache in sync hierarchy level.
            bool updatedAllEntities;
            UpdateCache(cachedEntity, out updatedAllEntities);
            // Call Post Process callbacks.
            ProcessAfterEntityAndChildrenRefresh(cachedEntity);
        }

        /// <summary>
        /// Example: root R changed, order O1 updated with ParentId R, order O2 deleted. At R the
        /// provider holding O1 is applied to the order field and R leaves the map. O2 is found in
        /// that field and removed from it and from the cache.
        /// </summary>
        private void UpdateCache(BaseEntity entity, out bool updatedAllEntities)
        {
            // The walk stops when the parent map, the deleted-type dictionary and the shared list
            // are all empty.
            updatedAllEntities = !_parentIdToModifiedEntitiesMap.Any() && !_deletedEntityDict.Any() &&
                                 !_sharedOrAssociatedEntities.Any();
            if (updatedAllEntities)
            {
                return;
            }
            IList<IEntityFieldInfo> entityCollectionFieldInfos, commonList, sharedEntityFieldInfos;
            // Splits the node's fields into collection fields, common fields and shared or
            // associated fields; the first two are treated alike below.
            ManagerBCHelper.GetEntityCollectionFillInformation(entity, out entityCollectionFieldInfos,
                out commonList, out sharedEntityFieldInfos);
            // entity collection fill information
            var collectionFieldInfos = entityCollectionFieldInfos.Concat(commonList);
            UpdatedEntityProvider updatedEntityProvider;
            if (_parentIdToModifiedEntitiesMap.TryGetValue(entity.Id, out updatedEntityProvider))
            {
                // The node's batch of changed children is applied once; removing it moves the walk
                // toward the early stop.
                Copy(collectionFieldInfos, updatedEntityProvider);
                _parentIdToModifiedEntitiesMap.Remove(entity.Id);
            }
            foreach (EntityFieldInfo sharedEntityFieldInfo in sharedEntityFieldInfos)
            {
                if (_sharedOrAssociatedEntities.Any(s =>
                _syncHierarchyLevelToEntityTypeMap[s.SyncLevel] == sharedEntityFieldInfo.ChildType ))
                {
                    // ToArray takes a snapshot, because matched details are removed from the list
                    // inside the loop.
                    foreach (var syncEntity in _sharedOrAssociatedEntities.Where(d =>
                        _syncHierarchyLevelToEntityTypeMap[d.SyncLevel] == sharedEntityFieldInfo.ChildType).ToArray())
                    {
                        // A shared detail matches only when the field refers to exactly that
                        // entity id.
                        if (sharedEntityFieldInfo.SharedOrAssociatedEntityId == syncEntity.EntityId)
                        {
                            SyncEntity(syncEntity, sharedEntityFieldInfo);
                            _sharedOrAssociatedEntities.Remove(syncEntity);
                        }
                    }
                }
            }
            foreach (var entityFieldInfo in collectionFieldInfos)
            {
                List<SyncHierarchyDetail> deletedEntities;
                if (_deletedEntityDict.TryGetValue(entityFieldInfo.ChildType, out deletedEntities))
                {
                    // The snapshot allows removing from the same list that is being matched.
                    foreach (var deletedEntity in deletedEntities.ToArray())
                    {
                        // A deletion is applied only to a field that currently holds that id;
                        // otherwise it stays pending for other nodes.
                        if (entityFieldInfo.HasEntityId(deletedEntity.EntityId))
                        {
                            SyncEntity(deletedEntity, entityFieldInfo);
                            _deletedEntityDict[entityFieldInfo.ChildType].Remove(deletedEntity);
                        }
                    }
                }
                // Recursion happens after this node's own changes, and a true result ends the
                // whole walk.
                if (ProcessChildren(entityFieldInfo))
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Returns true when the subtree visit found nothing left pending; it returns false for an
        /// empty collection or a null single value.
        /// </summary>
        private bool ProcessChildren(IEntityFieldInfo entityFieldInfo)
        {
            var updatedAllEntities = false;
            if (entityFieldInfo is EntityCollectionFieldInfo)
            {
                foreach (var child in ((EntityCollectionFieldInfo)entityFieldInfo).EntityCollection.Cast<BaseEntity>())
                {
                    UpdateCache(child, out updatedAllEntities);
                    if (updatedAllEntities)
                    {
                        // Stopping here makes the true flag propagate up to the caller.
                        break;
                    }
                }
            }
            else if (entityFieldInfo.Value != null)
            {
                UpdateCache((BaseEntity)entityFieldInfo.Value, out updatedAllEntities);
                return updatedAllEntities;
            }
            return updatedAllEntities;
        }

        /// <summary>
        /// Applies a parent's changed children to the fields whose child type matches the type of
        /// each detail's sync level.
        /// </summary>
        private void Copy(IEnumerable<IEntityFieldInfo> entityFieldInfoList,
            UpdatedEntityProvider updatedEntityProvider)
        {
            // The grouping is rebuilt on each call; two levels mapping to the same type would make
            // ToDictionary throw.
            var updatedEntities = updatedEntityProvider.GetModifiedEntities();
            SyncHierarchyDetail[] detailsList;
            foreach (var entityFieldInfo in entityFieldInfoList)
            {
                if (updatedEntities.TryGetValue(entityFieldInfo.ChildType, out detailsList))
                {
                    foreach (var updatedEntity in detailsList)
                    {
                        SyncEntity(updatedEntity, entityFieldInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Applies one detail to a node field according to its status; an unrecognised status is
        /// ignored.
        /// </summary>
        private void SyncEntity(SyncHierarchyDetail syncDetail, IEntityFieldInfo entityFieldInfo)
        {
            switch (syncDetail.SyncStatus)
            {
                case SyncStatus.Add:
                    // An Add whose id is already present is left alone, keeping the instance that
                    // is already in the field.
                    if (!entityFieldInfo.Contains(syncDetail.ModifiedEntity.Id))
                    {
                        entityFieldInfo.UpdateValue(syncDetail.ModifiedEntity);
                        // Post-processing runs on the instance the field now holds, looked up by
                        // id after insertion.
                        ProcessEntityAfterRefresh(entityFieldInfo.GetValueWithId(syncDetail.ModifiedEntity.Id),
                            entityFieldInfo.ChildType);
                        AddEntityToCache(
                            syncDetail.ModifiedEntity);
                    }
                    // else case is added by some update call and we should not update that.
                    break;
                case SyncStatus.Update:
                    // An Update for an absent id is inserted like an Add; a present one is patched
                    // in place.
                    if (!entityFieldInfo.Contains(syncDetail.ModifiedEntity.Id))
                    {
                        entityFieldInfo.UpdateValue(syncDetail.ModifiedEntity);
                        AddEntityToCache(
                            syncDetail.ModifiedEntity);
                    }
                    else
                    {
                        // The shallow copy keeps the existing instance and its children, so other
                        // references to it see the new values.
                        ManagerBCHelper.CopyTo(syncDetail.ModifiedEntity, entityFieldInfo.GetValueWithId(syncDetail.ModifiedEntity.Id), CopyMethod.Shallow, CopyIgnoreFields.ChildEntities | CopyIgnoreFields.EntityCollections, _rootEntityCache);
                    }
                    // Both update branches fall through to post-process the instance now held in
                    // the field.
                    var entity = entityFieldInfo.GetValueWithId(syncDetail.ModifiedEntity.Id);
                    ProcessEntityAfterRefresh(entity, entityFieldInfo.ChildType);
                    break;
                case SyncStatus.Delete:
                    // A deletion removes the id from the field and flushes the cached copy if the
                    // cache still holds one.
                    entityFieldInfo.RemoveValueWithId(syncDetail.EntityId);
                    var deletedEntity = _rootEntityCache.GetValue(syncDetail.EntityId);
                    if (deletedEntity != null)
                    {
                        ManagerBCHelper.FlushObjectFromCache(deletedEntity, _rootEntityCache);
                    }
                    break;
            }
        }

        /// <summary>
        /// Post Process Genric. 
        /// Post Process with Single Entity
        /// </summary>
        /// <param name="entity">Entity</param>
        private void ProcessEntityAfterRefresh(BaseEntity entity, Type type)
        {
            // The manager is resolved by the type's simple name; callbacks run only for managers
            // implementing IPostProcessSync.
            var obj = ManagerBCMapper.Instance.GetManagerBC(type.Name) as IPostProcessSync;
            if (obj != null)
            {
                obj.AfterGet(entity);
            }
        }

        /// <summary>
        /// Post Process Genric. 
        /// Post Process with childs
        /// </summary>
        /// <param name="entity">Entity</param>
        private void ProcessAfterEntityAndChildrenRefresh(BaseEntity entity)
        {
            // Post-order traversal over collection fields only: each child's descendants get their
            // callback before the child does, and the node passed in gets none.
            IList<IEntityFieldInfo> entityCollectionFieldInfos, commonList, sharedEntityFieldInfos;
            ManagerBCHelper.GetEntityCollectionFillInformation(entity, out entityCollectionFieldInfos,
            out commonList, out sharedEntityFieldInfos);
            // Children held in single-valued fields are not visited here; only collection fields
            // are walked.
            foreach (var entityFieldInfo in entityCollectionFieldInfos.Concat(commonList))
            {
                if (entityFieldInfo is EntityCollectionFieldInfo)
                {
                    foreach (var child in ((EntityCollectionFieldInfo)entityFieldInfo).EntityCollection.Cast<BaseEntity>())
                    {
                        //desendants post process first.
                        ProcessAfterEntityAndChildrenRefresh(child);
                        // Only managers implementing IPostProcessEntityAndAllChildrenSync are
                        // called.
                        var obj = ManagerBCMapper.Instance.GetManagerBC(child.GetType().Name) as IPostProcessEntityAndAllChildrenSync;
                        if (obj != null)
                        {
                            obj.AfterEntityAndAllChildrenGet(child);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only CacheableEntity instances are registered, and never over an id the cache already
        /// references, so an existing cached instance is not replaced.
        /// </summary>
        private void AddEntityToCache(BaseEntity entity)
        {
            if (entity is CacheableEntity)
            {
                if (!_rootEntityCache.ContainsAnyReference(entity.Id))
                {
                    _rootEntityCache.SetEntity(entity.Id, entity);
                }
            }
        }

        #region UpdatedEntityProvider

        /// <summary>
        /// Provide the modified entities based on sync hierarchy level.
        /// </summary>
        private class UpdatedEntityProvider
        {
            private readonly IDictionary<Enum, Type> _syncHierarchyLevelToEntityTypeMap;

            /// <summary>
            /// Maps each detail's sync level to its entity type and returns the details grouped by
            /// that type.
            /// </summary>
            public IDictionary<Type, SyncHierarchyDetail[]> GetModifiedEntities()
            {
                return _entities.GroupBy(e => e.SyncLevel).ToDictionary(grpKey => _syncHierarchyLevelToEntityTypeMap[grpKey.Key], grpVal => grpVal.ToArray());
            }

            /// <summary>
            /// Changed children of one parent, in the order they were added.
            /// </summary>
            private readonly List<SyncHierarchyDetail> _entities = new List<SyncHierarchyDetail>();
            public UpdatedEntityProvider(IDictionary<Enum, Type> syncHierarchyLevelToEntityTypeMap)
            {
                _syncHierarchyLevelToEntityTypeMap = syncHierarchyLevelToEntityTypeMap;
            }

            public void AddEntity(SyncHierarchyDetail entity)
            {
                _entities.Add(entity);
            }
        }

        #endregion UpdatedEntityProvider

        #region Implementation of IDisposable
        /// <summary>
        /// Holds no resources, so disposing does nothing.
        /// </summary>
        public void Dispose()
        {
        }
        #endregion
    }
}
