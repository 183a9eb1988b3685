/*
 * Keeps one process-wide map from entity Id to entity instance, plus a set of hidden ids that
 * blocks both lookups and new adds for those ids. The static constructor creates the single
 * instance and registers it with EntityCache. Every public add funnels into the private
 * Add(entity, status). That method rejects null entities and empty ids, skips hidden ids and
 * identical instances, and raises IdMapperChanged: first Replaced for a displaced old instance,
 * then the given status for the new one. The map is also exposed through IIdMapper and ICache,
 * whose Add and SetValue check that the key matches the entity Id before delegating.
 */
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Utilities.Collections;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace LormeNix.Infrastructure.ManagerBC
{
    public class IdMapper : IIdMapper, ICache<Guid, BaseEntity>
    {
        private static readonly IdMapper _instance;

        private readonly Dictionary<Guid, BaseEntity> _mapper = new Dictionary<Guid, BaseEntity>();
        /// <summary>
        /// Ids in this set are invisible to Lookup and GetValue and are refused by Add. Their
        /// existing map entries stay, and still count in ContainsKey, Count, Entities and
        /// enumeration.
        /// </summary>
        private readonly HashSet<Guid> _hiddenIds = new HashSet<Guid>();

        #region Constructors / Destructors

        /// <summary>
        /// Runs before the class is first used, so EntityCache receives the instance as soon as
        /// anything touches IdMapper.
        /// </summary>
        static IdMapper()
        {
            _instance = new IdMapper();

            EntityCache.IdMapperInstance = _instance;
        }

        private IdMapper()
        {
        }
        #endregion

        #region Public Properties

        public static IdMapper Instance
        {
            get
            {
                return _instance;
            }
        }

        public event EventHandler<IdMapperChangedEventArgs>? IdMapperChanged;

        /// <summary>
        /// Handlers run synchronously inside the method that made the change.
        /// </summary>
        private void OnIdMapperChanged([NotNull] BaseEntity entity, ChangedStatus changedStatus)
        {
            IdMapperChanged?.Invoke(this, (new IdMapperChangedEventArgs(entity, changedStatus)));
        }

        public IEnumerable<BaseEntity> Entities
        {
            get
            {
                // A live view of the map's values, not a snapshot.
                return _mapper.Values;
            }
        }

        /// <summary>
        /// Gives direct access to the dictionary; writes through it bypass the hidden-id check and
        /// the change events.
        /// </summary>
        internal IDictionary<Guid, BaseEntity> Mapper
        {
            get
            {
                return _mapper;
            }
        }
        #endregion

        /// <summary>
        /// Retrieves the object that is currently assigned the submitted id. If there is no value associated with the id, or the id
        /// is hidden, the method will return null.
        /// </summary>
        public object Lookup(Guid id)
        {
            BaseEntity? entity;
            
            // The hidden check comes first, so a hidden id returns null even though its entry
            // stays in the map.
            if (!_hiddenIds.Contains(id) && _mapper.TryGetValue(id, out entity))
            {
                return entity;
            }

            return null;
        }

        public object Lookup(BaseEntity entity)
        {
            // A null entity fails when its Id is read.
            return Lookup(entity.Id);
        }

        /// <summary>
        /// Determines whether the id mapper contains the specified id.
        /// </summary>
        public bool ContainsKey(Guid id)
        {
            // Unlike Lookup, this ignores the hidden set, so a hidden entry still reports true.
            return _mapper.ContainsKey(id);
        }

        /// <summary>
        /// Temporarily 'hides' the entity with the submitted id from the id mapper.
        /// After this method is called, the entity will not be accessible via 'lookup' and will not be added to the mapper until it 
        /// is unhidden (see UnhideEntity()).
        /// </summary>
        public void HideEntity(Guid id)
        {
            // Hiding does not remove the entry, so a later Remove or Clear still drops it.
            _hiddenIds.Add(id);
        }

        /// <summary>
        /// Removes the entity with the submitted id from the list of hidden entities rendering it to be visible again in the id mapper. Note that
        /// if the id was not hidden, no exception will be thrown when this method is called.
        /// </summary>
        public void UnhideEntity(Guid id)
        {
            _hiddenIds.Remove(id);
        }

        #region IIdMapper Members

        /// <summary>
        /// Checks run in order: null value, a value that is not a BaseEntity, then a key that
        /// differs from entity.Id. Only after all three does the entity go to the public Add.
        /// </summary>
        void IIdMapper.Add(Guid id, object value)
        {
            if (value is null)
            {
                throw new ArgumentNullException("value");
            }

            BaseEntity? entity = value as BaseEntity;
            if (entity is null)
            {
                throw new ArgumentException(string.Format("Only objects that derive from {0} are supported.", typeof(BaseEntity).Name));
            }

            if (id != entity.Id)
            {
                throw new ArgumentException(string.Format("The submitted id [{0}] does not match the id on the submitted entity [{1}].", id, entity.Id));
            }

            Add(entity);
        }

        /// <summary>
        /// Removes the entry even when the id is hidden. Removed is raised only when an entry
        /// existed; a missing id returns false and raises no event.
        /// </summary>
        public bool Remove(Guid id)
        {
            bool removed = false;
            BaseEntity? entity;

            if (_mapper.TryGetValue(id, out entity))
            {
                removed = _mapper.Remove(id);

                OnIdMapperChanged(entity, ChangedStatus.Removed);
            }

            return removed;
        }

        public void Add(BaseEntity entity)
        {
            // Passes Ignore as the status of the new entity's event, whereas AddCreateEntity
            // passes Added.
            Add(entity, ChangedStatus.Ignore);
        }

        public void AddCreateEntity(BaseEntity entity)
        {
            Add(entity, ChangedStatus.Added);
        }
        #endregion

        private void Add(BaseEntity entity, ChangedStatus status)
        {
            if (entity is null)
            {
                throw new ArgumentNullException("entity");
            }

            if (entity.Id == Guid.Empty)
            {
                throw new ArgumentException("Cannot add an empty id to the cache.", "entity");
            }

            // For a hidden id the call does nothing: no error, no event and no change to the map.
            if (!_hiddenIds.Contains(entity.Id))
            {
                BaseEntity? oldValue;
                if (_mapper.TryGetValue(entity.Id, out oldValue))
                {
                    // Re-adding the same instance does nothing and raises no event. A different
                    // instance with the same Id first raises Replaced for the old one; for
                    // example, adding B over A raises Replaced(A), then the given status for B.
                    if (ReferenceEquals(entity, oldValue))
                    {
                        return;
                    }

                    OnIdMapperChanged(oldValue, ChangedStatus.Replaced);
                }

                _mapper[entity.Id] = entity;

                OnIdMapperChanged(entity, status);
            }
        }
        #region ICollection Members

        int IReadOnlyCollection<BaseEntity>.Count
        {
            get
            {
                return _mapper.Count;
            }
        }

        #endregion

        #region ICache<Guid,BaseEntity> Members

        void ICache<Guid, BaseEntity>.Clear()
        {
            // The values are copied first, so the map is already empty when each Removed handler
            // runs, with one event per former entry; the hidden set is left as it is.
            var values = _mapper.Values.ToArray();
            _mapper.Clear();
            foreach (var value in values)
            {
                OnIdMapperChanged(value, ChangedStatus.Removed);
            }
        }

        bool IReadOnlyCache<Guid, BaseEntity>.Contains(Guid key)
        {
            return ContainsKey(key);
        }

        System.Collections.Generic.IEnumerator<LormeNix.Infrastructure.Entity.BaseEntity> System.Collections.Generic.IEnumerable<LormeNix.Infrastructure.Entity.BaseEntity>.GetEnumerator()
        {
            return _mapper.Values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((System.Collections.Generic.IEnumerable<LormeNix.Infrastructure.Entity.BaseEntity>)this).GetEnumerator();
        }

        bool IReadOnlyCache<Guid, BaseEntity>.GetValue(Guid key, out BaseEntity? value)
        {
            // A hidden id reports false with a null value, matching Lookup.
            if (_hiddenIds.Contains(key))
            {
                value = null;
                return false;
            }

            return _mapper.TryGetValue(key, out value);
        }

        /// <summary>
        /// The success flag is dropped, so a missing or hidden key gives null.
        /// </summary>
        BaseEntity? IReadOnlyCache<Guid, BaseEntity>.GetValue(Guid key)
        {
            ((IReadOnlyCache<Guid, BaseEntity>)this).GetValue(key, out BaseEntity? value);

            return value;
        }

        bool ICache<Guid, BaseEntity>.Remove(Guid key)
        {
            return Remove(key);
        }

        bool ICache<Guid, BaseEntity>.SetValue(Guid key, BaseEntity value)
        {
            if (value is null)
            {
                throw new ArgumentNullException("value");
            }

            if (key != value.Id)
            {
                throw new ArgumentException(string.Format("The submitted key [{0}] does not match the id on the submitted entity [{1}].", key, value.Id));
            }

            // Always goes through the Ignore path, so SetValue never raises Added.
            Add(value);

            // Returns true even when a hidden id made the add do nothing.
            return true;
        }

        bool IReadOnlyCache<Guid, BaseEntity>.Supports(Type type)
        {
            // Accepts any type assignable to BaseEntity.
            return typeof(BaseEntity).IsAssignableFrom(type);
        }

        #endregion
    }

    /// <summary>
    /// Carries the entity and status of one change. Both properties can be set, and every handler
    /// of one raise gets the same instance, so a change made by one handler is seen by the handlers
    /// after it.
    /// </summary>
    [Serializable]
    public class IdMapperChangedEventArgs : EventArgs
    {
        private BaseEntity _entity;
        private ChangedStatus _changedStatus;

        public IdMapperChangedEventArgs(BaseEntity entity, ChangedStatus changedStatus)
        {
            _entity = entity;
            _changedStatus = changedStatus;
        }

        public BaseEntity Entity
        {
            get { return _entity; }
            set { _entity = value; }
        }

        public ChangedStatus ChangedStatus
        {
            get { return _changedStatus; }
            set { _changedStatus = value; }
        }
    }
}
