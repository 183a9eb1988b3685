/*
 * Keeps a client-side entity cache in step with server changes, both by polling on a
 * DispatcherTimer and through explicit refresh requests. The polled path asks the sync service for
 * a server timestamp and compares it with the timestamp last stored for the parent type. It then
 * pulls the changes in between and hands each one to a registered ISyncAdapter or to the built-in
 * merge, delete, orphan and child-pruning steps. The refresh path builds a
 * GetUpdateInformationRequest, answers it from a BatchLoadCache or the TransactionManager, copies
 * server values into cached instances and recurses through child collections. Initialize must run
 * before Start or RegisterSyncAdapter, because it creates the timer and the adapter map.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using System.Reflection;
using System.Windows.Threading;
using LormeNix.Common.SyncService;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Utilities.Factory;
using LormeNix.Foundation.Utilities.Reflection;
using LormeNix.Infrastructure.BaseClasses;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.ManagerBC;

#endregion

namespace LormeNix.Common.Sync
{
    /// <summary>
    /// Public entry points route failures through HandleException, so callers see either the
    /// original ServiceException or, after logging, a new ServiceException wrapping any other
    /// exception.
    /// </summary>
    public class SyncManager : IAdminSyncManager, ISyncManager
    {
        #region Fields

        /// <summary>
        /// Global server timestamp. Initialize, Start and RefreshSystemLastUpdated replace it with
        /// the service's value, and it seeds the entry for any parent type looked up for the first
        /// time.
        /// </summary>
        private SqlBinary _serverLastUpdated = new SqlBinary(new byte[8]);

        /// <summary>
        /// Last synced timestamp per parent type. An entry is created on first lookup from the
        /// global value at that moment and afterwards changes only through SetLatestTimestamp, so
        /// later changes to the global value do not reach it.
        /// </summary>
        private Dictionary<Type, SqlBinary> _lastUpdatedParentMapper = new Dictionary<Type, SqlBinary>();

        /// <summary>
        /// Service client used for timestamps, deleted-entity info, change lists and DAC type
        /// registration; it is created with the manager and never replaced.
        /// </summary>
        private readonly ISync _service = new SyncService();

        /// <summary>
        /// Created once by Initialize. Its Tick calls Sync, and DispatcherTimer raises Tick on the
        /// dispatcher of the thread that created it, so polled syncs run on that thread.
        /// </summary>
        private DispatcherTimer _timer;
        /// <summary>
        /// Adapters keyed by the entity's runtime type or, for changes without an entity, by the
        /// parent type; null until Initialize runs.
        /// </summary>
        private Dictionary<Type, ISyncAdapter> _adapters;
        /// <summary>
        /// Set by Start; while it is false, RefreshSystemLastUpdated moves the stored timestamp
        /// forward.
        /// </summary>
        private bool _isStarted;

        private AppModelBase _appModel;
        /// <summary>
        /// The type caches used below come from this shared factory, one per type requested.
        /// </summary>
        private readonly IEntityCacheFactory _cacheFactory = Infrastructure.Entity.EntityCacheFactory.Instance;

        #endregion

        #region ISyncManager Members

        private ISyncAware _syncAware;

        /// <summary>
        /// Supplies the parent ids and parent type that Sync(Guid?) watches, and is told to
        /// RefreshView when that sync applied changes; without it, Sync does nothing.
        /// </summary>
        public ISyncAware SyncAware
        {
            get { return _syncAware; }
            set { _syncAware = value; }
        }

        /// <summary>
        /// A null parentType reads the global timestamp. For a non-null type with no entry yet, the
        /// current global value is copied in and stored. So a first call for type T while the
        /// global value is G returns G, and keeps returning G until SetLatestTimestamp(T, ...) is
        /// called.
        /// </summary>
        public SqlBinary GetLatestTimestamp(Type parentType)
        {
            if (parentType != null)
            {
                var binary = SqlBinary.Null;

                if (!_lastUpdatedParentMapper.TryGetValue(parentType, out binary))
                {
                    binary = _serverLastUpdated;
                    _lastUpdatedParentMapper.Add(parentType, binary);
                }

                return binary;
            }

            return _serverLastUpdated;
        }

        /// <summary>
        /// A null parentType writes the global timestamp; any other type overwrites or creates its
        /// own entry through the indexer, so duplicate keys cannot arise.
        /// </summary>
        public void SetLatestTimestamp(Type parentType, SqlBinary timestamp)
        {
            if (parentType != null)
            {
                _lastUpdatedParentMapper[parentType] = timestamp;
            }
            else
            {
                _serverLastUpdated = timestamp;
            }
        }
        #endregion

        #region ISyncManager Members

        /// <summary>
        /// The timer and a fresh adapter map are made only on the first call; later calls replace
        /// the app model and the timestamp but keep the existing adapters and interval. The
        /// interval string goes through TimeSpan.Parse, so "00:00:30" gives a 30-second poll, and a
        /// malformed string fails and surfaces as a ServiceException. The global timestamp is read
        /// before the service is asked to purge old deleted-entity records.
        /// </summary>
        public void Initialize(AppModelBase appModel, string interval)
        {
            try
            {
                _appModel = appModel;
                if (_timer == null)
                {
                    _adapters = new Dictionary<Type, ISyncAdapter>();

                    _timer = new DispatcherTimer();
                    _timer.Tick += OnTimerTick;
                    _timer.Interval = TimeSpan.Parse(interval);
                }

                SetLatestTimestamp(null, _service.GetServerTimestamp(null));
                _service.RemoveOldDeletedEntities();
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        /// <summary>
        /// Resets the global timestamp to the server's current value before the timer starts, so
        /// the first tick only picks up changes made after Start. Initialize must have run first
        /// because Start uses the timer it creates.
        /// </summary>
        public void Start()
        {
            try
            {
                SetLatestTimestamp(null, _service.GetServerTimestamp(null));
                _timer.Start();
                this._isStarted = true;
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        /// <summary>
        /// Only halts the timer; stored timestamps and adapters are kept for a later Start, and a
        /// call before Initialize does nothing.
        /// </summary>
        public void Stop()
        {
            try
            {
                if (_timer != null)
                {
                    _timer.Stop();
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        /// <summary>
        /// Timer entry point; no entity id is passed on.
        /// </summary>
        public void Sync()
        {
            this.Sync(null);
        }

        /// <summary>
        /// Returns false at once for null parentIds. Otherwise it reads the server timestamp for
        /// the parent type, then raises it to the newest deletion timestamp among cached entities
        /// of the reported deleted types. Only when that result is newer than the stored timestamp
        /// does it fetch the changes between the two, apply them in order, store the new timestamp
        /// and return true.
        /// </summary>
        public bool SyncWithChild(Guid? entityId, IEnumerable<Guid> parentIds, Type parentType)
        {
            bool isSynced = false;

            if (parentIds == null)
            {
                return isSynced;
            }


            IDictionary<Guid, BaseEntity> deletedEntityCache = new Dictionary<Guid, BaseEntity>();

            KeyValuePair<Guid, SqlBinary>[] deletedEntityGuidIdsWithTimestamp = null;
            Type[] deletedEntityTypes = null;

            string parentTypeName = ((parentType != null) ? parentType.AssemblyQualifiedName : string.Empty);

            SqlBinary timestamp = _service.GetServerTimestamp(parentTypeName);
            _service.GetLatestDeletedEntityInfo(timestamp, parentType, out deletedEntityGuidIdsWithTimestamp, out deletedEntityTypes);
            // Example: a server timestamp T5 with deletions (A, T7) and (B, T9), where only A is
            // in the local cache and of a listed type, gives T7, so the range passed to Refresh
            // reaches up to A's deletion.
            timestamp = GetUpdatedTimestampForDeletedEntities(timestamp, deletedEntityGuidIdsWithTimestamp, new HashSet<Type>(deletedEntityTypes));

            // Compared against the stored value for this parent type, which the first lookup seeds
            // from the global timestamp.
            if (timestamp > GetLatestTimestamp(parentType))
            {
                // Parent ids are sent as one comma-separated string; for example, two ids become
                // "id1,id2".
                var changedEntities = _service.Refresh(GetLatestTimestamp(parentType), timestamp, string.Join(",", parentIds), parentTypeName);

                for (int i = 0; i < changedEntities.Length; i++)
                {
                    var changedEntity = changedEntities[i];
                    bool isProcessed = false;

                    if (changedEntity.Entity != null)
                    {
                        // A manager that implements IPostProcessSync runs AfterGet on the incoming
                        // entity before any adapter or merge sees it. Managers are looked up by
                        // the entity type's simple name.
                        var syncPreProcessProxy = ManagerBCFactory.Instance.Create(changedEntity.Entity.GetType().Name) as IPostProcessSync;
                        if (syncPreProcessProxy != null)
                        {
                            syncPreProcessProxy.AfterGet(changedEntity.Entity);
                        }
                    }

                    // A registered adapter that returns true takes over the change completely;
                    // false, or no adapter, sends the change through the built-in handling below.
                    ISyncAdapter syncAdapter = GetSyncAdapter(changedEntity.ParentType, changedEntity.Entity);
                    if (syncAdapter != null)
                    {
                        isProcessed = syncAdapter.Sync(changedEntity);
                    }

                    if (!isProcessed)
                    {
                        // The same deletedEntityCache is shared across the whole batch. An entity
                        // removed from the cache by one change can therefore still be found by a
                        // later removal notice in the same batch.
                        Sync(changedEntity, entityId, deletedEntityCache, GetDeletedInfo(changedEntity));
                    }
                }

                // Stored only after every change has been applied, so an exception part-way leaves
                // the old timestamp, and the next sync asks for the same range again.
                SetLatestTimestamp(parentType, timestamp);
                isSynced = true;
            }

            return isSynced;
        }

        /// <summary>
        /// Returns without work when no SyncAware is set; the view is refreshed only when
        /// SyncWithChild reports that it applied a newer change set.
        /// </summary>
        public void Sync(Guid? entityId)
        {
            try
            {
                if (_syncAware == null)
                {
                    return;
                }

                if (SyncWithChild(entityId, _syncAware.GetParentIds(), _syncAware.GetParentType()))
                {
                    _syncAware.RefreshView();
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        /// <summary>
        /// Refreshes one entity and, recursively, its child collections with no type filter,
        /// because inclusive mode with an empty list lets every type through. A fresh history set
        /// per call keeps each entity id from being expanded twice within that call.
        /// </summary>
        public virtual void RefreshEntityEx(BaseEntity entity, BatchLoadCache cache)
        {
            try
            {
                if (entity == null)
                {
                    throw new ArgumentNullException("entity");
                }

                HashSet<Guid> history = new HashSet<Guid>();
                RefreshEntity(this.CreateUpdateInformationRequest(new[] { entity }), history, null, true, new Type[0], cache);

            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        /// <summary>
        /// Refreshes the entity; where excludeRefresh names types, entities of those types are left
        /// as they are.
        /// </summary>
        public void AdminRefreshEntityEx(BaseEntity entity, BatchLoadCache cache, Type[] excludeRefresh = null)
        {
            try
            {
                if (entity == null)
                {
                    throw new ArgumentNullException("entity");
                }

                HashSet<Guid> history = new HashSet<Guid>();
                // A null excludeRefresh becomes inclusive mode with an empty list, which refreshes
                // every type. A non-null list switches to exclusive mode, so requests whose entity
                // type is exactly a listed type are skipped together with everything beneath them.
                RefreshEntity(this.CreateUpdateInformationRequest(new[] { entity }), history, null, excludeRefresh == null, excludeRefresh ?? new Type[0], cache);

            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        /// <summary>
        /// Builds the request from the field info itself rather than from an entity and marks that
        /// no parent type is needed. It runs in exclusive mode with no type list, so nothing is
        /// filtered.
        /// </summary>
        public void RefreshCollectionWithoutParent(IEntityFieldInfo entityPropertyInfo)
        {
            var request = entityPropertyInfo.CreateUpdateInformationRequest();
            request.EntityParentTypeNotNeeded = true;
            HashSet<Guid> history = new HashSet<Guid>();
            RefreshEntity(request, history, entityPropertyInfo, false, null, null);
        }

        public void RefreshCollection(IEntityFieldInfo entityPropertyInfo)
        {
            this.RefreshCollection(entityPropertyInfo, false, null);
        }

        /// <summary>
        /// The field info both shapes the request and receives the results: RefreshEntity writes
        /// added, updated and removed entries back into it.
        /// </summary>
        public void RefreshCollection(IEntityFieldInfo entityPropertyInfo, bool inclusiveInd, Type[] entityTypes)
        {
            GetUpdateInformationRequest request = entityPropertyInfo.CreateUpdateInformationRequest();
            HashSet<Guid> history = new HashSet<Guid>();
            RefreshEntity(request, history, entityPropertyInfo, inclusiveInd, entityTypes, null);
        }



        /// <summary>
        /// Same as the cache-only overload but with a caller-chosen filter;
        /// ContinueWithSyncOnDemand shows how inclusiveInd and entityTypes combine.
        /// </summary>
        public virtual void RefreshEntityEx(BaseEntity entity, bool inclusiveInd, Type[] entityTypes, BatchLoadCache cache)
        {
            try
            {
                if (entity == null)
                {
                    throw new ArgumentNullException("entity");
                }

                HashSet<Guid> history = new HashSet<Guid>();
                RefreshEntity(this.CreateUpdateInformationRequest(new[] { entity }), history, null, inclusiveInd, entityTypes, cache);

            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        /// <summary>
        /// Behaves the same as the RefreshEntityEx overload with the same parameters.
        /// </summary>
        public void AdminRefreshEntityEx(BaseEntity entity, bool inclusiveInd, Type[] entityTypes, BatchLoadCache cache)
        {
            try
            {
                if (entity == null)
                {
                    throw new ArgumentNullException("entity");
                }

                HashSet<Guid> history = new HashSet<Guid>();
                RefreshEntity(this.CreateUpdateInformationRequest(new[] { entity }), history, null, inclusiveInd, entityTypes, cache);

            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        /// <summary>
        /// Reloads a root entity from its server manager and deep-copies the result into the passed
        /// instance. Every root entity reachable through non-associate links is hidden in the
        /// IdMapper while Get runs, and unhidden in the finally block even if Get throws. A null
        /// result from Get is reported as EntityHasBeenDeleted and leaves the local instance
        /// untouched.
        /// </summary>
        public SyncRefreshStatus RefreshEntity(BaseEntity entity)
        {
            try
            {

                Type type = entity.GetType();
                var rootEntityManager = ManagerBCMapper.Instance.GetManagerBC(type) as IRootEntityManagerBC;
                var entityCache = _cacheFactory.GetCache(type);
                IEnumerable<Guid> hiddenEntities = Enumerable.Empty<Guid>();

                BaseEntity serverEntity = null;
                SyncRefreshStatus status;

                try
                {
                    // Until this assignment succeeds hiddenEntities is empty, so a failure while
                    // collecting the entities unhides nothing. The Select is lazy but runs over a
                    // materialized list, so Hide and Unhide see the same ids.
                    hiddenEntities = GetNonAssociateRootEntities(entity).Select(be => be.Id);
                    HideEntity(hiddenEntities);

                    serverEntity = rootEntityManager.Get(entity.Id, null);

                }
                finally
                {
                    UnhideEntity(hiddenEntities);

                    if (serverEntity != null)
                    {
                        // The status is set in the finally block, but when Get throws the
                        // exception still propagates and no status is returned.
                        ManagerBCHelper.DeepCopy(serverEntity, entity, entityCache);
                        status = SyncRefreshStatus.EntitySuccessfullyRefreshed;
                    }
                    else
                    {
                        status = SyncRefreshStatus.EntityHasBeenDeleted;
                    }
                }

                return status;
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        /// <summary>
        /// Acts only while the timer has not been started. It reads the server timestamp for the
        /// SyncAware parent type when there is one, and otherwise for the global scope, so the
        /// first sync after this call ignores changes made before it.
        /// </summary>
        public void RefreshSystemLastUpdated()
        {
            try
            {
                if (!_isStarted)
                {
                    if (_syncAware != null && _syncAware.GetParentType() != null)
                    {
                        SetLatestTimestamp(_syncAware.GetParentType(), _service.GetServerTimestamp(_syncAware.GetParentType().AssemblyQualifiedName));
                    }
                    else
                    {
                        SetLatestTimestamp(null, _service.GetServerTimestamp(null));
                    }
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        /// <summary>
        /// Always the global (null-type) server timestamp; the stored values are not changed.
        /// </summary>
        public SqlBinary GetServerTimestamp()
        {
            try
            {
                return _service.GetServerTimestamp(null);
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        /// <summary>
        /// Forwards the DAC type names to the service unchanged.
        /// </summary>
        public void RegisterDacTypes(string[] dacTypeAssemblyQualifiedNames)
        {
            try
            {

                _service.RegisterDacTypes(dacTypeAssemblyQualifiedNames);

            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        /// <summary>
        /// Replaces any adapter already registered for the type. Initialize must run first, since
        /// the map is created there.
        /// </summary>
        public void RegisterSyncAdapter(Type type, ISyncAdapter adapter)
        {
            try
            {

                _adapters[type] = adapter;
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        /// <summary>
        /// Exact-type lookup used by GetObject. It returns null before Initialize or when nothing
        /// is registered for the type, and does not check base types.
        /// </summary>
        private ISyncAdapter GetSyncAdapter(Type type)
        {
            if (_adapters == null)
            {
                return null;
            }

            ISyncAdapter registeredAdapter = null;
            _adapters.TryGetValue(type, out registeredAdapter);
            return registeredAdapter;
        }

        /// <summary>
        /// The entity's runtime type takes precedence over parentType, and with neither no adapter
        /// is chosen. Lookup is by exact type, so an adapter registered for a base class is not
        /// found for a derived entity.
        /// </summary>
        private ISyncAdapter GetSyncAdapter(Type parentType, object entity)
        {
            ISyncAdapter syncAdapter = null;
            Type t = null;

            if (entity != null)
            {
                t = entity.GetType();
            }
            else if (parentType != null)
            {
                t = parentType;
            }

            if (t != null)
            {
                _adapters.TryGetValue(t, out syncAdapter);
            }

            return syncAdapter;
        }

        #endregion

        #region Private Members

        #region Event Handlers

        /// <summary>
        /// Runs a full Sync on each tick; exceptions from it propagate out of the tick handler
        /// after HandleException has logged them.
        /// </summary>
        private void OnTimerTick(object sender, EventArgs e)
        {
            this.Sync();
        }

        #endregion Event Handlers

        #region Methods

        #region Delete

        /// <summary>
        /// A junction row links two entities, each listed in the other's collections, so each id is
        /// removed by id from the other entity's list fields; an end not present in its type cache
        /// is skipped.
        /// </summary>
        private void HandleManyToManyJunctionRowDeletion(Guid parentId1, Type parentType1, Guid parentId2, Type parentType2)
        {
            this.RemoveEntityFromParentContainer(parentId1, parentType1, parentId2);
            this.RemoveEntityFromParentContainer(parentId2, parentType2, parentId1);
        }

        /// <summary>
        /// Junction-row deletions are handled separately, with deletedEntityId and parentId as the
        /// two ends. Otherwise the entity is looked up in its type cache and, failing that, in the
        /// per-batch dictionary of entities already found; any hit is recorded there. A found
        /// entity is detached through the parent manager and then removed from the cache. When none
        /// is found, only the parent's list fields are searched by id.
        /// </summary>
        private void RemoveDeletedEntityFromCache(Guid deletedEntityId, Type deletedEntityType, Guid parentId, Type parentType, IDictionary<Guid, BaseEntity> deletedEntitiesFoundBySyncThatIsInCache, DeletedEntityType deletedEntityInfo)
        {
            if (deletedEntityInfo == DeletedEntityType.ManyToManyJunctionRowDeletion)
            {
                this.HandleManyToManyJunctionRowDeletion(deletedEntityId, deletedEntityType, parentId, parentType);
                return;
            }

            BaseEntity deletedCachedEntity = this._cacheFactory.GetCache(deletedEntityType).GetValue(deletedEntityId);

            if (deletedCachedEntity == null && deletedEntitiesFoundBySyncThatIsInCache.ContainsKey(deletedEntityId))
            {
                deletedCachedEntity = deletedEntitiesFoundBySyncThatIsInCache[deletedEntityId];
            }

            if (deletedCachedEntity != null)
            {
                deletedEntitiesFoundBySyncThatIsInCache[deletedEntityId] = deletedCachedEntity;
            }

            if (deletedCachedEntity == null)
            {
                // A parent id of Guid.Empty means there is no parent to detach from.
                if (!Guid.Empty.Equals(parentId))
                {
                    this.RemoveEntityFromParentContainer(parentId, parentType, deletedEntityId);
                }
                return;
            }


            if (!Guid.Empty.Equals(parentId))
            {
                this.RemoveEntityFromParentContainer(parentId, parentType, deletedCachedEntity);
            }

            this.RemoveEntityFromCache(deletedCachedEntity);
        }
        #endregion Delete

        #region Sync
        /// <summary>
        /// Dispatch order matters. A removal is handled first whatever else is set, and only the
        /// first entry of ChildsId is used for it. Next, a realized child entity is merged. A
        /// change without a parent then keeps only the listed ids across the whole type. Otherwise
        /// the parent's container is trimmed to the listed child ids.
        /// </summary>
        private void Sync(ChangedEntity changedEntity, Guid? entityId, IDictionary<Guid, BaseEntity> deletedEntitiesFoundBySyncThatIsInCache, DeletedEntityType deletedEntityInfo)
        {
            if (changedEntity.Status == ChangedStatus.Removed)
            {
                RemoveDeletedEntityFromCache(changedEntity.ChildsId[0], changedEntity.ChildType,
                                        changedEntity.ParentId, changedEntity.ParentType, deletedEntitiesFoundBySyncThatIsInCache, deletedEntityInfo);
            }
            else if (changedEntity.IsChildRealized)
            {
                MergeEntity(changedEntity);
            }
            else if (!changedEntity.HasParent)
            {
                this.RemoveOrphans(changedEntity.ChildType, changedEntity.ChildsId);
            }
            else
            {
                this.RefreshChilds(changedEntity);
            }
        }

        /// <summary>
        /// Reflection-based removal, used when no entity instance is at hand. Every IList field of
        /// the cached parent is scanned, and each BaseEntity element with the given id is removed,
        /// so matches in several lists all go. Walking from the end keeps RemoveAt from shifting
        /// items not yet visited. If the parent is not in its type cache, nothing happens.
        /// </summary>
        private void RemoveEntityFromParentContainer(Guid parentId, Type parentType, Guid idOfChildEntityToRemove)
        {
            BaseEntity parentEntity = this._cacheFactory.GetCache(parentType).GetValue(parentId);

            if (parentEntity == null)
            {
                return;
            }

            FieldInfo[] childCollections = ReflectionHelper.GetFields(parentEntity, fi => typeof(IList).IsAssignableFrom(fi.FieldType));
            foreach (FieldInfo collection in childCollections)
            {
                IList childList = ReflectionHelper.GetFieldValue(parentEntity, collection.Name) as IList;
                if (childList == null)
                {
                    continue;
                }

                for (int i = childList.Count - 1; i >= 0; i--)
                {
                    BaseEntity child = childList[i] as BaseEntity;
                    if (child == null)
                    {
                        continue;
                    }

                    if (child.Id.Equals(idOfChildEntityToRemove))
                    {
                        childList.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Removal goes through the parent's root manager, found by the parent type's simple name,
        /// so whatever RemoveChild does for the parent runs as well.
        /// </summary>
        private void RemoveEntityFromParentContainer(Guid parentId, Type parentType, BaseEntity entityToRemove)
        {
            BaseEntity parentEntity = this._cacheFactory.GetCache(parentType).GetValue(parentId);

            if (parentEntity != null)
            {
                IRootEntityManagerBC manager = ManagerBCMapper.Instance.GetManagerBC(parentEntity.GetType().Name) as IRootEntityManagerBC;
                manager.RemoveChild(parentEntity, entityToRemove);
            }
        }

        /// <summary>
        /// Removes the entity from the cache of its runtime type, and only when that cache still
        /// holds its id.
        /// </summary>
        private void RemoveEntityFromCache(BaseEntity entityToRemove)
        {
            EntityCache cache = this._cacheFactory.GetCache(entityToRemove.GetType());
            Guid id = entityToRemove.Id;
            if (cache.GetValue(id) != null)
            {
                cache.Remove(id);
            }
            
        }

        /// <summary>
        /// Removes from the type cache every listed BaseEntity whose id is not in
        /// idsOfEntitiesToKeep; for example, listed ids {A, B, C} with keep {A, C} remove B. A type
        /// without a root manager, or one whose list is null, is left alone.
        /// </summary>
        private void RemoveOrphans(Type entityType, IList<Guid> idsOfEntitiesToKeep)
        {
            IRootEntityManagerBC childManager = ManagerBCMapper.Instance.GetManagerBC(entityType) as IRootEntityManagerBC;

            if (childManager != null)
            {
                IList childs = childManager.GetList();
                if (childs == null)
                {
                    return;
                }

                EntityCache cache = this._cacheFactory.GetCache(entityType);
                int i = childs.Count;

                while (--i > -1)
                {
                    BaseEntity child = childs[i] as BaseEntity;
                    if (child != null && !idsOfEntitiesToKeep.Contains(child.Id))
                    {
                        cache.Remove(child.Id);
                    }
                }
            }
        }

        /// <summary>
        /// The parent comes from its type cache; when it is not cached, RefreshChildsInternal does
        /// nothing.
        /// </summary>
        private void RefreshChilds(ChangedEntity aChanged)
        {
            BaseEntity entity = this._cacheFactory.GetCache(aChanged.ParentType).GetValue(aChanged.ParentId);
            this.RefreshChildsInternal(aChanged, entity);
        }

        /// <summary>
        /// Trims the parent's container for the changed child type down to ChildsId, walking from
        /// the end; each child whose id is not listed is removed through RemoveChild. Managers
        /// implementing ICustomSyncContainer pick the container from the whole change, while others
        /// look it up by child type name. Children are never added here.
        /// </summary>
        private void RefreshChildsInternal(ChangedEntity aChanged, BaseEntity parent)
        {
            if (parent != null)
            {
                IRootEntityManagerBC parentManager = ManagerBCMapper.Instance.GetManagerBC(parent.GetType().Name) as IRootEntityManagerBC;
                IList<Guid> childsIdToKeep = aChanged.ChildsId;

                if (parentManager == null)
                {
                    return;
                }

                IList children = null;

                ICustomSyncContainer customContainer = parentManager as ICustomSyncContainer;

                if (customContainer != null)
                {
                    children = customContainer.GetContainer(aChanged, parent);
                }
                else
                {
                    children = parentManager.GetContainer(aChanged.ChildTypeName, parent);
                }

                if (children == null)
                {
                    return;
                }

                int count = children.Count;

                while (--count >= 0)
                {
                    BaseEntity child = children[count] as BaseEntity;
                    if (child != null && !childsIdToKeep.Contains(child.Id))
                    {
                        parentManager.RemoveChild(parent, child);
                    }
                }
            }
        }

        /// <summary>
        /// Root entities are matched by id in the child-type cache: a cached copy is overwritten
        /// only when its timestamp differs, and an uncached entity is added to the map. Non-root
        /// entities are matched inside their cached parent's container. A match is overwritten
        /// field by field, while a new child first has its associations filled by Realize and is
        /// then added through AddChild. The change is dropped when the parent is not cached or has
        /// no root manager.
        /// </summary>
        private void MergeEntity(ChangedEntity aChanged)
        {

            if (aChanged.Entity == null)
            {
                return;
            }

            if (ManagerBCHelper.IsRootEntity(aChanged.Entity))
            {

                var cache = this._cacheFactory.GetCache(aChanged.ChildType);
                BaseEntity local = cache.GetValue(aChanged.Entity.Id);

                if (local != null)
                {
                    // Equal timestamps mean the local copy already holds this version, so no copy
                    // and no change notification happen.
                    if (!DACHelper.HasSame(aChanged.Entity.TimeStamp, local.TimeStamp))
                    {
                        Copy(aChanged.Entity, local, cache);
                    }
                }
                else
                {
                    ManagerBCHelper.AddCreatedEntityToMap(aChanged.Entity, cache);
                }
            }
            else
            {
                var cache = this._cacheFactory.GetCache(aChanged.ParentType);
                BaseEntity parent = cache.GetValue(aChanged.ParentId);


                if (parent != null)
                {
                    var parentManager = ManagerBCMapper.Instance.GetManagerBC(parent.GetType().Name) as Infrastructure.ManagerBC.IRootEntityManagerBC;

                    if (parentManager == null)
                    {
                        return;
                    }
                    IList childsCollection = null;
                    ICustomSyncContainer customContainer = parentManager as ICustomSyncContainer;

                    if (customContainer != null)
                    {
                        childsCollection = customContainer.GetContainer(aChanged, parent);
                    }
                    else
                    {
                        childsCollection = parentManager.GetContainer(aChanged.ChildType.Name, parent);
                    }

                    BaseEntity child = null;
                    if (childsCollection != null)
                    {
                        child = ManagerBCHelper.GetEntityInCollection(childsCollection, aChanged.Entity);
                    }

                    if (child != null)
                    {
                        // The parent type's cache is the lookup cache for associations resolved
                        // during the copy.
                        this.Copy(aChanged.Entity, child, cache);
                    }
                    else
                    {
                        Realize(aChanged.Entity, cache);
                        parentManager.AddChild(parent, aChanged.Entity);
                    }
                }
            }
        }

        /// <summary>
        /// Copies serializable field values from source onto target and returns how many distinct
        /// values were written; property-change notification is raised once for all of them at the
        /// end. Entity collection fields are copied only when marked CopyEntityCollection. Missing
        /// association values are rebuilt from the matching Guid id field, which must come earlier
        /// in the field order, because idCache only holds Guid fields already visited in this loop.
        /// </summary>
        private int Copy(BaseEntity source, BaseEntity target, ICache<Guid, BaseEntity> cache)
        {
            var entitiesToNotify = new HashSet<object>();
            var idCache = new Dictionary<string, Guid>();

            foreach (var fieldInfo in ReflectionHelper.GetFields(source.GetType()))
            {
                if (fieldInfo.IsNotSerialized)
                {
                    continue;
                }

                var okToCopy = true;
                if (ManagerBCHelper.IsEntityCollectionField(source, fieldInfo))
                {
                    okToCopy = ReflectionHelper.GetCustomAttribute<CopyEntityCollectionAttribute>(fieldInfo) != null;
                }

                if (!okToCopy)
                {
                    continue;
                }

                var sourceValue = fieldInfo.GetValue(source);
                var targetValue = fieldInfo.GetValue(target);

                // Generic enumerables of value types, such as a List<int>, are assigned whole
                // without comparison and are not counted for notification.
                if ((fieldInfo.FieldType.GetInterface(typeof(IEnumerable).Name) != null) &&
                    fieldInfo.FieldType.IsGenericType && ReflectionHelper.GetGenericArgumentType(fieldInfo.FieldType).IsValueType)
                {
                    fieldInfo.SetValue(target, sourceValue);
                    continue;
                }

                // Guid values, and Guid? values that are not null, are remembered by field name so
                // that a later association field can be resolved through its IdField.
                if (fieldInfo.FieldType == typeof(Guid) || fieldInfo.FieldType == typeof(Guid?))
                {
                    if (sourceValue != null)
                    {
                    idCache.Add(fieldInfo.Name, (Guid)sourceValue);
                }
                }

                // Neither side holds an object. The association is resolved from its id when the
                // field carries an Associate or SharedEntity attribute and that id was already
                // seen; a field without such an attribute is skipped.
                if (sourceValue == null && targetValue == null)
                {
                    var relatedIdName = GetFieldId(source, fieldInfo);
                    if (relatedIdName == null)
                    {
                        continue;
                    }

                    if (idCache.ContainsKey(relatedIdName))
                    {
                        sourceValue = GetObject(fieldInfo.FieldType, idCache[relatedIdName], cache);
                    }
                }
                else
                {
                    // When the source lacks the object but the target holds an entity, the target
                    // is kept if it already has the id the source points to; a different id is
                    // looked up instead. In every other case where one side is set, the field is
                    // skipped only when the values are equal both ways and, for entities, have the
                    // same identity.
                    if (sourceValue == null)
                    {
                        var targetEntity = targetValue as BaseEntity;
                        if (targetEntity != null)
                        {
                        var relatedIdName = GetFieldId(source, fieldInfo);
                            if (relatedIdName != null && idCache.ContainsKey(relatedIdName))
                        {
                                if (targetEntity.Id.Equals(idCache[relatedIdName]))
                            {
                                continue;
                            }

                            sourceValue = GetObject(fieldInfo.FieldType, idCache[relatedIdName], cache);
                        }
                    }
                }
                else if ((targetValue == null ||
                             (targetValue.Equals(sourceValue) &&
                              (!(sourceValue is BaseEntity) || ManagerBCHelper.HasSameIdentity(targetValue, sourceValue)))) &&
                             (sourceValue == null ||
                              (sourceValue.Equals(targetValue) &&
                               (!(targetValue is BaseEntity) || ManagerBCHelper.HasSameIdentity(targetValue, sourceValue)))))
                        {
                    // Since both have the same values, nothing needs change, so skip this field.
                    continue;
                }
                }

                // Reached for every field not skipped above, including an association value that
                // was resolved or is still null.
                fieldInfo.SetValue(target, sourceValue);
                entitiesToNotify.Add(sourceValue);
            }

            ManagerBCHelper.NotifyPropertyChanged(target, entitiesToNotify);

            return entitiesToNotify.Count;
        }

        /// <summary>
        /// Fills each null Associate or SharedEntity field of a newly added child with the object
        /// named by its id field, so the entity points at instances already known locally. Fields
        /// whose id is null, or whose object cannot be found, stay null.
        /// </summary>
        private void Realize(object target, IReadOnlyCache<Guid, BaseEntity> cache)
        {
            var fields = ReflectionHelper.GetFields(target.GetType());
            foreach (var field in fields)
            {
                if (ReflectionHelper.HasCustomAttribute<AssociateAttribute>(field) ||
                    ReflectionHelper.HasCustomAttribute<SharedEntityAttribute>(field))
                {
                    if (field.GetValue(target) == null)
                    {
                        var idFieldName = this.GetFieldId(target, field);
                        FieldInfo idField = fields.FirstOrDefault(f => f.Name == idFieldName);
                        if (idField != null)
                        {
                            var id = idField.GetValue(target) as Guid?;
                            if (id.HasValue)
                            {
                                var associatedObject = this.GetObject(field.FieldType, id.Value, cache);

                                if (associatedObject != null)
                                {
                                    field.SetValue(target, associatedObject);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the id field name declared on the field's Associate attribute, else on its
        /// SharedEntity attribute, else null.
        /// </summary>
        private string GetFieldId(object source, FieldInfo fieldInfo)
        {
            string retVal = null;
            var attribute = ReflectionHelper.GetCustomAttribute<AssociateAttribute>(fieldInfo);

            if (attribute != null)
            {
                retVal = attribute.IdField;
            }
            else
            {
                var sharedEntityAttribute = ReflectionHelper.GetCustomAttribute<SharedEntityAttribute>(fieldInfo);
                if (sharedEntityAttribute != null)
                {
                    retVal = sharedEntityAttribute.IdField;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Lookup order: first a sync adapter registered for the exact type; otherwise the given
        /// cache, then the root manager found by the type's simple name. When an adapter exists,
        /// its answer is final even if it is null.
        /// </summary>
        private object GetObject(Type type, Guid id, IReadOnlyCache<Guid, BaseEntity> cache)
        {
            object entity = null;

            var syncAdapter = GetSyncAdapter(type);
            if (syncAdapter != null)
            {
                entity = syncAdapter.Get(id);
            }
            else
            {
                entity = cache.GetValue(id);

                if (entity == null)
                {
                    var manager = ManagerBCMapper.Instance.GetManagerBC(type.Name) as IRootEntityManagerBC;

                    if (manager != null)
                    {
                        entity = manager.Get(id, null);
                    }
                }
            }

            return entity;
        }

        /// <summary>
        /// Only a removed change that is a SyncChangedEntity carries a deletion kind. Anything else
        /// yields NoValue, which RemoveDeletedEntityFromCache treats as an ordinary deletion.
        /// </summary>
        private DeletedEntityType GetDeletedInfo(ChangedEntity changedEntity)
        {
            return changedEntity.Status == ChangedStatus.Removed && changedEntity is SyncChangedEntity ? ((SyncChangedEntity)changedEntity).DeletedEntityType : DeletedEntityType.NoValue;
        }



        #endregion Sync

        #region Util Methods

        /// <summary>
        /// Hides each id in the shared IdMapper. UnhideEntity reverses this, and RefreshEntity
        /// pairs the two with a finally block.
        /// </summary>
        private void HideEntity(IEnumerable<Guid> guidsList)
        {
            foreach (var guid in guidsList)
            {
                IdMapper.Instance.HideEntity(guid);
            }
        }

        private void UnhideEntity(IEnumerable<Guid> guidsList)
        {
            foreach (var guid in guidsList)
            {
                IdMapper.Instance.UnhideEntity(guid);
            }
        }

        /// <summary>
        /// Decides whether a request is processed at all. With no list the answer is yes; inclusive
        /// mode allows only the listed types and exclusive mode all others, comparing the request's
        /// EntityType by exact equality. Example: entityTypes {Order} lets an Order request through
        /// in inclusive mode and stops it in exclusive mode, while a subclass of Order passes in
        /// exclusive mode.
        /// </summary>
        private bool ContinueWithSyncOnDemand(GetUpdateInformationRequest request, bool inclusiveInd, Type[] entityTypes)
        {
            if (entityTypes == null || entityTypes.Length == 0)
            {
                return true;
            }

            if (inclusiveInd)
            {
                return entityTypes.Contains(request.EntityType);
            }

            return !entityTypes.Contains(request.EntityType);
        }

        /// <summary>
        /// Core refresh step. It gets the change list for one request, applies it to cached
        /// instances and to the optional field info, then recurses into the children of each
        /// updated or added entity that is not shallow-loaded. When a field info is supplied, its
        /// collection is reordered at the end for many-to-many relations. A request stopped by
        /// ContinueWithSyncOnDemand stops here together with all its descendants.
        /// </summary>
        private void RefreshEntity(GetUpdateInformationRequest request, HashSet<Guid> history, IEntityFieldInfo entityFieldInfo, bool inclusiveInd, Type[] entityTypes, BatchLoadCache cache)
        {
            if (!this.ContinueWithSyncOnDemand(request, inclusiveInd, entityTypes))
            {
                return;
            }

            GetUpdateInformationResponse response = null;
            //NOTE: Assuming batch load cache only contains root entities 

            if (cache != null)
            {
                //The type needs to be passed via reflection, so if it's an interface type we need to use BaseEntity
                var tmpType = (request.EntityType.IsInterface) ? typeof(BaseEntity) : request.EntityType;

                // Builds GetUpdateInformation<T> with T set to the request's entity type at run
                // time, because the generic argument is only known here as a Type value.
                response = new Func<GetUpdateInformationRequest, GetUpdateInformationResponse>(cache.GetUpdateInformation<BaseEntity>).Method
                            .GetGenericMethodDefinition()
                            .MakeGenericMethod(tmpType)
                            .Invoke(cache, new object[] { request })
                            as GetUpdateInformationResponse;
            }

            //If the request is not for a rootEntity, then use the requestUpDate to better handle a case where entity was created after
            //the last batchCacheLoad
            if (response == null || (response.UpdatedEntityInfo.Length != 0 && response.UpdatedEntityInfo[0].UpdatedEntityStatus == UpdatedEntityStatus.EntityNotFoundInBatchLoadCache))
            {
                // Used when there is no batch cache, when it returned nothing, or when its first
                // entry reports EntityNotFoundInBatchLoadCache. The request's Filter, when
                // present, then drops entries without an entity or failing the predicate; it is
                // applied only to this server answer, not to a batch cache answer.
                response = TransactionManager.DefaultInstance.GetUpdateInformation(request);

                if (request.Filter != null)
                {
                    response = new GetUpdateInformationResponse((from u in response.UpdatedEntityInfo where u.UpdatedEntity != null && request.Filter(u.UpdatedEntity) select u).ToArray());
                }
            }
            if (response == null)
            {
                return;
            }

            foreach (var updatedEntityInfo in response.UpdatedEntityInfo)
            {
                // Each entry uses the cache for its own entity type, which may differ from the
                // request's type.
                var cache2 = this._cacheFactory.GetCache(updatedEntityInfo.EntityType);
                switch (updatedEntityInfo.UpdatedEntityStatus)
                {
                    case UpdatedEntityStatus.EntityHasBeenAddedToRelation:
                        var cachedEntity = cache2.GetValue(updatedEntityInfo.EntityId);
                        // An entity missing from the cache, or a batch-loaded instance that
                        // already is the cached object, is treated as new. Otherwise the cached
                        // entity is added to the field info, and the entry falls through to the
                        // update path below.
                        if (cachedEntity == null || IsBatchLoadedEntityAlreadyProcessed(cache, updatedEntityInfo, cachedEntity))
                        {
                            this.HandleNewlyAddedEntity(request, entityFieldInfo, updatedEntityInfo);
                            continue;
                        }

                        if (entityFieldInfo != null)
                        {
                            entityFieldInfo.UpdateValue(cachedEntity);
                        }

                        // This is to say that the information is from the database, so continue processing
                        updatedEntityInfo.UpdatedEntityStatus = UpdatedEntityStatus.EntityHasBeenUpdated;
                        break;
                    case UpdatedEntityStatus.EntityHasBeenDeleted:
                        // Deleted entities are removed from the cache and from the field info, and
                        // are not recursed into.
                        this.HandleDeletedEntity(updatedEntityInfo, request);
                        if (entityFieldInfo != null)
                        {
                            entityFieldInfo.RemoveValueWithId(updatedEntityInfo.EntityId);
                        }
                        continue;
                    case UpdatedEntityStatus.EntityHasBeenRemovedFromRelation:

                        //removes child from parent's collection since it doesn't belong to the parent anymore 
                        this.RemoveEntityFromParentContainer(request.EntityParentId, request.EntityParentType, updatedEntityInfo.EntityId);
                        continue;
                }

                // Root requests take the instance from the type cache; child requests take it by
                // id from the field info, or get null without one.
                var entity = this.GetEntity(request.EntityIsChildEntity, updatedEntityInfo, entityFieldInfo);

                // Shallow-loaded instances are neither copied into nor expanded, so their children
                // are not refreshed.
                if (!(entity is IShallowLoadable) || !((IShallowLoadable)entity).ShallowLoaded)
                {
                    switch (updatedEntityInfo.UpdatedEntityStatus)
                    {
                        case UpdatedEntityStatus.EntityHasBeenUpdated:
                            //Only copy the updated entity, the childs need to be processed
                            this.Copy(updatedEntityInfo.UpdatedEntity, entity, cache2);
                            break;
                        case UpdatedEntityStatus.NewEntityHasBeenAdded:
                            // A new entity that is already cached is copied over like an update.
                            // An uncached one is realized and added, skipping the recursion below.
                            var existingEntity = cache2.GetValue(updatedEntityInfo.EntityId);
                            if (existingEntity == null)
                            {
                                this.HandleNewlyAddedEntity(request, entityFieldInfo, updatedEntityInfo);
                                continue;
                            }

                            this.Copy(updatedEntityInfo.UpdatedEntity, entity, cache2);
                            if (entityFieldInfo != null)
                            {
                                entityFieldInfo.UpdateValue(existingEntity);
                            }

                            //now that it is already part of the map, change the state
                            updatedEntityInfo.UpdatedEntityStatus = UpdatedEntityStatus.EntityHasBeenUpdated;
                            break;
                    }
                    // History guards the recursion into child collections. An entity reached a
                    // second time in the same refresh is copied and post-processed again, but its
                    // children are not processed again.
                    this.ProcessEntityChildren(entity, history, inclusiveInd, entityTypes, cache);
                    PostProcessEntityRefresh(entity);
                }
            }

            //Now that all items has been added, we need to make sure we keep the same order
            if (entityFieldInfo != null)
            {
                if (entityFieldInfo.Value is IList)
                {
                    this.ProcessCollectionForManyToManyRelation((IList)entityFieldInfo.Value, response.UpdatedEntityInfo, request);
                }
            }
        }

        /// <summary>
        /// True only with a batch cache, when the entry's entity is the very instance held in the
        /// local cache; that instance is then handed to HandleNewlyAddedEntity instead of being
        /// updated from itself.
        /// </summary>
        private bool IsBatchLoadedEntityAlreadyProcessed(BatchLoadCache batchLoadCache, UpdatedEntityInfo updatedEntityInfo,
            BaseEntity cachedEntity)
        {
            return batchLoadCache != null && cachedEntity != null &&
                   ReferenceEquals(updatedEntityInfo.UpdatedEntity, cachedEntity);
        }

        /// <summary>
        /// For many-to-many requests whose collection is IMoveable, puts the cached entities in the
        /// order of the response's non-removed entries. Going from the last entry down, the entity
        /// with entry i's id is moved to index i when it sits elsewhere. Other relations and plain
        /// lists keep their order.
        /// </summary>
        private void ProcessCollectionForManyToManyRelation(
            IList containerCollection, UpdatedEntityInfo[] updatedEntityInfo, GetUpdateInformationRequest request)
        {
            if (request.EntityRelationType != EntityRelationType.ManyToManyRelation)
            {
                return;
            }
            var moveableContainerCollection = containerCollection as IMoveable;
            if (moveableContainerCollection == null)
            {
                return;
            }
            var cachedEntities = containerCollection.Cast<BaseEntity>();
            if (cachedEntities == null)
            {
                return;
            }

            var nonDeletedUpdatedEntity =
                updatedEntityInfo.Where(upd => upd.UpdatedEntityStatus != UpdatedEntityStatus.EntityHasBeenRemovedFromRelation)
                    .ToArray();
            for (var i = nonDeletedUpdatedEntity.Count() - 1; i >= 0; i--)
            {
                var updatedEntity = nonDeletedUpdatedEntity[i];
                var cachedEntity = cachedEntities.FirstOrDefault(be => be.Id == updatedEntity.EntityId);
                var containerLocation = containerCollection.IndexOf(cachedEntity);
                if (i != containerLocation)
                {
                    moveableContainerCollection.Move(containerLocation, i); // this is to move a child from one location to another within the collection
                }
            }
        }

        /// <summary>
        /// Lets the entity's manager, found by type name, run AfterGet when it implements
        /// IPostProcessSync; this runs after both updates and additions.
        /// </summary>
        private static void PostProcessEntityRefresh(BaseEntity entity)
        {
            var processProxy = ManagerBCMapper.Instance.GetManagerBC(entity.GetType().Name) as IPostProcessSync;

            if (processProxy != null)
            {
                processProxy.AfterGet(entity);
            }
        }

        /// <summary>
        /// A fresh dictionary is used because refresh-time deletions are handled one at a time,
        /// with the request's parent as the container to detach from.
        /// </summary>
        private void HandleDeletedEntity(UpdatedEntityInfo updatedEntityInfo, GetUpdateInformationRequest request)
        {
            IDictionary<Guid, BaseEntity> entitiesFoundBySyncThatIsInCache = new Dictionary<Guid, BaseEntity>();
            this.RemoveDeletedEntityFromCache(updatedEntityInfo.EntityId, updatedEntityInfo.EntityType, request.EntityParentId, request.EntityParentType, entitiesFoundBySyncThatIsInCache, DeletedEntityType.NormalEntityDeletion);
        }

        /// <summary>
        /// Marks the entity in history first, then refreshes each of its child collections and
        /// fields not flagged DoNotRefresh, with the same filter and batch cache.
        /// </summary>
        private void ProcessEntityChildren(BaseEntity entity, HashSet<Guid> history, bool inclusiveInd, Type[] entityTypes, BatchLoadCache cache)
        {
            if (!history.Contains(entity.Id))
            {
                history.Add(entity.Id);
                IList<IEntityFieldInfo> entityCollectionProperties;
                IList<IEntityFieldInfo> entityCollectionFields;

                ManagerBCHelper.GetEntityCollectionFillInformation(entity, out entityCollectionProperties, out entityCollectionFields);

                foreach (var entityCollectionInfo in entityCollectionProperties.Concat(entityCollectionFields).
                                                                 Where(ecfi => ecfi.DoNotRefresh == false))
                {
                    var request = entityCollectionInfo.CreateUpdateInformationRequest();

                    this.RefreshEntity(request, history, entityCollectionInfo, inclusiveInd, entityTypes, cache);
                }
            }
        }

        private BaseEntity GetEntity(bool isChildEntity, UpdatedEntityInfo updatedEntityInfo, IEntityFieldInfo entityFieldInfo)
        {
            if (!isChildEntity)
            {
                Type type = updatedEntityInfo.EntityType;

                return this._cacheFactory.GetCache(type).GetValue(updatedEntityInfo.EntityId);
            }
            else
            {
                if (entityFieldInfo == null)
                {
                    return null;
                }

                return entityFieldInfo.GetValueWithId(updatedEntityInfo.EntityId);
            }
        }


        /// <summary>
        /// Lets the request type's manager realize the new entity; that manager must implement
        /// IRealizeEntity. For root requests the entity is then added to the type cache, and to the
        /// field info when it is of the request type and not yet present. For child requests it is
        /// added to the field info only.
        /// </summary>
        private void HandleNewlyAddedEntity(GetUpdateInformationRequest request, IEntityFieldInfo entityFieldInfo, UpdatedEntityInfo updatedEntityInfo)
        {
            // Gotta handle the case when a child entity is new
            var newEntity = updatedEntityInfo.UpdatedEntity;

            // This calls the local realizer when a new entity is created
            var realizer = ManagerBCMapper.Instance.GetManagerBC(request.EntityType) as IRealizeEntity;

            realizer.RealizeEntity(newEntity);

            if (!request.EntityIsChildEntity)
            {
                ManagerBCHelper.AddToMap(newEntity, this._cacheFactory.GetCache(request.EntityType));

                if (newEntity != null && request.EntityType.IsAssignableFrom(newEntity.GetType()))
                {
                    if (entityFieldInfo != null && !entityFieldInfo.HasEntityId(newEntity.Id))
                    {
                        entityFieldInfo.UpdateValue(newEntity);
                    }
                }

            }
            else if (entityFieldInfo != null)
            {
                entityFieldInfo.UpdateValue(newEntity);
            }

            PostProcessEntityRefresh(newEntity);
        }

        /// <summary>
        /// The type and root flag come from the first entity only. The callers here pass a single
        /// entity, and an empty sequence would make First throw.
        /// </summary>
        private GetUpdateInformationRequest CreateUpdateInformationRequest(IEnumerable<BaseEntity> entities)
        {
            return new GetUpdateInformationRequest(
                    entities,
                    entities.First().GetType(),
                    ManagerBCHelper.IsRootEntity(entities.First().GetType()),
                    null);
        }

        /// <summary>
        /// Breadth-first walk from the given root entity. Each entity is added to the result, and
        /// the root entities its manager reports as non-associate are queued, so the result lists
        /// the starting entity first, then its direct ones, then theirs. A manager returning null
        /// counts as reporting none. Null or non-root input throws ArgumentException.
        /// </summary>
        private IList<BaseEntity> GetNonAssociateRootEntities(BaseEntity rootEntity)
        {

            if (rootEntity == null)
            {
                throw new ArgumentException("rootEntity passed can't be null!");
            }

            if (!ManagerBCHelper.IsRootEntity(rootEntity))
            {
                throw new ArgumentException("rootEntity passed has to be a RootEntity!");
            }

            IList<BaseEntity> returnValue = new BaseEntity[0];
            var entitiesToReturn = new List<BaseEntity>();
            var queue = new Queue<BaseEntity>();

            do
            {
                entitiesToReturn.Add(rootEntity);

                foreach (var associatedEntity in ((IRootEntityManagerBC)ManagerBCMapper.Instance.GetManagerBC(rootEntity.GetType().Name)).GetNonAssociateRootEntities(rootEntity) ?? returnValue)
                {
                    queue.Enqueue(associatedEntity);
                }

                rootEntity = queue.Count > 0 ? queue.Dequeue() : null;

            } while (rootEntity != null);

            return entitiesToReturn;
        }

        /// <summary>
        /// Starts from the server timestamp and raises it to the newest deletion timestamp among
        /// deleted entities that are still in the local cache and whose type, or one of its base
        /// types, is in typesToCheck. Deleted entities not cached locally are ignored.
        /// </summary>
        private SqlBinary GetUpdatedTimestampForDeletedEntities(SqlBinary timestamp, KeyValuePair<Guid, SqlBinary>[] deletedEntityInfo, ISet<Type> typesToCheck)
        {
            var returnTimestamp = timestamp;
            var entityCache = this._cacheFactory.GetCache(null);

            foreach (var deleted in deletedEntityInfo)
            {
                var entity = entityCache.GetEntity(deleted.Key);
                if (entity != null)
                {
                    var entityType = entity.GetType();

                    if (deleted.Value > returnTimestamp &&
                        (bool)IsMatchingType(typesToCheck, entityType))
                    {
                        returnTimestamp = deleted.Value;
                    }
                }
            }

            return returnTimestamp;
        }

        /// <summary>
        /// Walks the base-type chain, so a set containing Base matches a type Derived : Base;
        /// interfaces are not checked.
        /// </summary>
        private bool IsMatchingType(ISet<Type> typesToCheck, Type type)
        {
            while (type != null)
            {
                if (typesToCheck.Contains(type))
                {
                    return true;
                }

                type = type.BaseType;
            }

            return false;
        }

        #region ErrorHandling

        /// <summary>
        /// A ServiceException passes through, so the caller's throw; rethrows it unchanged. Any
        /// other exception is logged with its description and replaced by a new ServiceException
        /// wrapping it, thrown from here, so the caller's throw; is never reached in that case.
        /// </summary>
        private void HandleException(Exception exception)
        {
            if (exception is ServiceException)
            {
                //The Service itself already logged the error
                return;
            }

            SuiteLogger.Instance.WriteError(ExceptionHelper.GetExceptionDescription(exception));
            throw new ServiceException(exception);
        }
        #endregion

        #endregion Util Methods

        #endregion Methods

        #endregion Private Members
    }
}
