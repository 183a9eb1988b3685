/*
 * Holds entities loaded in one batch from a master container, grouped by type, so that managers
 * can take them from memory instead of querying the database. CreateBatchLoadCache builds one
 * EntityCache<T> per entity type through a reflected generic call to CreateEntityCache, publishes
 * the instance in the static SingletonBatchLoadCache, and records associate types by walking the
 * container's fields. Lookups by id or by parent take entries out of the per-type caches as they
 * are handed out, so each entry is normally served once. GetUpdateInformation compares requested
 * ids and timestamps with the batch contents to report unchanged, updated, deleted or new
 * entities. Disposing clears the caches and the singleton.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Reflection;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.ManagerBC
{
    public class BatchLoadCache : IDisposable
    {
        /// <summary>
        /// Used only to refresh associate entities that already exist in the global entity cache;
        /// set by CreateBatchLoadCache.
        /// </summary>
        private ISyncManager _syncManager;
        /// <summary>
        /// When true, root entities handed out by the batch are also stored in the global entity
        /// cache.
        /// </summary>
        private bool _addToCache;
        /// <summary>
        /// Reported as containsType when a type has no cache here; when true, callers treat the
        /// type as covered by the batch and do not go to the database.
        /// </summary>
        private bool _onlyLoadTypesInMasterContainer;
        #region Members
        /// <summary>
        /// Each value is the EntityCache&lt;T&gt; for its key T, stored as object because T differs
        /// per entry and cast back on lookup.
        /// </summary>
        private readonly Dictionary<Type, object> _typeToCacheMap = new Dictionary<Type, object>();
        /// <summary>
        /// Field types marked Associate or SharedEntity anywhere in the container graph; these get
        /// special handling on single-entity lookup.
        /// </summary>
        private readonly List<Type> _associateTypes = new List<Type>();
        /// <summary>
        /// Types already walked by AddAssociateTypes, which stops the recursion on cyclic
        /// references.
        /// </summary>
        private readonly List<Type> _reflectedTypes = new List<Type>();
        private static BatchLoadCache _singletonBatchLoadCache;
        /// <summary>
        /// Generic definition of CreateEntityCache, closed over each entity type at build time with
        /// MakeGenericMethod.
        /// </summary>
        private static MethodInfo _createEntityCacheMethodInfo;
        #endregion
        #region Private Methods

        private BatchLoadCache()
        {
        }

        /// <summary>
        /// Builds a cache for one group of entities and merges it into any cache already held for
        /// T, so several groups of the same type end up in one EntityCache&lt;T&gt;.
        /// </summary>
        private EntityCache<T> CreateEntityCache<T>(IEnumerable entities, Type[] parentTypes)
        {
            EntityCache<T> entityCache;
            // A single parent type that is T or a base of T means the entities are roots keyed by
            // their own id; for example T = Invoice with parent type Document, where Invoice
            // derives from Document, takes the root constructor. Anything else groups them as
            // children by ParentId.
            if (parentTypes.Length == 1 && DoesTypeEqualParentType(typeof(T), parentTypes[0]))
                entityCache = new EntityCache<T>(entities);
            else
                entityCache = new EntityCache<T>(entities, parentTypes);

            // The returned cache is the new one, even when its contents were merged into an
            // existing cache.
            if (_typeToCacheMap.TryGetValue(typeof(T), out object cacheTemp))
                ((EntityCache<T>)cacheTemp).MergeCache(entityCache);
            else
                _typeToCacheMap.Add(typeof(T), entityCache);
            return entityCache;
        }

        /// <summary>
        /// Walks up the base chain of type until it meets parentType, and gives false on reaching
        /// BaseEntity first; a parentType of BaseEntity itself is always false.
        /// </summary>
        private bool DoesTypeEqualParentType(Type type, Type parentType)
        {
            if (parentType == typeof(BaseEntity))
                return false;

            while (parentType != type)
            {
                type = type.BaseType;
                if (type == typeof(BaseEntity))
                    return false;
            }
            return type == parentType;
        }
        #endregion
        #region Class EntityCache

        /// <summary>
        /// Per-type store with two views: root entities by their own id, and child entities by
        /// their parent's id.
        /// </summary>
        private class EntityCache<T>
        {
            /// <summary>
            /// Children grouped by parent id; a list is removed once it has been fully handed out.
            /// </summary>
            private readonly Dictionary<Guid, List<T>> _parentIdToChildMap = new Dictionary<Guid, List<T>>();
            /// <summary>
            /// Parent types this cache was filled for; checked by IsValidParent and extended on
            /// merge, so it may hold duplicates.
            /// </summary>
            private readonly List<Type> _parentTypesOfBatchLoadedEntities = new List<Type>();

            /// <summary>
            /// Root entities by id; entries are removed as GetCachedEntity returns them.
            /// </summary>
            private readonly Dictionary<Guid, T> _rootEntityMap = new Dictionary<Guid, T>();

            /// <summary>
            /// Each entity must implement IParentId; entities are appended to the list of their
            /// parent in input order.
            /// </summary>
            public EntityCache(IEnumerable entities, Type[] parentTypes)
            {
                _parentTypesOfBatchLoadedEntities.AddRange(parentTypes);
                var lastParentId = Guid.Empty;
                IList<T> cacheList = null;
                foreach (T entity in entities)
                {
                    var parentEntity = (IParentId)entity;
                    // The list is looked up only when the parent id changes, which is cheap for
                    // input sorted by parent; a parent seen again later gets its existing list
                    // back from GetEntityCacheList.
                    if (parentEntity.ParentId != lastParentId)
                    {
                        lastParentId = parentEntity.ParentId;
                        cacheList = GetEntityCacheList(lastParentId);
                    }
                    cacheList.Add(entity);
                }
            }

            public EntityCache(IEnumerable entities)
            {
                foreach (T entity in entities)
                    AddRootEntityToCache(entity);
            }

            /// <summary>
            /// Roots already present keep their instance, and a child list for a parent id already
            /// present is kept while the incoming list is dropped.
            /// </summary>
            public void MergeCache(EntityCache<T> entityCache)
            {
                foreach (var item in entityCache._rootEntityMap.Values)
                    AddRootEntityToCache(item);

                foreach (KeyValuePair<Guid, List<T>> kvp in entityCache._parentIdToChildMap)
                    if (!_parentIdToChildMap.ContainsKey(kvp.Key))
                        _parentIdToChildMap.Add(kvp.Key, kvp.Value);
                _parentTypesOfBatchLoadedEntities.AddRange(entityCache._parentTypesOfBatchLoadedEntities);
            }

            /// <summary>
            /// Without a filter the parent's whole list is removed and returned, so a second call
            /// for the same parent yields an empty array.
            /// </summary>
            public T[] GetCachedEntityOrEmptyArray(Guid parentId, Func<T, bool> filter)
            {
                T[] rtn;
                List<T> entities;
                if (_parentIdToChildMap.TryGetValue(parentId, out entities))
                {
                    if (filter != null)
                        return GetFilteredEntities(entities, filter, parentId);
                    _parentIdToChildMap.Remove(parentId);
                    rtn = entities.ToArray();
                }
                else
                {
                    rtn = new T[0];
                }
                return rtn;
            }

            /// <summary>
            /// Only the matching entities are taken out; the rest stay for later calls, and the
            /// parent's entry is removed once nothing is left.
            /// </summary>
            private T[] GetFilteredEntities(List<T> list, Func<T, bool> filter, Guid parentId)
            {
                var filteredList = list.Where(l => filter(l)).ToList();
                list.RemoveAll(l => filteredList.Contains(l));
                if (list.Count == 0)
                    _parentIdToChildMap.Remove(parentId);
                return filteredList.ToArray();
            }

            /// <summary>
            /// Removes the entry it returns, so the next call with the same id yields default.
            /// </summary>
            public T GetCachedEntity(Guid id)
            {
                T entity;
                if (_rootEntityMap.TryGetValue(id, out entity))
                    _rootEntityMap.Remove(id);
                return entity;
            }

            public bool RootEntityMapContainsKey(Guid id)
            {
                return _rootEntityMap.ContainsKey(id);
            }

            /// <summary>
            /// True when parentType or one of its base types was registered; for example with Order
            /// registered, a SpecialOrder deriving from Order is valid. Reaching BaseEntity, or
            /// passing it directly, gives false.
            /// </summary>
            public bool IsValidParent(Type parentType)
            {
                if (parentType == typeof(BaseEntity))
                    return false;
                var tempParentType = parentType;
                while (!_parentTypesOfBatchLoadedEntities.Contains(tempParentType))
                {
                    tempParentType = tempParentType.BaseType;
                    if (tempParentType == typeof(BaseEntity))
                        return false;
                }

                return true;
            }
            #region Private Methods

            private List<T> GetEntityCacheList(Guid parentId)
            {
                List<T> rtn;
                if (!_parentIdToChildMap.TryGetValue(parentId, out rtn))
                {
                    rtn = new List<T>();
                    _parentIdToChildMap.Add(parentId, rtn);
                }
                return rtn;
            }

            /// <summary>
            /// Keeps the first instance for an id and ignores later ones; the cast requires T to be
            /// a BaseEntity.
            /// </summary>
            public void AddRootEntityToCache(T item)
            {
                var id = ((BaseEntity)(object)item).Id;
                if (!_rootEntityMap.ContainsKey(id))
                    _rootEntityMap.Add(id, item);
            }
            #endregion
        }
        #endregion
        #region Factory Methods

        /// <summary>
        /// Entry point for child lookups by parent, with no known ids, no filter and a discarded
        /// list of new ids.
        /// </summary>
        internal T[] GetBatchLoadedEntities<T>(Guid parentId, Type parentType, out bool containsType, bool getShallowEntity = false) where T : BaseEntity
        {
            return GetBatchLoadedEntities<T>(parentId, parentType, new List<Guid>(), null, new List<Guid>(), out containsType, getShallowEntity);
        }

        internal T GetBatchLoadedEntity<T>(Guid id, bool getShallowEntity, out bool containsType) where T : BaseEntity
        {
            // Public lookups sync associate entities through the global entity cache.
            return GetBatchLoadedEntity<T>(id, true, getShallowEntity, out containsType);
        }

        private T GetBatchLoadedEntity<T>(Guid id, bool syncAssociatesInIdMapper, bool getShallowEntity, out bool containsType) where T : BaseEntity
        {
            // Stays at the configured flag when T has no cache here and is set to true once a
            // cache is found.
            containsType = _onlyLoadTypesInMasterContainer;
            var type = typeof(T);
            if (!_typeToCacheMap.TryGetValue(type, out object cacheTemp))
                return default;

            containsType = true;
            var cache = (EntityCache<T>)cacheTemp;

            // An associate already present in the global entity cache and still held here is
            // refreshed in place and returned, so callers share one instance; the batch entry is
            // left in the root map.
            if (_associateTypes.Contains(typeof(T)) && syncAssociatesInIdMapper)
            {
                T existing = EntityCacheFactory.Instance.GetCache<T>().GetValue(id);
                if (existing != null && cache.RootEntityMapContainsKey(id))
                {
                    if (existing is IShallowLoadable)
                        _syncManager.RefreshEntityEx(existing, true, new[] { typeof(T) }, SingletonBatchLoadCache);
                    else
                        _syncManager.RefreshEntityEx(existing, SingletonBatchLoadCache);
                    return existing;

                }
            }

            // Otherwise the entity is taken out of the root map, optionally added to the global
            // cache if absent there, and realized unless a shallow entity was asked for or T is an
            // associate type.
            var rtn = cache.GetCachedEntity(id);
            if (rtn != null)
            {
                if (_addToCache)
                {
                    var entityCache = EntityCacheFactory.Instance.GetCache<T>();
                    if (!entityCache.Contains(rtn.Id))
                        entityCache.SetValue(rtn.Id, rtn);
                }
                if (!getShallowEntity && !_associateTypes.Contains(typeof(T)))
                {
                    if (ManagerBCMapper.Instance.GetManagerBC(rtn.GetType().Name) is IRealizeEntity realizeEntityManager)
                        realizeEntityManager.RealizeEntity(rtn);
                }
            }
            return rtn;
        }

        /// <summary>
        /// Returns null, meaning "not in this batch", when T has no cache or the parent type was
        /// not one the children were loaded for; an empty array means the parent simply has no
        /// children here.
        /// </summary>
        private T[] GetBatchLoadedEntities<T>(Guid parentId, Type parentType, List<Guid> existingEntityIds, Func<T, bool> filter, List<Guid> newIds, out bool containsType, bool getShallowEntity = false) where T : BaseEntity
        {
            containsType = _onlyLoadTypesInMasterContainer;
            var type = typeof(T);
            if (!_typeToCacheMap.TryGetValue(type, out object cacheTemp))
                return null;

            var cache = (EntityCache<T>)cacheTemp;
            if (!cache.IsValidParent(parentType))
                return null;

            containsType = true;
            var entities = cache.GetCachedEntityOrEmptyArray(parentId, filter);
            var entityCache = EntityCacheFactory.Instance.GetCache<T>();
            // Entities the caller already knows are returned but neither re-registered nor
            // reported in newIds.
            foreach (T item in entities.Where(e => !existingEntityIds.Contains(e.Id)))
            {
                if (ManagerBCHelper.IsRootEntity(item))
                {
                    // A root child goes to the global cache, or back into this cache's root map so
                    // that a later lookup by id can still find it.
                    if (_addToCache && !getShallowEntity)
                        entityCache.SetValue(item.Id, item);
                    else
                        cache.AddRootEntityToCache(item);
                }
                newIds.Add(item.Id);
            }
            return entities.ToArray();
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Clears this instance and sets the shared singleton to null, whichever instance the
        /// singleton holds.
        /// </summary>
        void IDisposable.Dispose()
        {
            _typeToCacheMap.Clear();
            SingletonBatchLoadCache = null;
        }

        #endregion

        /// <summary>
        /// Builds per-entity update statuses from the batch; any lookup that misses the cache gives
        /// a single EntityNotFoundInBatchLoadCache answer instead.
        /// </summary>
        public GetUpdateInformationResponse GetUpdateInformation<T>(GetUpdateInformationRequest request) where T : BaseEntity
        {
            var rtn = new List<UpdatedEntityInfo>();
            var newIds = new List<Guid>();
            var allEntities = new List<T>();
            bool containsType;
            if (request.EntityParentType != null)
            {
                // Ids already in the request are passed as known, so newIds ends up holding only
                // children the caller has not seen.
                var temp = GetBatchLoadedEntities<T>(request.EntityParentId, request.EntityParentType, request.EntityIds.ToList(), request.Filter, newIds, out containsType);
                if (temp == null)
                    return GetResponseForEntityNotFoundInCache(request);
                allEntities.AddRange(temp);
            }
            else
            {
                foreach (var id in request.EntityIds)
                {
                    // Associate syncing is skipped here so the entity comes from the batch itself,
                    // and a single missing id aborts the whole response.
                    var entity = GetBatchLoadedEntity<T>(id, false, false, out containsType);
                    if (entity == null)
                        return GetResponseForEntityNotFoundInCache(request);
                    allEntities.Add(entity);
                }
            }

            // Timestamps must run parallel to EntityIds; each requested id is reported as
            // unchanged, updated or deleted.
            for (var i = 0; i < request.EntityIds.Length; i++)
            {
                var id = request.EntityIds[i];
                var timestamp = request.Timestamps[i];
                var updatedEntityInfo = GetUpdatedEntityInfo(request.EntityType, id, timestamp, allEntities);
                rtn.Add(updatedEntityInfo);
            }

            // Children found under the parent but absent from the request are realized and
            // reported as added.
            foreach (var id in newIds)
            {
                var entity = allEntities.First(e => e.Id == id);
                var entityType = entity.GetType();
                if (ManagerBCMapper.Instance.GetManagerBC(entityType.Name) is IRealizeEntity realizeEntityManager)
                    realizeEntityManager.RealizeEntity(entity);

                var updatedEntityInfo = new UpdatedEntityInfo(entityType)
                {
                    EntityId = id,
                    UpdatedEntity = entity,
                    UpdatedEntityStatus = UpdatedEntityStatus.NewEntityHasBeenAdded
                };
                rtn.Add(updatedEntityInfo);
            }

            return new GetUpdateInformationResponse(rtn.ToArray());
        }

        /// <summary>
        /// Null entities mean the batch had nothing for the request, while an id missing from a
        /// non-null list means it was deleted; otherwise the timestamps decide between unchanged
        /// and updated.
        /// </summary>
        private static UpdatedEntityInfo GetUpdatedEntityInfo(Type entityType, Guid id, SqlBinary passedTimeStamp, IEnumerable<BaseEntity> entities)
        {
            var rtn = new UpdatedEntityInfo(entityType)
            {
                EntityId = id
            };

            if (entities == null)
            {
                rtn.UpdatedEntityStatus = UpdatedEntityStatus.EntityNotFoundInBatchLoadCache;
                return rtn;
            }

            var updatedEntity = entities.FirstOrDefault(e => e.Id == id);
            if (updatedEntity == null)
            {
                rtn.UpdatedEntityStatus = UpdatedEntityStatus.EntityHasBeenDeleted;
                return rtn;
            }

            rtn.UpdatedEntity = updatedEntity;
            var timestamp = updatedEntity.TimeStamp;
            if (timestamp == passedTimeStamp)
                rtn.UpdatedEntityStatus = UpdatedEntityStatus.EntityHasNotBeenModified;
            else
                rtn.UpdatedEntityStatus = UpdatedEntityStatus.EntityHasBeenUpdated;
            return rtn;
        }

        private GetUpdateInformationResponse GetResponseForEntityNotFoundInCache(GetUpdateInformationRequest request)
        {
            // With no requested ids the parent id stands in for the entity id in the single
            // not-found entry.
            var id = request.EntityIds.Length != 0 ? request.EntityIds[0] : request.EntityParentId;
            var info = GetUpdatedEntityInfo(request.EntityType, id, (byte[])null, null);
            return new GetUpdateInformationResponse(new[] { info });
        }


        internal static BatchLoadCache SingletonBatchLoadCache
        {
            get
            {
                return _singletonBatchLoadCache;
            }
            set
            {
                _singletonBatchLoadCache = value;
            }
        }



        /// <summary>
        /// Each group is turned into a cache by invoking CreateEntityCache closed over the group's
        /// entity type; groups of the same type merge.
        /// </summary>
        public static BatchLoadCache CreateBatchLoadCache(IEnumerable<EntitiesInMasterContainer> entitiesInMasterContainer, Type masterContainerType, ISyncManager syncManager
            , bool addToCache = true, bool onlyLoadTypesInMasterContainer = false)
        {
            var singletonCache = new BatchLoadCache();
            foreach (var entityInContainer in entitiesInMasterContainer)
                _createEntityCacheMethodInfo
                    .MakeGenericMethod(entityInContainer.EntityType)
                    .Invoke(singletonCache, new object[] { entityInContainer.Entities, entityInContainer.ParentTypes });
            // The new instance replaces the shared singleton before its associate types and flags
            // are set.
            SingletonBatchLoadCache = singletonCache;
            singletonCache.AddAssociateTypes(masterContainerType);
            singletonCache._syncManager = syncManager;
            singletonCache._addToCache = addToCache;
            singletonCache._onlyLoadTypesInMasterContainer = onlyLoadTypesInMasterContainer;
            return singletonCache;
        }

        /// <summary>
        /// A throwaway instance only supplies a delegate from which the generic method definition
        /// is taken; disposing it sets the singleton back to null.
        /// </summary>
        static BatchLoadCache()
        {
            using (var batchLoadCache = new BatchLoadCache())
            {
                SingletonBatchLoadCache = batchLoadCache;
                Func<IEnumerable<object>, Type[], EntityCache<object>> func = batchLoadCache.CreateEntityCache<object>;
                _createEntityCacheMethodInfo = func.Method.GetGenericMethodDefinition();
            }
        }

        /// <summary>
        /// Records Associate and SharedEntity field types of containerType, then recurses into
        /// field types, or the first generic argument of a generic field type, whose direct base is
        /// BaseEntity.
        /// </summary>
        private void AddAssociateTypes(Type containerType)
        {
            _reflectedTypes.Add(containerType);
            var fields = ReflectionHelper.GetFields(containerType);
            var types = fields.Where(f => ReflectionHelper.GetCustomAttribute<AssociateAttribute>(f) != null
                || ReflectionHelper.GetCustomAttribute<SharedEntityAttribute>(f) != null).Select(f => f.FieldType);
            if (types != null)
            {
                foreach (var type in types)
                {
                    if (!_associateTypes.Contains(type))
                        _associateTypes.Add(type);
                }
            }

            foreach (var f in fields)
            {
                var innerType = f.FieldType.IsGenericType ? f.FieldType.GetGenericArguments().First() : f.FieldType;
                // Skipping the container itself and already walked types keeps self and cyclic
                // references from recursing forever.
                if (innerType.BaseType == typeof(BaseEntity) && innerType != containerType && !_reflectedTypes.Contains(innerType))
                    AddAssociateTypes(innerType);
            }
        }
    }
}
