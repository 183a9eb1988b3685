/*
 * Holds in-memory lookups of transfer entities, grouped by a Type that the caller supplies, plus
 * optional caches from a parent id to its children. Each Type maps to an EntityIndex that is
 * created on the first add. That index files an entity by EntityId, or by display name without
 * regard to case when the id is Guid.Empty. The find methods pick the index by Type, then look up
 * by id or by name; the generic overloads use typeof(TEntity) as the key and cast the hit. Child
 * caches are checked by IsCacheTypeValid when added and are read back by TryGetChildren.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;

using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.EnterpriseNodes;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessEntities.Targets;
using LormeNix.Reporting.BusinessManagers.DataModels;
using LormeNix.Reporting.BusinessManagers.EnterpriseDataSources;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.ReportDesigns;
using LormeNix.Reporting.BusinessManagers.Settings;
using LormeNix.Reporting.BusinessManagers.Targets;
using LormeNix.Reporting.BusinessManagers.Utilities;
using LormeNix.Reporting.RawDataAccess.FrameImage;
using LormeNix.Reporting.RawDataAccess.MemberImage;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Foundation.Utilities.Collections;

namespace LormeNix.Reporting.BusinessManagers.Helpers
{
    /// <summary>
    /// Dedicated cache of entities pertaining to a ds target or report.
    /// Built for performance in association with EntityDataTransferWizard.
    /// </summary>
    /// <remarks>
    /// For a particular system, 4.8.0/9.7.0 have approx. 25,500 decompositions and
    /// 250 binding setup instances.
    /// Looking through these twice could easily proove to be a bottle neck so we
    /// use a semi in-memory copy indexed on the type(s).
    /// </remarks>
    public class DataTransferEntities
    {
        #region Overrides and private classes

        /// <summary>
        /// Each entity sits in just one of the two maps, by id when that is not empty and otherwise
        /// by display name; adding another entity with the same key replaces the earlier one.
        /// </summary>
        internal class EntityIndex
        {
            private Dictionary<Guid, IDataMoverIntegration> _indexById;
            private Dictionary<string, IDataMoverIntegration> _indexByName;

            public List<IDataMoverIntegration> Entities
            {
                get
                {
                    // Builds a new list on every call, with id-keyed entities first and then
                    // name-keyed ones, so changes to the returned list do not affect the index.
                    List<IDataMoverIntegration> entities = new List<IDataMoverIntegration>(_indexById.Count + _indexByName.Count);
                    entities.AddRange(_indexById.Values);
                    entities.AddRange(_indexByName.Values);

                    return entities;
                }
            }

            /// <summary>
            /// Ctor.
            /// </summary>
            public EntityIndex()
            {
                _indexById = new Dictionary<Guid, IDataMoverIntegration>();
                // Ordinal, case-insensitive comparison, so "Sales" and "SALES" share one slot.
                _indexByName = new Dictionary<string, IDataMoverIntegration>(StringComparer.OrdinalIgnoreCase);
            }

            public void AddEntity(IDataMoverIntegration entity)
            {
                if (entity != null)
                {
                    Guid id = entity.EntityId;
                    if (id == Guid.Empty)
                    {
                        // A null display name on an entity with an empty id throws
                        // ArgumentNullException from the dictionary indexer.
                        _indexByName[entity.EntityDisplayName] = entity;
                    }
                    else
                    {
                        _indexById[id] = entity;
                    }
                }
            }

            public void AddEntities(IEnumerable<IDataMoverIntegration> entities)
            {
                if (entities != null)
                {
                    foreach (IDataMoverIntegration entity in entities)
                    {
                        AddEntity(entity);
                    }
                }
            }

            /// <summary>
            /// Find the most likely main match, there could be such as event delegate (child)
            /// with the same id as an object association (main).
            /// </summary>
            public bool TryFindEntity(Guid id, out IDataMoverIntegration entity)
            {
                // An empty id returns false without a lookup, because entities without an id are
                // only in the name map.
                if (id != Guid.Empty)
                {
                    return _indexById.TryGetValue(id, out entity);
                }

                entity = null;
                return false;
            }

            public bool TryFindEntity(string name, out IDataMoverIntegration entity)
            {
                // Null or whitespace names return false without a lookup.
                if (!string.IsNullOrWhiteSpace(name))
                {
                    return _indexByName.TryGetValue(name, out entity);
                }

                entity = null;
                return false;
            }
        }

        #endregion

        #region Fields

        private DataTransferEntitySource _entitySource;
        /// <summary>
        /// Keyed by the Type passed to AddEntity or AddEntities, not by each entity's runtime type,
        /// so lookups must pass that same Type.
        /// </summary>
        private Dictionary<Type, EntityIndex> _entities;
        /// <summary>
        /// Each value is a Dictionary&lt;Guid, T&gt; or MultiMap&lt;Guid, T&gt;, stored under its
        /// element type T.
        /// </summary>
        private Dictionary<Type, object> _childCaches;
        private FrameImageSettingsContext _frameImageSettings;
        private MemberImageSettingsContext _memberImageSettings;

        #endregion
        
        #region Constructors

        /// <summary>
        /// Ctor.
        /// </summary>
        public DataTransferEntities(DataTransferEntitySource entitySource)
        {
            _entitySource = entitySource;
            _entities = new Dictionary<Type, EntityIndex>();
            _childCaches = new Dictionary<Type, object>();
        }
        #endregion

        #region Public Properties

        public FrameImageSettingsContext FrameImageSettings
        {
            get { return _frameImageSettings; }
            set { _frameImageSettings = value; }
        }

        public MemberImageSettingsContext MemberImageSettings
        {
            get { return _memberImageSettings; }
            set { _memberImageSettings = value; }
        }


        #endregion

        #region Public Properties

        public DataTransferEntitySource EntitySource { get { return _entitySource; } }

        #endregion

        #region Public Methods

        public bool HasEntitiesOfType(Type type)
        {
            // True as soon as an index exists for the type; AddEntities with an empty but non-null
            // sequence creates one, so this can be true with no entities.
            return type != null && _entities.ContainsKey(type);
        }

        public bool ContainsEntity(IDataMoverIntegration entity, Type type)
        {
            EntityIndex index;
            if (type != null && entity != null && _entities.TryGetValue(type, out index))
            {
                IDataMoverIntegration targetEntity;
                // Picks the id map or the name map by the same test that EntityIndex.AddEntity
                // uses when filing.
                if (entity.EntityId != Guid.Empty)
                {
                    return index.TryFindEntity(entity.EntityId, out targetEntity);
                }
                else
                {
                    return index.TryFindEntity(entity.EntityDisplayName, out targetEntity);
                }
            }

            return false;
        }

        public void AddEntity(IDataMoverIntegration entity, Type type)
        {
            if (type != null && entity != null)
            {
                // The index for the type is created on first use.
                EntityIndex index = GetIndexForType(type);
                index.AddEntity(entity);
            }
        }

        public void AddEntities(IEnumerable<IDataMoverIntegration> entitiesToAdd, Type type)
        {
            if (type != null && entitiesToAdd != null)
            {
                EntityIndex index = GetIndexForType(type);
                index.AddEntities(entitiesToAdd);
            }
        }

        public bool TryFindTransferEntity(Guid entityId, Type entityType, out IDataMoverIntegration entity)
        {
            EntityIndex index;
            if (entityType != null && _entities.TryGetValue(entityType, out index))
            {
                // An entity filed only by display name, because its id was empty, is never found
                // here.
                return index.TryFindEntity(entityId, out entity);
            }

            entity = null;
            return false;
        }

        public bool TryFindTransferEntity<TEntity>(Guid entityId, out TEntity entity)
            where TEntity : class, IDataMoverIntegration
        {
            entity = null;
            EntityIndex index;
            IDataMoverIntegration candidate;
            // Only entities added under exactly typeof(TEntity) are searched; a hit that is not a
            // TEntity fails the as cast, and the method returns false.
            if (_entities.TryGetValue(typeof(TEntity), out index) && index.TryFindEntity(entityId, out candidate))
            {
                entity = candidate as TEntity;
            }
            return entity != null;
        }

        public bool TryFindTransferEntityByName(string entityName, Type entityType, out IDataMoverIntegration entity)
        {
            EntityIndex index;
            if (entityType != null && _entities.TryGetValue(entityType, out index))
            {
                return index.TryFindEntity(entityName, out entity);
            }

            entity = null;
            return false;
        }

        public bool TryFindTransferEntityByName<TEntity>(string entityName, out TEntity entity)
            where TEntity : class, IDataMoverIntegration
        {
            entity = null;
            EntityIndex index;
            IDataMoverIntegration candidate;
            if (_entities.TryGetValue(typeof(TEntity), out index) && index.TryFindEntity(entityName, out candidate))
            {
                entity = candidate as TEntity;
            }
            return entity != null;
        }

        public bool TryFindTransferEntities(Type entityType, out List<IDataMoverIntegration> transferEntities)
        {
            EntityIndex index;
            if (entityType != null && _entities.TryGetValue(entityType, out index))
            {
                // Returns true even when the index holds no entities; the list is a new copy built
                // by EntityIndex.Entities.
                transferEntities = index.Entities;
                return true;
            }
            transferEntities = null;
            return false;
        }

        public bool TryFindTransferEntities<TEntity>(out List<TEntity> transferEntities)
            where TEntity : class, IDataMoverIntegration
        {
            transferEntities = new List<TEntity>();
            EntityIndex index;
            if (_entities.TryGetValue(typeof(TEntity), out index))
            {
                // OfType drops entries that are not TEntity; when nothing matches, the result is
                // an empty list rather than null, and the method returns false.
                transferEntities.AddRange(index.Entities.OfType<TEntity>());
            }
            return transferEntities.Count > 0;
        }

        public bool TryFindSettingDefinitionEntities(out List<IDataMoverIntegration> settingDefinitionEntities)
        {
            // Scans every key and compares its full type name, so no reference to that type is
            // needed; the first match is used.
            foreach (Type type in _entities.Keys)
            {
                if (type.FullName == "LormeNix.Reporting.ReportEngine.Core.ReportSettingDefinition")
                {
                    return TryFindTransferEntities(type, out settingDefinitionEntities);
                }
            }

            settingDefinitionEntities = null;
            return false;
        }

        #endregion

        #region Child Caches

        public void AddChildCache(Type childType, object childCache)
        {
            // Caches that fail the check are silently ignored, a valid one replaces any earlier
            // cache for the same child type, and a null childCache throws when IsCacheTypeValid
            // calls GetType.
            if (IsCacheTypeValid(childType, childCache))
            {
                _childCaches[childType] = childCache;
            }
        }

        public bool TryGetChildren<TEntity>(Guid parentId, out List<TEntity> children)
            where TEntity : BaseEntity
        {
            children = null;
            object cacheAsObject;
            if (_childCaches.TryGetValue(typeof(TEntity), out cacheAsObject))
            {
                // The dictionary form holds at most one child per parent, so a hit becomes a
                // one-item list.
                Dictionary<Guid, TEntity> cacheAsDictionary = cacheAsObject as Dictionary<Guid, TEntity>;
                if (cacheAsDictionary != null)
                {
                    TEntity singleChild;
                    if (cacheAsDictionary.TryGetValue(parentId, out singleChild))
                    {
                        children = new List<TEntity>();
                        children.Add(singleChild);
                    }
                }
                else
                {
                    MultiMap<Guid, TEntity> cacheAsMultiMap = cacheAsObject as MultiMap<Guid, TEntity>;
                    if (cacheAsMultiMap != null)
                    {
                        IEnumerable<TEntity> matchingValues;
                        // The multimap form returns every child stored under the parent id.
                        if (cacheAsMultiMap.TryGetValues(parentId, out matchingValues))
                        {
                            children = new List<TEntity>(matchingValues);
                        }
                    }
                }
            }
            // False when there is no cache for the type, when the parent id is absent, or when the
            // cache has neither expected shape.
            return children != null;
        }

        #endregion

        #region Private Methods

        private EntityIndex GetIndexForType(Type type)
        {
            EntityIndex index;
            if (!_entities.TryGetValue(type, out index))
            {
                index = new EntityIndex();
                _entities.Add(type, index);
            }
            return index;
        }

        private static bool IsCacheTypeValid(Type childType, object childCache)
        {
            Type objectType = childCache.GetType();
            // Only a closed generic type passes this first test; a non-generic subclass of
            // Dictionary fails here.
            bool isValid = objectType.IsConstructedGenericType;
            if (isValid)
            {
                Type genericType = objectType.GetGenericTypeDefinition();
                isValid = genericType == typeof(Dictionary<,>) || genericType == typeof(MultiMap<,>);
            }
            if (isValid)
            {
                Type[] genericTypes = objectType.GetGenericArguments();
                // Example: Dictionary<Guid, Foo> with childType Foo passes, while Dictionary<int,
                // Foo> or a cache of a type derived from Foo fails; this exact match keeps the as
                // casts in TryGetChildren working.
                isValid = genericTypes.Length == 2 && genericTypes[0] == typeof(Guid)
                    && genericTypes[1] == childType;
            }

            return isValid;
        }

        #endregion
    }
}
