using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.ManagerBC
{
    /// <summary>
    /// Provides helper methods for managers dealing with 
    /// Entities on the server side.
    /// </summary>
    /// <remarks>
    /// This class contains helper methods for various tasks:
    ///  - Copying entities properly (with regard to shared entities)
    ///  - Maintaining the entity cache.
    ///  - Building change lists from two entity graphs.
    ///  - Various other miscellaneous tasks that would otherwise
    ///    be duplicated in derived classes.
    /// </remarks>
    public static class ManagerBCHelper
    {
        #region Events
        public static event NotifyComponentErrorEventHandler NotifyChangedEntityFail;
        #endregion

        #region Fields

        private static bool _hasNotifyChangedEntityFail;

        private static Func<Guid, bool> _notifyObjectChangedDelegate;

        private static bool? _loadNotifyObjectChangedDelegateStatus;
        private const string _changeNotifierTypeName = "LormeNix.Infrastructure.ChangedNotificationComponent.ChangeNotifier, LormeNix.Infrastructure.ChangedNotificationComponent";
        private const string _notifyObjectChangedDelegatePropertyName = "NotifyObjectChangedDelegate";

        #endregion

        #region AddToMap Methods

        /// <summary>
        /// Adds the entity to the cache if the entity is not found.  
        /// </summary>
        /// <remarks>
        /// If an entity with the same ID is found in the cache the entity in the cache is modified and the cache reference is returned.
        /// This method should only be used for entities that can be retreived using an Id.  For child entities of non cacheable
        /// Root entities that were initially created locally on the client then sent to the server for the first time the cached instance of the 
        /// Root entity must be retrieved then used to find the corresponding child entity to modify.
        /// </remarks>
        /// <param name="entity">The entity to add</param>
        /// <param name="cache">The cache object where this entity is to be added to/located in</param>
        /// <returns>If entity Id is found in the cache, then entity is modified and returned to the caller.  Otherwise, entity is added to the cache and returned to the caller.</returns>
        public static BaseEntity AddToMap(BaseEntity entity, EntityCache cache)
        {
            if (cache == null)
            {
                throw new ArgumentNullException("cache");
            }

            return AddToMap(entity, ChangedStatus.RelationAdded, cache);
        }

        private static BaseEntity AddToMap(BaseEntity entity, ChangedStatus status, EntityCache cache)
        {
            // The lookup is by runtime type and id, so an entity with the same id but a different
            // concrete type is not found here and would be added separately.
            BaseEntity cachedEntity = cache.GetEntity(entity.GetType(), entity.Id);

            if (cachedEntity != null)
            {
                // The copy is skipped when the incoming instance equals the cached one. The cached
                // reference is always the one returned, so callers must use the return value.
                if (!entity.Equals(cachedEntity))
                {
                    DeepCopy(entity, cachedEntity, cache);
                }

                return cachedEntity;
            }

            // Only newly created entities are registered with the IdMapper. Entities added through
            // AddToMap are cached without that registration.
            if (status == ChangedStatus.Added)
            {
                IdMapper.Instance.AddCreateEntity(entity);
            }

            cache.SetEntity(entity.Id, entity);

            return entity;
        }

        /// <summary>
        /// Shallow copies the properties of an entity with a valid Id AND adds the entity to the cache. 
        /// </summary>
        /// <remarks>
        /// This method can only be used to copy properties on the entity object.  Any collections are not added to 
        /// the cache.  If the collections need to be added to the cache, this method will need to be called for each one
        /// or the ChangedEntity object will need to be built (using <seealso cref="GetChanges(BaseEntity, BaseEntity, IReadOnlyEntityCache)" />
        /// and then passing the array to <seealso cref="UpdateCache(ChangedEntity[], EntityCache)" />.
        /// </remarks>
        /// <param name="entity">The entity to copy</param>
        /// <param name="cache">The cache object where this entity is to be added to/located in</param>
        /// <returns>In the event that the entity Id is found in the cache, then entity is modified and returned to the caller.  Otherwise, entity is added to the cache and returned to the caller.</returns>
        public static BaseEntity AddCreatedEntityToMap(BaseEntity entity, EntityCache cache)
        {
            if (cache == null)
            {
                throw new ArgumentNullException("cache");
            }

            return AddToMap(entity, ChangedStatus.Added, cache);
        }

        #endregion

        #region Copy Methods

        /// <summary>
        /// Copies the properties on one entity to another entity.
        /// </summary>
        /// <remarks>
        /// This will operate on properties only (BaseEntity and IEntityCollection).  After the copy is complete, the entity can be added to the cache
        /// if it is stored by Id (<seealso cref="EntityCacheFactory.Instance" />) that provides a cache based on the entity type or <seealso cref="CompoundCache&lt;K,V&gt;" />  
        /// that provides a composite cache across the cache for all entities of one entity tree).
        /// </remarks>
        /// <param name="source">The entity to copy from</param>
        /// <param name="target">The entity to copy to</param>
        /// <param name="cache">The cache in which the data from the <paramref name="target" /> entity should be stored(used for shared entities that should share a value across the datastore).</param>
        /// <exception cref="ArgumentNullException">If source, target or cache is null.</exception>
        public static void ShallowCopy(BaseEntity source, BaseEntity target, EntityCache cache)
        {
            CopyTo(source, target, CopyMethod.Shallow, CopyIgnoreFields.None, cache);
        }

        private static void CacheUpdatingShallowCopy(BaseEntity source, BaseEntity target, EntityCache cache)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // The trailing true flag separates this context from the one CopyTo builds, for use
            // when the copy happens during a cache update. Unlike CopyTo, there is no null check
            // on the cache here.
            CopyToEntityContext context = new CopyToEntityContext(cache, CopyMethod.Shallow
                , CopyIgnoreFields.None, true);

            source.CopyTo(context, target);
        }

        /// <summary>
        /// Copies the properties on one entity to another entity and respects the shared entity setting.
        /// </summary>
        /// <remarks>
        /// This will operate on properties only (BaseEntity and IEntityCollection).  After the copy is complete, the entity can be added to the cache
        /// if it is stored by Id (<seealso cref="EntityCacheFactory.Instance" />) that provides a cache based on the entity type or <seealso cref="CompoundCache&lt;K,V&gt;" />  
        /// that provides a composite cache across the cache for all entities of one entity tree).
        /// </remarks>
        /// <param name="source">The entity to copy from</param>
        /// <param name="target">The entity to copy to</param>
        /// <param name="cache">The cache in which the data from the <paramref name="target" /> entity should be stored(used for shared entities that should share a value across the datastore).</param>
        /// <exception cref="ArgumentNullException">If source, target or cache is null.</exception>
        public static void DeepCopy(BaseEntity source, BaseEntity target, EntityCache cache)
        {
            CopyTo(source, target, CopyMethod.Deep, CopyIgnoreFields.None, cache);
        }

        /// <summary>
        /// Copies the properties on one entity to another entity and respects the shared entity setting.
        /// </summary>
        /// <remarks>
        /// This will operate on properties only (BaseEntity and IEntityCollection).  After the copy is complete, the entity can be added to the cache
        /// if it is stored by Id (<seealso cref="EntityCacheFactory.Instance" />) that provides a cache based on the entity type or <seealso cref="CompoundCache&lt;K,V&gt;" />  
        /// that provides a composite cache across the cache for all entities of one entity tree).
        /// </remarks>
        /// <param name="source">The entity to copy from</param>
        /// <param name="target">The entity to copy to</param>
        /// <param name="method">The method to use when copying.</param>
        /// <param name="cache">The cache in which the data from the <paramref name="target" /> entity should be stored(used for shared entities that should share a value across the datastore).</param>
        /// <exception cref="ArgumentNullException">If source, target or cache is null.</exception>
        public static void CopyTo(BaseEntity source, BaseEntity target, CopyMethod method, CopyIgnoreFields ignoreFields, EntityCache cache)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (cache == null)
            {
                throw new ArgumentNullException("cache");
            }

            CopyToEntityContext context = new CopyToEntityContext(cache, method, ignoreFields);

            source.CopyTo(context, target);
        }

        #endregion

        /// <summary>
        /// Notifies the property changed events for the values provided on the entity and it's attached entities.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="copiedValues">The values.</param>
        public static void NotifyPropertyChanged(BaseEntity entity, ISet<object> copiedValues)
        {
            if (entity == null)
            {
                throw new ArgumentNullException("entity");
            }

            entity.NotifyPropertyChangedForValues(copiedValues);
        }

        #region GetChanges Methods

        /// <summary>
        /// Transforms one entity graph into a list of changes necessary to update
        /// the cached copies of that entity graph to match.
        /// </summary>
        /// <remarks>
        /// Think of this method as the equivalent of: <see cref="RemoveDuplicates" />(GetChangesInternal(null, null, <paramref name="original" />, m<paramref name="odified" />, <paramref name="cache" />));
        /// </remarks>
        /// <param name="original">The original entity to compare against.  This is generally the cached copy of the entity.</param>
        /// <param name="modified">The changed entity to compare with.  This is generally the new copy of the entity sent by the client.</param>
        /// <param name="cache">The cache that should be used as a reference for cached values.</param>
        /// <exception cref="ArgumentNullException">If cache is null</exception>
        /// <returns>The changes required to update the <paramref name="original" /> to match <paramref name="modified" />.</returns>
        public static ChangedEntity[] GetChanges(BaseEntity original, BaseEntity modified, IReadOnlyEntityCache cache)
        {
            if (cache == null)
            {
                throw new ArgumentNullException("cache");
            }

            ChangedEntityContext context = new ChangedEntityContext(cache);

            IEnumerable<ChangedEntity> changesResult = context.GetChanges(original, modified);
            return RemoveDuplicates(changesResult);
        }

        /// <summary>
        /// Transforms one entity graph into a list of changes necessary to update
        /// the cached copies of that entity graph to match.
        /// </summary>
        /// <remarks>
        /// Think of this method as the equivalent of: <see cref="RemoveDuplicates" />(GetChangesInternal(null, null, <paramref name="original" />, m<paramref name="odified" />, <paramref name="cache" />));
        /// </remarks>
        /// <param name="original">The original entity to compare against.  This is generally the cached copy of the entity.</param>
        /// <param name="modified">The changed entity to compare with.  This is generally the new copy of the entity sent by the client.</param>
        /// <param name="cache">The cache that should be used as a reference for cached values.</param>
        /// <exception cref="ArgumentNullException">If cache is null</exception>
        /// <returns>The changes required to update the <paramref name="original" /> to match <paramref name="modified" />.</returns>
        public static ChangedEntity[] GetChanges(IEntityCollection original, IEntityCollection modified, IReadOnlyEntityCache cache)
        {
            if (cache == null)
            {
                throw new ArgumentNullException("cache");
            }

            ChangedEntityContext context = new ChangedEntityContext(cache);

            return RemoveDuplicates(context.GetChanges(original, modified));
        }

        /// <summary>
        /// Transforms one entity collection into a list of changes necessary to update
        /// the cached copies of that entity collection to match.
        /// </summary>
        /// <remarks>
        /// Think of this method as the equivalent of: <see cref="RemoveDuplicates" />(GetChangesInternal(<paramref name="parent" />, <paramref name="fieldName" />, <paramref name="original" />, <paramref name="modified" />, <paramref name="cache" />));
        /// </remarks>
        /// <param name="parent">The parent of the collection to compare.</param>
        /// <param name="fieldName">The field in the <paramref name="parent" /> to compare against.</param>
        /// <param name="original">The original entity in which the collection to compare against. This is generally the cached copy of the entity.</param>
        /// <param name="modified">The changed entity in which the collection to compare with.  This is generally the new copy of the entity sent by the client.</param>
        /// <param name="cache">The cache that should be used as a reference for cached entities.</param>
        /// <exception cref="ArgumentNullException">If cache is null</exception>
        /// <returns>The changes required to update the <paramref name="original" /> to match <paramref name="modified" />.</returns>
        public static ChangedEntity[] GetChanges(BaseEntity parent, string fieldName, IEntityCollection original, IEntityCollection modified, IReadOnlyEntityCache cache)
        {
            if (cache == null)
            {
                throw new ArgumentNullException("cache");
            }

            ChangedEntityContext context = new ChangedEntityContext(cache);
            context.Parent = parent;
            context.FieldName = fieldName;

            return RemoveDuplicates(context.GetChanges(original, modified));
        }

        private static ICache<Guid, BaseEntity> GetCacheFromCollection(params ICache<Guid, BaseEntity>[] caches)
        {
            ICache<Guid, BaseEntity> finalCache;

            // With no caches, the factory's default cache is used. One cache is used as-is.
            // Several caches are wrapped in a compound view.
            if (caches == null || caches.Length == 0)
            {
                finalCache = EntityCacheFactory.Instance.GetCache(null);
            }
            else if (caches.Length == 1)
            {
                finalCache = caches[0];
            }
            else
            {
                finalCache = new CompoundCache<Guid, BaseEntity>(caches);
            }

            return finalCache;
        }

        private static ChangedEntity[] RemoveDuplicates(IEnumerable<ChangedEntity> changes)
        {
            List<ChangedEntity> result = new List<ChangedEntity>();
            HashSet<ChangedEntity> set = new HashSet<ChangedEntity>(new ChangedEntityComparer());

            // The first change for each entity id and status pair wins, and the input order is
            // preserved. Later duplicates are dropped.
            foreach (ChangedEntity change in changes)
            {
                if (set.Add(change))
                {
                    result.Add(change);
                }
                else
                {
                    // Duplicates on shared-entity fields are expected, because one shared entity
                    // is reached from several parents, so they are dropped without a warning.
                    if (!ChangedEntityHelper.IsSharedEntityField(change.Parent, change.Field))
                    {
                        Guid id = change.Entity != null ? change.Entity.Id : Guid.Empty;
                        string message = string.Format("Duplicate '{0}' changes were found for entity '{1}'."
                            , change.Status, id);

                        SuiteLogger.Instance.WriteWarning(message);
                    }
                }
            }

            return result.ToArray();
        }

        #endregion

        public static void ReorderChangesByType<T, U>(List<ChangedEntity> changesList)
        {
            // Moves every change whose entity is a T to just before the first change whose entity
            // is a U. The order among the T changes is kept. If there is no U change, the list is
            // left untouched.
            ChangedEntity firstChangedEntityOfU = changesList.FirstOrDefault(ch => ch.Entity is U);

            if (firstChangedEntityOfU != null)
            {
                List<ChangedEntity> changedEntitiesOfT = changesList.Where(ch => ch.Entity is T).ToList();

                changesList.RemoveAll(ch => changedEntitiesOfT.Contains(ch));

                // The U position is found after the removal, because removing T entries may shift
                // it. Reference equality is used, so an equal but distinct change does not match.
                int index = changesList.FindIndex(ch => ch == firstChangedEntityOfU);

                changesList.InsertRange(index, changedEntitiesOfT);
            }
        }

        /// <summary>
        /// Update all orderable lists in the entities.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The algorithm uses the parent entities of the orderable changes, fetches them
        /// from the cache directly and sorts their orderable lists.
        /// </para>
        /// <para>
        /// The algorithm will use the parentId and the fieldName from the change to avoid fixing the same list
        /// more than once.
        /// </para>
        /// </remarks>
        /// <param name="changes">Changes of the cached entities.</param>
        /// <param name="cache">Cache used to get the original lists.</param>
        private static void UpdateOrderInList(ChangedEntity[] changes, EntityCache cache)
        {
            // Select the orderable changes
            IEnumerable<ChangedEntity> orderableChanges = changes.Where(change => change.Entity is IOrderable);

            // Dictionary to use to don't make fixes in the same list more than once.
            Dictionary<Guid, List<string>> fixedParentAndFieldNames = new Dictionary<Guid, List<string>>();

            foreach (ChangedEntity change in orderableChanges)
            {
                if (change.HasParent)
                {
                    List<string> fixedFields;
                    // A parent and field pair is sorted at most once. An absent parent id, or a
                    // field not yet recorded for that parent, triggers a sort.
                    if (!fixedParentAndFieldNames.TryGetValue(change.ParentId, out fixedFields) || fixedFields != null && !fixedFields.Contains(change.Field))
                    {
                        BaseEntity parent = GetCachedParent(change, cache);

                        if (parent != null)
                        {
                            object parentList = ReflectionHelper.GetFieldValue(parent, change.Field);

                            if (parentList is IOrderedEntityCollection)
                            {
                                ((IOrderedEntityCollection)parentList).Sort();
                            }
                        }

                        // The pair is recorded even when the cached parent was not found, so a
                        // missing parent is not looked up again for the same field.
                        if (!fixedParentAndFieldNames.ContainsKey(change.ParentId))
                        {
                            List<string> fieldNames = new List<string>();
                            fieldNames.Add(change.Field);

                            fixedParentAndFieldNames.Add(change.ParentId, fieldNames);
                        }
                        else
                        {
                            fixedParentAndFieldNames[change.ParentId].Add(change.Field);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Sorts the list of changes by [ChangedStatus] following the insertion order.
        /// Entities deleted before persisted entities
        /// Entities created after persisted entities
        /// UpdateStatus entities are fed at first
        /// ManyToManyRelation entities at the end.
        /// </summary>
        /// <param name="changes">An enumerable of changes</param>
        /// <returns>A sorted array of ChangedEntities</returns>
        private static ChangedEntity[] Sort(IEnumerable<ChangedEntity> changes)
        {
            List<ChangedEntity> sortedList = new List<ChangedEntity>();
            List<ChangedEntity> manyToManyList = null;
            Dictionary<ChangedStatus, List<ChangedEntity>> changesByStatus = new Dictionary<ChangedStatus, List<ChangedEntity>>();
            foreach (ChangedEntity change in changes)
            {
                if (change.Entity is ManyToManyRelation)
                {
                    if (manyToManyList == null)
                    {
                        manyToManyList = new List<ChangedEntity>();
                    }
                    manyToManyList.Add(change);
                }
                else
                {
                    if (!changesByStatus.ContainsKey(change.Status))
                    {
                        changesByStatus.Add(change.Status, new List<ChangedEntity>());
                    }
                    changesByStatus[change.Status].Add(change);
                }
            }
            if (changesByStatus.ContainsKey(ChangedStatus.Modified))
                sortedList.AddRange(changesByStatus[ChangedStatus.Modified]);
            if (changesByStatus.ContainsKey(ChangedStatus.Added))
                sortedList.AddRange(changesByStatus[ChangedStatus.Added]);
            if (changesByStatus.ContainsKey(ChangedStatus.Removed))
                sortedList.AddRange(changesByStatus[ChangedStatus.Removed]);
            if (manyToManyList != null)
                sortedList.AddRange(manyToManyList);

            return sortedList.ToArray();
        }

        /// <summary>
        /// Updates the cache of entities in the current server session to match the changes provided.
        /// </summary>
        /// <param name="changes">The changes to update the entities with (on the server).</param>
        /// <param name="cache">The root cache in which the entities reside.  If changes are provided for entities in different caches,
        /// a <seealso cref="CompoundCache&lt;TKey,TValue&gt;"/> object should be used that contains each cache affected by the change.
        /// </param>
        /// <exception cref="ArgumentNullException">If cache is null</exception>
        public static void UpdateCache(ChangedEntity[] changes, EntityCache cache)
        {
            if (cache == null)
            {
                throw new ArgumentNullException("cache");
            }

            // Sort regroups the changes so that status updates are applied before creations,
            // creations before removals, and many-to-many relations last. Relations are applied
            // last so the children they reference are already cached. Statuses other than these
            // three, such as RelationAdded, are dropped from the sorted list and never stored.
            ChangedEntity[] sortedChanges = Sort(changes);

            // Ids of every change are gathered from the unsorted input. EntityCacheUpdater.Add
            // uses this set to tell whether a child's parent is itself part of this change set.
            HashSet<Guid> idsOfChanges = new HashSet<Guid>(changes.Where(ce => ce.Entity != null).Select(ce => ce.Entity.Id));

            ManyToManyCacheUpdater manyToManyCacheUpdater = new ManyToManyCacheUpdater(cache);
            EntityCacheUpdater entitytCacheUpdater = new EntityCacheUpdater(cache, idsOfChanges);

            foreach (ChangedEntity change in sortedChanges)
            {
                CacheUpdater updater;

                if (change.Entity is ManyToManyRelation)
                {
                    updater = manyToManyCacheUpdater;
                }
                else
                {
                    updater = entitytCacheUpdater;
                }

                updater.Initialize(change);
                updater.Store();
            }

            // Orderable lists are re-sorted only after all stores, so inserted and removed
            // children are already in place. It uses the unsorted array, but each parent and field
            // is sorted only once either way.
            UpdateOrderInList(changes, cache);
            // External notification is sent last, after the cache reflects the changes.
            NotifyChangedEntityToOtherApplication(changes);
        }

        /// <summary>
        /// Searches the root entity (or list of root entities) breadth first for an entity with the same identity.
        /// </summary>
        /// <param name="root">A root entity or a list of root entities.</param>
        /// <param name="entity">The entity to look for.</param>
        /// <returns>The matching entity, or null if none is found.</returns>
        public static BaseEntity FindEntityInRoot(object root, BaseEntity entity)
        {
            Queue<BaseEntity> pending = new Queue<BaseEntity>();
            IList rootList = root as IList;

            if (rootList != null)
            {
                for (int i = 0; i < rootList.Count; i++)
                {
                    // Each list element is cast to BaseEntity, so a list holding non-entities
                    // throws InvalidCastException.
                    pending.Enqueue((BaseEntity)rootList[i]);
                }
            }
            else
            {
                pending.Enqueue((BaseEntity)root);
            }

            while (pending.Count > 0)
            {
                BaseEntity current = pending.Dequeue();

                if (HasSameIdentity(current, entity))
                {
                    return current;
                }

                // The search descends only through cacheable (root) entities. Non-root entities
                // are matched themselves, but their fields are never searched.
                if (IsRootEntity(current))
                {
                    foreach (FieldInfo fieldInfo in ReflectionHelper.GetFields(current.GetType()))
                    {
                        if (ChangedEntityHelper.IsBaseEntityField(current, fieldInfo))
                        {
                            BaseEntity child = (BaseEntity)fieldInfo.GetValue(current);
                            if (child != null)
                            {
                                pending.Enqueue(child);
                            }
                        }
                        else if (ChangedEntityHelper.IsEntityCollectionField(current, fieldInfo))
                        {
                            IList children = (IList)fieldInfo.GetValue(current);
                            // The collection is read without a null check. A null collection field
                            // on a root entity would throw here.
                            foreach (BaseEntity child in children)
                            {
                                pending.Enqueue(child);
                            }
                        }
                    }
                }
            }

            return null;
        }

        public static bool HasSameIdentity(this object source, object target)
        {
            return ChangedEntityHelper.HasSameIdentity(source, target);
        }

        [Obsolete("Don't use this method.  BaseEntities Ids are publicly accessible.")]
        public static Guid GetIdentity(object entity)
        {
            return ((BaseEntity)entity).Id;
        }

        public static bool IsRootEntity(BaseEntity entity)
        {
            return entity is ICacheable;
        }

        public static bool IsRootEntity(Type type)
        {
            return typeof(ICacheable).IsAssignableFrom(type);
        }

        public static bool IsEntityCollectionField(object obj, FieldInfo fieldInfo)
        {
            object fieldValue = fieldInfo.GetValue(obj);
            if (fieldValue != null)
            {
                return IsEntityCollection(fieldValue);
            }

            return IsEntityCollection(fieldInfo.FieldType);
        }

        public static bool IsEntityCollection(object obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            return IsEntityCollection(obj.GetType());
        }

        public static bool IsEntityCollection(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            bool isEntityCollection = false;

            // Only the three known generic collection definitions match, or a non-generic type
            // whose direct base is EntityCollection<>. Deeper inheritance is not recognised.
            if (type.IsGenericType)
            {
                Type genericDefinition = type.GetGenericTypeDefinition();
                isEntityCollection = genericDefinition == typeof(EntityCollection<>)
                    || genericDefinition == typeof(OrderedEntityCollection<>)
                    || genericDefinition == typeof(KeyedCollectionEx<,>);
            }
            else
            {
                Type baseType = type.BaseType;
                if (baseType != null && baseType.IsGenericType)
                {
                    isEntityCollection = baseType.GetGenericTypeDefinition() == typeof(EntityCollection<>);
                }
            }

            return isEntityCollection;
        }

        public static BaseEntity GetParentEntity(BaseEntity entity)
        {
            Type entityType = entity.GetType();
            PropertyInfo[] properties = entityType.GetProperties(BindingFlags.Instance | BindingFlags.Public);

            // The first public instance property marked with ParentAttribute wins, and null is
            // returned when none is marked.
            for (int i = 0; i < properties.Length; i++)
            {
                if (ReflectionHelper.HasCustomAttribute<ParentAttribute>(properties[i]))
                {
                    BaseEntity parent = (BaseEntity)ReflectionHelper.GetPropertyValue(entity, properties[i].Name);
                    return parent;
                }
            }

            return null;
        }

        public static bool IsListContainsEntity(IEnumerable list, BaseEntity entity)
        {
            int index = FindIndexOfEntityInCollection(list, entity);
            return index >= 0;
        }

        public static ChangedEntity[] MergeChangedEntities(IEnumerable<ChangedEntity> changes1, IEnumerable<ChangedEntity> changes2)
        {
            return changes1.Concat(changes2).ToArray();
        }

        public static T[] GetChildren<T>(this BaseEntity parent) where T : BaseEntity
        {
            // The manager is looked up by the simple type name of T, and a non-null manager is
            // cast directly. Null is returned, rather than an empty array, when no manager is
            // registered.
            IRootEntityManagerBC managerBC = (IRootEntityManagerBC)ManagerBCMapper.Instance.GetManagerBC(typeof(T).Name);
            if (managerBC == null)
            {
                return null;
            }

            Guid[] ids = managerBC.GetIdsByParent(parent.GetType(), parent.Id);
            T[] children = new T[ids.Length];

            for (int i = 0; i < ids.Length; i++)
            {
                Guid id = ids[i];
                // Each child is fetched one at a time by id, with no database id version passed.
                children[i] = (T)(object)managerBC.Get(id, default(long?));
            }

            return children;
        }

        public static void FlushObjectFromCache(BaseEntity entity, EntityCache cache)
        {
            if (cache == null)
            {
                throw new ArgumentNullException("cache");
            }

            // The entity itself is removed only when it is a root entity present in the cache. Its
            // descendant root entities are then flushed by type and id, even if they are absent.
            if (IsRootEntity(entity) && cache.GetEntity(entity.GetType(), entity.Id) != null)
            {
                cache.Remove(entity.Id);
            }

            Dictionary<Guid, Type> childIds = GetRootEntityChildIdsForDeletedEntity(entity, null);
            foreach (KeyValuePair<Guid, Type> childId in childIds)
            {
                cache.Remove(childId.Value, childId.Key);
            }
        }

        private static bool IsSharedEntityField(object parent, string field)
        {
            if (parent != null && field != null)
            {
                FieldInfo fieldInfo = parent.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
                return IsSharedEntityField(fieldInfo);
            }

            return false;
        }

        private static bool IsSharedEntityField(FieldInfo fInfo)
        {
            if (fInfo != null)
            {
                object[] attributes = fInfo.GetCustomAttributes(typeof(SharedEntityAttribute), false);
                SharedEntityAttribute attribute = (SharedEntityAttribute)attributes.FirstOrDefault();
                return attribute != null;
            }

            return false;
        }

        private static int FindIndexOfEntityInCollection(IEnumerable collection, object entity)
        {
            BaseEntity baseEntity = entity as BaseEntity;
            if (baseEntity != null)
            {
                return FindIdInCollection(collection, baseEntity.Id);
            }

            return -1;
        }

        private static int FindIdInCollection(IEnumerable collection, Guid id)
        {
            if (collection == null)
            {
                return -1;
            }

            int index = 0;
            foreach (object item in collection)
            {
                BaseEntity baseEntity = item as BaseEntity;
                if (baseEntity != null && baseEntity.Id == id)
                {
                    return index;
                }
                index++;
            }

            return -1;
        }

        public static BaseEntity GetEntityInCollection(IList collection, BaseEntity entity)
        {
            int index = FindIndexOfEntityInCollection(collection, entity);
            if (index >= 0)
            {
                return (BaseEntity)collection[index];
            }

            return null;
        }

        private static Dictionary<Guid, Type> GetRootEntityChildIdsForDeletedEntity(BaseEntity entity, BaseEntity parent)
        {
            Dictionary<Guid, Type> childIds = new Dictionary<Guid, Type>();
            Type entityType = entity.GetType();
            FieldInfo[] fields = ReflectionHelper.GetFields(entityType);

            foreach (FieldInfo fieldInfo in fields)
            {
                GetRootEntityChildIdsForDeletedField(entity, fieldInfo, childIds);
            }

            // A root entity is added only when it is reached as a child, meaning parent is
            // non-null. The top-level entity is therefore never listed, because
            // FlushObjectFromCache removes it separately.
            if (parent != null && IsRootEntity(entity) && !childIds.ContainsKey(entity.Id))
            {
                childIds.Add(entity.Id, entity.GetType());
            }

            return childIds;
        }

        private static void GetRootEntityChildIdsForDeletedField(BaseEntity entity, FieldInfo fieldInfo, Dictionary<Guid, Type> childIds)
        {
            if (!fieldInfo.FieldType.IsClass)
            {
                return;
            }

            IEntityCollection collection = fieldInfo.GetValue(entity) as IEntityCollection;
            if (collection == null)
            {
                return;
            }

            // Associated, associate-children and related collections are not owned, so their
            // entities survive the deletion and are not walked.
            if (ReflectionHelper.GetCustomAttribute<AssociateAttribute>(fieldInfo) != null)
            {
                return;
            }

            if (ReflectionHelper.GetCustomAttribute<AssociateChildrenAttribute>(fieldInfo) != null)
            {
                return;
            }

            if (ReflectionHelper.GetCustomAttribute<RelatedEntityCollectionAttribute>(fieldInfo) != null)
            {
                return;
            }

            // Recursion visits every owned descendant. The first type recorded for an id is kept.
            foreach (BaseEntity child in (IEnumerable)collection)
            {
                Dictionary<Guid, Type> grandChildIds = GetRootEntityChildIdsForDeletedEntity(child, entity);
                foreach (KeyValuePair<Guid, Type> grandChildId in grandChildIds)
                {
                    if (!childIds.ContainsKey(grandChildId.Key))
                    {
                        childIds.Add(grandChildId.Key, grandChildId.Value);
                    }
                }
            }
        }

        private static void NotifyChangedEntityToOtherApplication(ChangedEntity[] changes)
        {
            // After the first rejected notification, notifications stay off for the rest of the
            // process. An exception only ends the current batch.
            if (_hasNotifyChangedEntityFail)
            {
                return;
            }

            bool turnOnNotificationService = false;
            // A missing or unparsable setting leaves the flag false, which turns notifications
            // off.
            bool.TryParse(ConfigurationManager.AppSettings["TurnOnNotificationService"], out turnOnNotificationService);

            if (!turnOnNotificationService || !GetNotifyObjectChangedDelegate())
            {
                return;
            }

            foreach (ChangedEntity change in changes)
            {
                // Only status updates are announced. Created and removed entities are not sent.
                if (change.Entity != null && change.Status == ChangedStatus.Modified)
                {
                    Guid id = change.Entity.Id;
                    try
                    {
                        if (!_notifyObjectChangedDelegate(id))
                        {
                            _hasNotifyChangedEntityFail = true;
                            if (NotifyChangedEntityFail != null)
                            {
                                NotifyChangedEntityFail(id);
                            }
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        if (NotifyChangedEntityFail != null)
                        {
                            NotifyChangedEntityFail(id);
                        }
                        SuiteLogger.Instance.WriteError((ex.InnerException ?? ex).Message);
                        break;
                    }
                }
            }
        }

        private static bool GetNotifyObjectChangedDelegate()
        {
            // The notifier type is resolved once per process. A failed load is cached as false and
            // never retried.
            if (_loadNotifyObjectChangedDelegateStatus.HasValue)
            {
                return _loadNotifyObjectChangedDelegateStatus.Value;
            }

            // The status is set to false before the attempt, so any exception, or a missing type,
            // leaves it false.
            _loadNotifyObjectChangedDelegateStatus = false;

            try
            {
                Type changeNotifierType = Type.GetType(_changeNotifierTypeName);
                if (changeNotifierType != null)
                {
                    _notifyObjectChangedDelegate = changeNotifierType.GetProperty(_notifyObjectChangedDelegatePropertyName).GetValue(null, null) as Func<Guid, bool>;
                    _loadNotifyObjectChangedDelegateStatus = _notifyObjectChangedDelegate != null;
                }
            }
            catch (Exception ex)
            {
                SuiteLogger.Instance.WriteWarning("Cannot load ChangeNotifier class!\nException is " + ex.ToString());
            }

            return _loadNotifyObjectChangedDelegateStatus.Value;
        }

        private class ChangedEntityComparer : IEqualityComparer<ChangedEntity>
        {
            #region IEqualityComparer<ChangedEntity> Members

            /// <summary>
            /// Two changes are equal when their entity ids and statuses match. A change without an
            /// entity counts as Guid.Empty, so all entity-less changes with the same status
            /// collapse into one.
            /// </summary>
            public bool Equals(ChangedEntity x, ChangedEntity y)
            {
                if (x != y)
                {
                    if (x == null || y == null)
                    {
                        return false;
                    }

                    Guid originalId = x.Entity != null ? x.Entity.Id : Guid.Empty;
                    Guid modifiedId = y.Entity != null ? y.Entity.Id : Guid.Empty;

                    return ((originalId == modifiedId) && (x.Status == y.Status));
                }

                return true;
            }

            public int GetHashCode(ChangedEntity obj)
            {
                if (obj == null)
                {
                    return 0;
                }

                Guid id = obj.Entity != null ? obj.Entity.Id : Guid.Empty;

                // shift by 5 should... prevent two ids with enough diffs from sharing the same hash
                // but still not cause overflow
                int hash = id.GetHashCode();
                // Computes hash * 33 XOR status hash. In an unchecked context the multiply-add
                // wraps silently instead of throwing. Equal changes still hash equally, because
                // only the id and status are used.
                hash = ((hash << 5) + hash) ^ obj.Status.GetHashCode();

                return hash;
            }

            #endregion
        }

        private abstract class CacheUpdater
        {
            protected readonly EntityCache _cache;

            protected ChangedEntity _change;

            public CacheUpdater(EntityCache cache)
            {
                if (cache == null)
                {
                    throw new ArgumentNullException("cache");
                }
                _cache = cache;
            }

            public virtual void Initialize(ChangedEntity change)
            {
                _change = change;
            }

            public void Store()
            {
                switch (_change.Status)
                {
                    case ChangedStatus.Added:
                        Add();
                        break;
                    case ChangedStatus.Removed:
                        Remove();
                        break;
                    case ChangedStatus.Modified:
                        Modify();
                        break;
                }
            }

            protected abstract void Add();

            protected abstract void Remove();

            protected abstract void Modify();
        }

        private class ManyToManyCacheUpdater : CacheUpdater
        {
            private ManyToManyRelation _relation;

            private IList _childList;


            public ManyToManyCacheUpdater(EntityCache cache)
                : base(cache)
            {
            }

            public override void Initialize(ChangedEntity change)
            {
                base.Initialize(change);
                _relation = change.Entity as ManyToManyRelation;
                _childList = null;
                // Without a field name, or when the container is not cached, _childList stays
                // null. Add and Modify then do nothing, but Remove does not check for this, and
                // FindIdInCollection returns -1 for a null list.
                if (!string.IsNullOrEmpty(change.Field))
                {
                    BaseEntity container = _cache.GetEntity(_relation.ContainerType, _relation.ContainerId);
                    if (container != null)
                    {
                        _childList = ReflectionHelper.GetFieldValue(container, change.Field) as IList;
                    }
                }
            }

            protected override void Add()
            {
                if (_childList == null)
                {
                    return;
                }
                // Existing copies of the relation's children are removed first, so adding them
                // back does not duplicate them.
                Remove();
                // Now add all id.
                foreach (Guid id in _relation.ChildIds)
                {
                    BaseEntity child = _cache.GetEntity(id);
                    if (child != null)
                    {
                        _childList.Add(child);
                    }
                }
            }

            protected override void Remove()
            {
                //go though the child Ids and remove them from list.
                foreach (Guid id in _relation.ChildIds)
                {
                    int index = FindIdInCollection(_childList, id);
                    if (index >= 0)
                    {
                        _childList.RemoveAt(index);
                    }
                }
            }

            protected override void Modify()
            {
                if (_childList == null)
                {
                    return;
                }
                //Refresh the child list since relation has full child list.
                _childList.Clear();
                foreach (Guid id in _relation.ChildIds)
                {
                    BaseEntity child = _cache.GetEntity(id);
                    // As in Add, children missing from the cache are skipped.
                    if (child != null)
                    {
                        _childList.Add(child);
                    }
                }
            }
        }

        private class EntityCacheUpdater : CacheUpdater
        {
            private readonly HashSet<Guid> _changesIDs;
            /// <summary>
            /// The system last-updated refresh runs at most once per UpdateCache call, on the first
            /// Add or Modify.
            /// </summary>
            private bool _refreshSystemLastUpdated = true;

            public EntityCacheUpdater(EntityCache cache, HashSet<Guid> changesIDs) :
                base(cache)
            {
                _changesIDs = changesIDs;
            }

            protected override void Add()
            {
                BaseEntity cachedEntity;

                if (_change.IsSharedEntity)
                {
                    BaseEntity original = _change.Entity;

                    // we need to check if the entity being copied in is already cached
                    cachedEntity = GetCachedEntity(_change);

                    if (cachedEntity != null)
                    {
                        // Since we don't use the new instance (we're using the cached one) we directly copy the
                        // properties on the cached one from the new instance.

                        CacheUpdatingShallowCopy(original, cachedEntity, _cache);
                    }
                    else
                    {
                        BaseEntity copy = (BaseEntity)original.Clone();

                        // A new shared entity is cloned into the cache for its own type, keeping
                        // the client instance out of the cache. The returned reference is the one
                        // assigned to the parent.
                        cachedEntity = AddCreatedEntityToMap(copy, EntityCacheFactory.Instance.GetCache(original.GetType()));
                    }

                    if (_change.HasParent)
                    {
                        BaseEntity parent = GetCachedParent(_change, _cache);

                        if (parent != null)
                        {
                            ReflectionHelper.SetFieldValue(parent, _change.Field, cachedEntity);
                        }
                    }
                }
                else
                {
                    cachedEntity = (BaseEntity)_change.Entity.Clone();

                    if (_change.Field != null && _change.HasParent)
                    {
                        BaseEntity parent = GetCachedParent(_change, _cache);
                        if (parent != null)
                        {
                            IList childList = ReflectionHelper.GetFieldValue(parent, _change.Field) as IList;
                            if (childList != null)
                            {
                                // also assuming that the "childList" is being mapped correctly since it's a list copy from the client
                                BaseEntity cached = GetEntityInCollection(childList, cachedEntity);
                                if (cached == null)
                                {
                                    childList.Add(cachedEntity);
                                }
                                else if (_changesIDs.Contains(_change.ParentId))
                                {
                                    // Some entities (Associate, RelatedEntityCollection, some shared entities) may lead to changes and child changes for the same object,
                                    // it can happen when the object does not belong to the change list (it's a dependency) but when the relationship was stablished in the
                                    // client: for example the client establish a new relation of object A with existing object B, the B object may disappear from the change list
                                    // because it was already there, and it is going to be added to the child collection again because it's a dependency from the container object change

                                    // So in this case the children created in the container gets copied from the cache
                                    cachedEntity = cached;
                                }
                                else if (!cached.Equals(cachedEntity))
                                {
                                    // A differing instance for the same id is swapped in place,
                                    // keeping its list position.
                                    int index = childList.IndexOf(cached);
                                    childList[index] = cachedEntity;
                                }

                            }
                        }
                    }

                    if (ManagerBCHelper.IsRootEntity(cachedEntity))
                    {
                        AddCreatedEntityToMap(cachedEntity, EntityCacheFactory.Instance.GetCache(cachedEntity.GetType()));
                    }
                }

                // Shared-entity fields are pointed at their cached instances, so every parent
                // refers to one shared object.
                UpdateSharedEntity(cachedEntity);

                RefreshSystemLastUpdated();
            }

            private void RefreshSystemLastUpdated()
            {
                if (_refreshSystemLastUpdated)
                {
                    _refreshSystemLastUpdated = false;
                    if (SyncMethod.RefreshSystemLastUpdated != null)
                    {
                        SyncMethod.RefreshSystemLastUpdated();
                    }
                }
            }

            private void UpdateSharedEntity(BaseEntity entity)
            {
                FieldInfo[] fields = ReflectionHelper.GetFields(entity);

                foreach (FieldInfo fieldInfo in fields)
                {
                    if (ReflectionHelper.HasCustomAttribute<SharedEntityAttribute>(fieldInfo))
                    {
                        BaseEntity sharedEntity = fieldInfo.GetValue(entity) as BaseEntity;
                        if (sharedEntity != null)
                        {
                            BaseEntity cachedEntity = _cache.GetEntity(sharedEntity.GetType(), sharedEntity.Id);
                            if (cachedEntity != null)
                            {
                                ReflectionHelper.SetFieldValue(entity, fieldInfo.Name, cachedEntity);
                            }
                        }
                    }
                }
            }

            protected override void Remove()
            {
                if (_change.Entity != null)
                {
                    // Root descendants are flushed from the cache for the entity's own type before
                    // the entity is detached from its parent's list.
                    FlushObjectFromCache(_change.Entity, EntityCacheFactory.Instance.GetCache(_change.Entity.GetType()));
                }

                if (_change.HasParent)
                {
                    BaseEntity parent = GetCachedParent(_change, _cache);
                    if (parent != null)
                    {
                        IList childList = ReflectionHelper.GetFieldValue(parent, _change.Field) as IList;

                        if (childList != null)
                        {
                            int index = FindIndexOfEntityInCollection(childList, _change.Entity);
                            if (index >= 0)
                            {
                                childList.RemoveAt(index);
                            }
                        }
                    }
                }
            }

            protected override void Modify()
            {
                if (_change.IsSharedEntity)
                {
                    BaseEntity cached = GetCachedEntity(_change);

                    CacheUpdatingShallowCopy(_change.Entity, cached, _cache);

                    if (_change.HasParent)
                    {
                        BaseEntity parent = GetCachedParent(_change, _cache);
                        if (parent != null)
                        {
                            ReflectionHelper.SetFieldValue(parent, _change.Field, cached);
                        }
                    }
                }
                else if (ManagerBCHelper.IsRootEntity(_change.Entity))
                {
                    BaseEntity cached = GetCachedEntity(_change);

                    CacheUpdatingShallowCopy(_change.Entity, cached, _cache);

                    UpdateSharedEntity(cached);
                }
                else if (_change.CachedEntity != null)
                {
                    CacheUpdatingShallowCopy(_change.Entity, _change.CachedEntity, _cache);
                }
                RefreshSystemLastUpdated();
            }

            private BaseEntity GetCachedEntity(ChangedEntity change)
            {
                BaseEntity cachedEntityFromServer = null;

                if (ManagerBCHelper.IsRootEntity(change.Entity))
                {
                    cachedEntityFromServer = _cache.GetEntity(change.Entity.GetType(), change.Entity.Id);
                }

                // A cached entity carried by the change takes precedence over a lookup. The lookup
                // is done only for root entities.
                return change.CachedEntity ?? cachedEntityFromServer;
            }
        }

        public static DateTime CurrentUtcDateTime
        {
            get { return TransactionManager.DefaultInstance.GetDateTimeInServer(); }
        }

        public static string GetStringIdFromBaseEntity(this BaseEntity baseEntity)
        {
            return baseEntity.Id.ToString();
        }

        #region Manager BC Helper Methods

        /// <summary>
        /// If the managerBC for the object's type is a BaseEntityManagerBC (derived from) it will call the overridden method of the same  
        /// name GetEntityCollectionFillInformation, returns only the root entity/child entity collections to be checked.
        /// If the managerBC is not it will return lists with entity collections for all collections on the passed entity.
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="rootEntityLists"></param>
        /// <param name="childEntityLists"></param>
        public static void GetEntityCollectionFillInformation(BaseEntity entity, out IList<IEntityFieldInfo> rootEntityLists,
            out IList<IEntityFieldInfo> childEntityLists)
        {
            if (entity == null)
            {
                throw new ArgumentNullException("entity");
            }

            if (GetEntityCollectionFillInformationFromManagerBC(entity, out rootEntityLists, out childEntityLists))
            {
                return;
            }

            GetEntityCollectionFillInformation(entity, rootEntityLists, childEntityLists);
        }

        /// <summary>
        /// If the managerBC for the object's type is a BaseEntityManagerBC (derived from) it will call the overridden method of the same  
        /// name GetEntityCollectionFillInformation, returns only the root entity/child entity/shared or associated entity collections to be checked.
        /// If the managerBC is not it will return lists with entity collections for all collections on the passed entity.
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="rootEntityLists"></param>
        /// <param name="childEntityLists"></param>
        /// <param name="sharedOrAssoiatedEntityLists"></param>
        public static void GetEntityCollectionFillInformation(BaseEntity entity, out IList<IEntityFieldInfo> rootEntityLists,
            out IList<IEntityFieldInfo> childEntityLists, out IList<IEntityFieldInfo> sharedOrAssoiatedEntityLists)
        {
            if (entity == null)
            {
                throw new ArgumentNullException("entity");
            }

            if (GetEntityCollectionFillInformationFromManagerBC(entity, out rootEntityLists, out childEntityLists, out sharedOrAssoiatedEntityLists))
            {
                return;
            }

            GetEntityCollectionFillInformation(entity, rootEntityLists, childEntityLists);
        }

        private static void GetEntityCollectionFillInformation(BaseEntity entity, IList<IEntityFieldInfo> rootEntityLists,
            IList<IEntityFieldInfo> childEntityLists)
        {
            //Handle fields on entity
            IEnumerable<FieldInfo> entityFields = ReflectionHelper.GetFields(entity);
            foreach (FieldInfo info in entityFields.Where(fi => !fi.IsNotSerialized))
            {
                EntityFieldInfoBase fillInfo = null;
                if (typeof(BaseEntity).IsAssignableFrom(info.FieldType))
                {
                    EntityFieldInfo efInfo = new EntityFieldInfo(entity, info);
                    fillInfo = efInfo;
                }
                else
                {
                    //Handle collection fields on entity
                    object fieldValue = info.GetValue(entity);
                    if (fieldValue is IList && IsEntityCollection(fieldValue))
                    {
                        Type[] genericTypes = fieldValue.GetType().GetGenericArguments();
                        if (genericTypes.Length == 0)
                        {
                            genericTypes = fieldValue.GetType().BaseType.GetGenericArguments();
                        }
                        Type childType = genericTypes[0];

                        // If this is an interface, we need to get the type of the first object 
                        // in the collection, otherwise the cast will fail
                        IList fieldTypeList = fieldValue as IList;
                        // An interface element type cannot be used for the fill, so the first
                        // element's concrete type is used instead. An empty list keeps the
                        // interface.
                        if (childType.IsInterface && fieldTypeList.Count > 0)
                        {
                            childType = fieldTypeList[0].GetType();
                        }

                        EntityCollectionFieldInfo coInfo = new EntityCollectionFieldInfo(entity.GetType(), entity.Id, entity.DatabaseId, childType, (IList)fieldValue, ReflectionHelper.GetCustomAttribute<AssociateChildrenAttribute>(info));
                        fillInfo = coInfo;
                    }
                }
                if (fillInfo != null)
                {
                    // Each field is routed by whether its child type is a root entity.
                    // Non-serialized fields were skipped earlier.
                    if (fillInfo.ChildIsRootEntity)
                    {
                        rootEntityLists.Add(fillInfo);
                    }
                    else
                    {
                        childEntityLists.Add(fillInfo);
                    }
                }
            }
        }

        private static bool GetEntityCollectionFillInformationFromManagerBC(BaseEntity entity, out IList<IEntityFieldInfo> rootEntityLists,
            out IList<IEntityFieldInfo> childEntityLists)
        {
            // The manager is found by simple type name. One that does not implement
            // IEntityChildrenInfo is treated as missing, and the caller falls back to reflection
            // with empty lists.
            IEntityChildrenInfo managerBC = ManagerBCMapper.Instance.GetManagerBC(entity.GetType().Name) as IEntityChildrenInfo;
            if (managerBC == null)
            {
                rootEntityLists = new List<IEntityFieldInfo>();
                childEntityLists = new List<IEntityFieldInfo>();
                return false;
            }

            rootEntityLists = managerBC.GetRootEntityChildrenInfo(entity);
            childEntityLists = managerBC.GetChildEntityChildrenInfo(entity);
            return true;
        }

        private static bool GetEntityCollectionFillInformationFromManagerBC(BaseEntity entity, out IList<IEntityFieldInfo> rootEntityLists,
            out IList<IEntityFieldInfo> childEntityLists, out IList<IEntityFieldInfo> sharedEntityLists)
        {
            if (!GetEntityCollectionFillInformationFromManagerBC(entity, out rootEntityLists, out childEntityLists))
            {
                // In the fallback case the shared-or-associated list is always left empty, because
                // the reflection fill only splits collections into root and child lists.
                sharedEntityLists = new List<IEntityFieldInfo>();
                return false;
            }

            IEntityChildrenInfo managerBC = ManagerBCMapper.Instance.GetManagerBC(entity.GetType().Name) as IEntityChildrenInfo;

            Debug.Assert(managerBC != null);

            sharedEntityLists = managerBC.GetSharedOrAssociatedEntitiesInfo(entity);

            return true;
        }

        #endregion

        #region Factory Methods

        public static EntityCollectionFieldInfo CreateEntityCollectionFillInfo<TParent, TChild>(TParent parent, EntityCollection<TChild> entityCollection,
            Func<BaseEntity, bool> filter)
            where TParent : BaseEntity
            where TChild : BaseEntity
        {
            return CreateEntityCollectionFillInfo<TParent, TChild>(parent, (IList)entityCollection, filter);
        }

        public static EntityCollectionFieldInfo CreateEntityCollectionFillInfo<TParent, TChild>(TParent parent,
            EntityCollection<TChild> entityCollection, Guid parentId)
            where TParent : BaseEntity, IParentId
            where TChild : BaseEntity
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            return new EntityCollectionFieldInfo(parent.GetType(), parentId, parent.DatabaseId, typeof(TChild), entityCollection);
        }

        public static EntityCollectionFieldInfo CreateEntityCollectionFillInfo<TParent, TChild>(TParent parent, EntityCollection<TChild> entityCollection)
            where TParent : BaseEntity
            where TChild : BaseEntity
        {
            return CreateEntityCollectionFillInfo<TParent, TChild>(parent, (IList)entityCollection, null);
        }

        public static EntityCollectionFieldInfo CreateEntityCollectionFillInfo<TParent, TChild>(TParent parent, IList entityCollection)
            where TParent : BaseEntity
            where TChild : BaseEntity
        {
            return CreateEntityCollectionFillInfo<TParent, TChild>(parent, entityCollection, null);
        }

        public static EntityCollectionFieldInfo CreateEntityCollectionFillInfo<TParent, TChild>(TParent parent, 
            IList entityCollection, Func<BaseEntity, bool> filter)
            where TParent : BaseEntity
            where TChild : BaseEntity
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            return new EntityCollectionFieldInfo(parent.GetType(), parent.Id, parent.DatabaseId, typeof(TChild), entityCollection, filter);
        }

        public static EntityCollectionFieldInfo CreateEntityCollectionFillInfo<TParent, TChild>(TParent parent, 
            IList entityCollection, Func<BaseEntity, bool> filter, string fieldName)
            where TParent : BaseEntity
            where TChild : BaseEntity
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            return new EntityCollectionFieldInfo(parent.GetType(), parent.Id, parent.DatabaseId, typeof(TChild), entityCollection,
                ReflectionHelper.GetCustomAttribute<AssociateChildrenAttribute>(parent.GetType(), fieldName), filter);
        }

        /// <summary>
        /// The fill info of a list of children whose parent the caller holds by an interface (a
        /// configuration block as IConfigurationBlock); the parent must be an entity.
        /// </summary>
        public static EntityCollectionFieldInfo CreateEntityCollectionFillInfo<TChild>(object parent, IList<TChild> entityCollection)
            where TChild : BaseEntity
        {
            return CreateEntityCollectionFillInfo<BaseEntity, TChild>((BaseEntity)parent, (IList)entityCollection, null);
        }

        public static EntityCollectionFieldInfo CreateEntityCollectionFillInfo<TEntity>(EntityCollection<TEntity> entityCollection, Func<BaseEntity, bool> filter = null)
            where TEntity : BaseEntity
        {
            return new EntityCollectionFieldInfo(null, Guid.Empty, null, typeof(TEntity), entityCollection, filter);
        }

        public static EntityCollectionFieldInfo CreateEntityCollectionFillInfo<TChild>(EntityCollection<TChild> entityCollection,
            Type parentType, Guid parentId, long? parentDatabaseId) where TChild : BaseEntity
        {
            return new EntityCollectionFieldInfo(parentType, parentId, parentDatabaseId, typeof(TChild), entityCollection);
        }

        public static EntityFieldInfo CreateEntityPropertyInfo(BaseEntity parent, string fieldName, Guid? sharedOrAssociatedEntityId, Func<BaseEntity, bool> filter)
        {
            return new EntityFieldInfo(parent, fieldName, sharedOrAssociatedEntityId, filter);
        }

        public static EntityFieldInfo CreateEntityPropertyInfo(BaseEntity parent, string fieldName, Guid? sharedOrAssociatedEntityId)
        {
            return new EntityFieldInfo(parent, fieldName, sharedOrAssociatedEntityId);
        }

        public static EntityFieldInfo CreateEntityPropertyInfo(BaseEntity parent, string fieldName)
        {
            return new EntityFieldInfo(parent, fieldName);
        }

        #endregion

        #region Sorting for Dependencies

        /// <summary>
        /// Sorts the change list so that shared entity references are ordered to clobber older entities and work properly
        /// </summary>
        /// <param name="changes"></param>
        /// <returns></returns>
        public static ChangedEntity[] SortChangesForSave(ChangedEntity[] changes)
        {
            // what is this you say? you wanted a 2D collection? well here is a nice way to do that
            List<HashSet<int>> dependancies = new List<HashSet<int>>();

            // create cache
            var typeToChangeIndices = new Dictionary<string, Tuple<ChangedStatus, int[]>[]>();

            // note the elements in index map are in reverse, aka the last thing at an id is the last thing in the file
            var indexMap = new MultiMap<Guid, int>();

            // Counts distinct statuses. With only one status there is nothing to order between
            // types, so the type-based dependency pass is skipped entirely.
            int numStatuses = changes.Select(ch => ch.Status).Distinct().Count();

            HashSet<int> indicesOfRemovals = new HashSet<int>();
            for (int i = 0; i < changes.Length; i++)
            {
                var change = changes[i];
                if (change.Entity != null)
                {
                    indexMap.Add(change.Entity.Id, i);
                }

                // create the next dependency table
                dependancies.Add(new HashSet<int>());

                // Removal indices are collected up front because the dependency direction for a
                // shared entity depends on whether the change itself is a removal.
                if (IsRemovedChange(change))
                {
                    indicesOfRemovals.Add(i);
                }
            }

            bool hasOrdering = false;
            for (int currentChangeIndex = 0; currentChangeIndex < changes.Length; currentChangeIndex++)
            {
                var currentChange = changes[currentChangeIndex];

                if (currentChange.IsSharedEntity)
                {
                    // A shared-entity change is linked to every change whose entity id equals its
                    // parent id, so the parent and the shared value are written in a fixed
                    // relative order.
                    IList<int> changeIndices = GetIndicesOf(indexMap, currentChange.ParentId);

                    if (changeIndices.Count > 0)
                    {
                        hasOrdering = true;
                        foreach (var changeIndex in changeIndices)
                        {
                            // A removed shared entity must come after its parent's changes.
                            // Otherwise the parent's changes must come after the shared entity, so
                            // the value exists first.
                            if (indicesOfRemovals.Contains(currentChangeIndex))
                            {
                                dependancies[currentChangeIndex].Add(changeIndex);
                            }
                            else
                            {
                                dependancies[changeIndex].Add(currentChangeIndex);
                            }
                        }

                        // When the parent id occurs in more than one change, the first two indices
                        // returned are also ordered so that a removal among them follows the other
                        // one.
                        if (changeIndices.Count > 1)
                        {
                            // also make dependent the last two seen
                            if (indicesOfRemovals.Contains(changeIndices[0]))
                            {
                                dependancies[changeIndices[0]].Add(changeIndices[1]);
                            }
                            else if (indicesOfRemovals.Contains(changeIndices[1]))
                            {
                                dependancies[changeIndices[1]].Add(changeIndices[0]);
                            }
                        }
                    }
                }
                else if (currentChange.Entity != null && numStatuses > 1)
                {
                    // create by type index
                    if (currentChange.Status == ChangedStatus.Modified || IsAddedChange(currentChange))
                    {
                        bool currentChangeIsAdded = IsAddedChange(currentChange);
                        string currentType = currentChange.ChildTypeName;
                        Tuple<ChangedStatus, int[]>[] relevantChanges;

                        // Indices grouped by status are computed once per child type name and
                        // memoized. Only updates and removals are kept in each group, so created
                        // entries in a group are always empty.
                        if (!typeToChangeIndices.TryGetValue(currentType, out relevantChanges))
                        {
                            // combine by type by status
                            relevantChanges = changes
                                .Where(ce => ce.Entity != null && ce.ChildTypeName == currentType)
                                .SelectMany(c => GetIndicesOf(indexMap, c.Entity.Id))
                                .GroupBy(c => changes[c].Status)
                                .Select(c => Tuple.Create(c.Key, c.Where(x => c.Key == ChangedStatus.Modified || indicesOfRemovals.Contains(x)).ToArray())).ToArray()
                                ;

                            typeToChangeIndices.Add(currentType, relevantChanges);
                        }

                        // for each type+status combined list
                        foreach (Tuple<ChangedStatus, int[]> indexList in relevantChanges)
                        {
                            bool statusIsUpdateAndCurrentIsAdd = (indexList.Item1 == ChangedStatus.Modified) && currentChangeIsAdded;

                            // if there is a deletion or a status isn't going to be able to create many to many relations later
                            if (indicesOfRemovals.Any() || statusIsUpdateAndCurrentIsAdd)
                            {
                                // for each index of the list
                                foreach (int testIndex in indexList.Item2)
                                {
                                    // if they are not equal ( avoid creating cycle to self )
                                    if (testIndex != currentChangeIndex)
                                    {
                                        // if there is an update and there is at least one item we are adding (creating relations after the change) or the index is a removal
                                        if (statusIsUpdateAndCurrentIsAdd || indicesOfRemovals.Contains(testIndex))
                                        {
                                            // then the index is to come after the removed index.  same for the new entities
                                            dependancies[currentChangeIndex].Add(testIndex);
                                            hasOrdering = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (hasOrdering)
            {
                List<ChangedEntity> finalList = new List<ChangedEntity>();
                HashSet<int> processedNodes = new HashSet<int>();

                // Every index is visited in input order. A change with no dependencies keeps its
                // relative position, while one with dependencies is emitted after them.
                for (int i = 0; i < changes.Length; i++)
                {
                    ExtractDependencyList(i, dependancies, changes, finalList, processedNodes);
                }

                return finalList.ToArray();
            }

            return (ChangedEntity[])changes.Clone();
        }

        private static bool IsRemovedChange(ChangedEntity entity)
        {
            return entity.Status == ChangedStatus.Removed;
        }

        private static bool IsAddedChange(ChangedEntity entity)
        {
            return entity.Status == ChangedStatus.Added || entity.Status == ChangedStatus.RelationAdded;
        }

        private static IList<int> GetIndicesOf(MultiMap<Guid, int> changes, Guid id)
        {
            // The multimap returns ids' indices in stored order. An unknown id gives an empty
            // list, which callers treat as "no ordering".
            return changes.GetValues(id).ToList();
        }

        private static void ExtractDependencyList(int index, 
            List<HashSet<int>> dependencies, 
            ChangedEntity[] changes, 
            List<ChangedEntity> result, 
            HashSet<int> processedNodes)
        {
            // The processed set is marked before recursing. This makes cycles in the dependency
            // graph terminate: the node that closes the cycle is simply not re-emitted early.
            if (!processedNodes.Contains(index))
            {
                processedNodes.Add(index);

                foreach (int dependant in dependencies[index])
                {
                    ExtractDependencyList(dependant, dependencies, changes, result, processedNodes);
                }

                // Post-order: a change is appended only after all its dependencies. Each index is
                // appended exactly once.
                result.Add(changes[index]);
            }
        }

        #endregion
        private static BaseEntity GetCachedParent(ChangedEntity change, EntityCache cache)
        {
            BaseEntity parentCached = cache.GetEntity(change.ParentType, change.ParentId);

            if (change.CachedParent != null)
            {
                // This should not happen since the parent entities (from client) should be deserialized using FixNonCachedParents setting to false...
                // But in case that happen for some root cacheable entities we can externalize this situation here to can find the issues.
            }
            // The parent carried by the change is preferred over the one found in the cache.
            return change.CachedParent ?? parentCached;
        }
    }
}
