/*
 * Typed entity cache that routes each lookup, insert and removal for TEntity through an inner
 * store chosen by the kind of TEntity, and through child caches registered for related types.
 * Every recursive operation first adds this cache to the context's history set and returns a
 * neutral result (false, zero or empty) if it was already there, so a cache reached twice through
 * a cycle of registrations is visited only once. Public Count, Clear and enumeration work on the
 * shared EntityCache id mapper filtered to TEntity, while the ICache members go through the
 * history-guarded walk.
 */
#region Using Directives

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Foundation.Utilities.Collections;

#endregion Using Directives

namespace LormeNix.Infrastructure.Entity
{
    #region Public Classes

    public class EntityCache<TEntity> : EntityCacheBase<TEntity>, ICache<Guid, BaseEntity>
                                                                    where TEntity : BaseEntity
    {
        #region Private Fields

        /// <summary>
        /// Set once per closed generic type by the static constructor and called by each instance
        /// constructor to build _innerCache.
        /// </summary>
        private static readonly Func<EntityCacheBase> _factoryMethod;
        internal EntityCache(IEntityCacheFactory factory)
            : base(factory)
        {
            _innerCache = _factoryMethod();
        }
        /// <summary>
        /// Caches registered for types that the inner store does not take, keyed by Type.
        /// </summary>
        private readonly ConcurrentDictionary<Type, EntityCache> _childCaches = new ConcurrentDictionary<Type, EntityCache>();
        private readonly EntityCacheBase _innerCache;

        #endregion Private Fields

        #region Public Constructors

        static EntityCache()
        {
            Type type = typeof(TEntity);
            // An exception here fails type initialisation, so every later use of EntityCache for
            // an interface type throws a TypeInitializationException.
            if (type.IsInterface)
            {
                throw new NotImplementedException("Entity caches do not support interfaces.");
            }
            else if (type.IsAbstract)
            {
                // Abstract types have no instances of their own, so only a cache for derived types
                // is built; sealed types get a flat store, and other concrete types a store that
                // holds both exact instances and subtypes.
                _factoryMethod = () => new AbstractCache<TEntity>();
            }
            else if (type.IsSealed)
            {
                _factoryMethod = () => new SealedConcreteCache<TEntity>();
            }
            else
            {
                _factoryMethod = () => new InheritableConcreteCache<TEntity>();
            }
        }
        #endregion Public Constructors

        #region Public Properties

        public override int Count
        {
            get
            {
                // Counts TEntity instances, including subtypes, held by the id mapper, not entries
                // in _innerCache or the child caches.
                return EntityCache.IdMapperInstance.OfType<TEntity>().Count();
            }
        }

        #endregion Public Properties

        #region Int32 IReadOnlyCollection<BaseEntity>.Count

        int IReadOnlyCollection<BaseEntity>.Count
        {
            get
            {
                // The interface count comes from CompleteCount instead, so it can differ from the
                // public Count above.
                return CompleteCount;
            }
        }

        #endregion Int32 IReadOnlyCollection<BaseEntity>.Count

        #region Public Methods

        public override void Clear()
        {
            // Ids are copied to an array first so the id mapper is not changed while it is
            // enumerated; with no id mapper nothing happens. Only id mapper entries are removed
            // here; the explicit ICache.Clear below calls ClearAll instead.
            Guid[] temp = EntityCache.IdMapperInstance?.OfType<TEntity>().Select(i => i.Id).ToArray();
            if (temp != null)
            {
                foreach (Guid id in temp)
                {
                    EntityCache.IdMapperInstance.Remove(id);
                }
            }
        }

        public bool Update(TEntity value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }
            // Stores under the entity's own Id, so on this path the key and value.Id always agree.
            return SetValue(value.Id, value);
        }

        #endregion Public Methods

        #region Internal Methods

        internal override void RegisterChildCache(EntityCache cache)
        {
            if (cache == null)
            {
                throw new ArgumentNullException(nameof(cache));
            }
            else if (IsChildType(cache.EntityType))
            {
                _innerCache.RegisterChildCache(cache);
            }
            else if (cache.EntityType != this.EntityType)
            {
                RegisterChildCache(_childCaches, cache);
            }
        }

        #endregion Internal Methods

        #region ICache<Guid,BaseEntity> Members

        void ICache<Guid, BaseEntity>.Clear()
        {
            ClearAll();
        }

        bool IReadOnlyCache<Guid, BaseEntity>.Contains(Guid key)
        {
            return ContainsAnyReference(key);
        }

        #endregion ICache<Guid,BaseEntity> Members

        #region IEnumerable<BaseEntity> Members

        IEnumerator<BaseEntity> IEnumerable<BaseEntity>.GetEnumerator()
        {
            return EntityCache.IdMapperInstance.OfType<TEntity>().Cast<BaseEntity>().GetEnumerator();
        }

        #endregion IEnumerable<BaseEntity> Members

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return EntityCache.IdMapperInstance.OfType<TEntity>().GetEnumerator();
        }

        #endregion IEnumerable Members

        #region IReadOnlyCache<Guid,BaseEntity> Members

        BaseEntity IReadOnlyCache<Guid, BaseEntity>.GetValue(Guid key)
        {
            return GetEntity(key);
        }

        #endregion IReadOnlyCache<Guid,BaseEntity> Members

        #region ICache<Guid,BaseEntity> Members

        bool ICache<Guid, BaseEntity>.Remove(Guid key)
        {
            return RemoveAnyReference(key);
        }

        #endregion ICache<Guid,BaseEntity> Members

        #region Protected Internal Methods

        protected internal override void ClearAll(HashSet<EntityCache> history)
        {
            if (history.Add(this))
            {
                _innerCache.ClearAll(history);
                foreach (EntityCache child in _childCaches.Values)
                {
                    child.ClearAll(history);
                }
            }
        }

        protected internal override bool Contains(EntityCacheContext context, Guid key)
        {
            if (context.History.Add(this))
            {
                // With no target type, or one the inner store handles, only the inner store is
                // asked. Otherwise the order is inner store, then the child registered for exactly
                // the target type, then every other child; targetChild is null when no exact child
                // exists, so the final scan then skips none.
                if (context.TargetType == null || IsSupportedByInnerCache(context.TargetType))
                {
                    return _innerCache.Contains(context, key);
                }
                if
                (
                    !_innerCache.Contains(context, key)
                    &&
                    (
                        // Don't use indexer as we don't need to add new caches.
                        !_childCaches.TryGetValue(context.TargetType, out EntityCache targetChild)
                        ||
                        !targetChild.Contains(context, key)
                    )
                )
                {
                    return _childCaches.Values.Any(c => c != targetChild && c.Contains(context, key));
                }
                return true;
            }
            return false;
        }

        protected internal override bool ContainsAnyReference(EntityCacheContext context, Guid key)
        {
            if (context.History.Add(this))
            {
                // Ignores the target type: the inner store and then every child are asked until
                // one reports the key.
                if (_innerCache.ContainsAnyReference(context, key))
                {
                    return true;
                }
                return _childCaches.Values.Any(c => c.ContainsAnyReference(context, key));
            }
            return false;
        }

        protected internal override int GetCompleteCount(HashSet<EntityCache> history)
        {
            if (history.Add(this))
            {
                // Each cache adds its count once per call, since a cache already in history
                // returns zero.
                return _innerCache.GetCompleteCount(history) + _childCaches.Values.Sum(c => c.GetCompleteCount(history));
            }
            return 0;
        }

        protected internal override IEnumerable<BaseEntity> GetEntities(HashSet<EntityCache> history)
        {
            if (history.Add(this))
            {
                // Only the inner store's entities; GetAllEntities below adds the children's.
                return _innerCache.GetEntities(history);
            }
            return Enumerable.Empty<BaseEntity>();
        }

        protected internal override bool GetValue(EntityCacheContext context, Guid key, out BaseEntity value)
        {
            if (context.History.Add(this))
            {
                // No child caches are consulted for a plain value lookup.
                return _innerCache.GetValue(context, key, out value);
            }
            value = null;
            return false;
        }

        protected internal override IEnumerable<BaseEntity> GetAllEntities(HashSet<EntityCache> history)
        {
            if (history.Add(this))
            {
                // SelectMany is lazy, so the child caches are called, and added to history, only
                // when the result is enumerated.
                return _innerCache.GetAllEntities(history).Concat(_childCaches.Values.SelectMany(c => c.GetAllEntities(history)));
            }
            else
            {
                return Enumerable.Empty<BaseEntity>();
            }
        }

        protected internal override bool GetEntity(EntityCacheContext context, Guid key, out BaseEntity value)
        {
            if (context.History.Add(this))
            {
                // Example: a null target type tries the inner store and then each child in turn,
                // returning the first hit; if none has the key the method falls through to the
                // null result at the end.
                if (context.TargetType == null)
                {
                    if (_innerCache.GetEntity(context, key, out value))
                    {
                        return true;
                    }
                    foreach (EntityCache child in _childCaches.Values)
                    {
                        if (child.GetEntity(context, key, out value))
                        {
                            return true;
                        }
                    }
                }
                else if (IsSupportedByInnerCache(context.TargetType))
                {
                    return _innerCache.GetEntity(context, key, out value);
                }
                else if (IsParentType(context.TargetType))
                {
                    // This cache is taken out of history first because GetValue adds it again and
                    // would otherwise return false at once.
                    context.History.Remove(this);
                    return GetValue(context, key, out value);
                }
                else
                {
                    // A target type that is neither handled here nor a parent is looked up in the
                    // factory's own cache for that type, with the same context and history.
                    return _entityCacheFactory.GetCache(context.TargetType).GetValue(context, key, out value);
                }
            }
            value = null;
            return false;
        }

        protected internal override bool Remove(EntityCacheContext context, Guid key)
        {
            if (context.History.Add(this))
            {
                if (context.TargetType == null || IsSupportedByInnerCache(context.TargetType))
                {
                    return _innerCache.Remove(context, key);
                }
                if
                (
                    !_innerCache.Remove(context, key)
                    &&
                    (
                        // Don't use indexer as we don't need to add new caches.
                        !_childCaches.TryGetValue(context.TargetType, out EntityCache targetChild)
                        ||
                        !targetChild.Remove(context, key)
                    )
                )
                {
                    // Same order as Contains: inner store, exact child, then the others; Any stops
                    // at the first cache that removes the key.
                    return _childCaches.Values.Any(c => c != targetChild && c.Remove(context, key));
                }
                return true;
            }
            return false;
        }

        protected internal override bool RemoveAnyReference(EntityCacheContext context, Guid key)
        {
            if (context.History.Add(this))
            {
                // Once the inner store or one child reports a removal, no further caches are
                // asked.
                if (_innerCache.RemoveAnyReference(context, key))
                {
                    return true;
                }
                return _childCaches.Values.Any(c => c.RemoveAnyReference(context, key));
            }
            return false;
        }

        protected internal override bool SetValue(EntityCacheContext context, Guid key, BaseEntity value)
        {
            if (context.History.Add(this))
            {
                return _innerCache.SetValue(context, key, value);
            }
            return false;
        }

        protected internal override bool SetEntity(EntityCacheContext context, Guid key, BaseEntity value)
        {
            if (context.History.Add(this))
            {
                // Routing uses the value's runtime type, so value must not be null. A type the
                // inner store handles is passed to SetValue with this cache taken out of history
                // so that call is not refused; any other type tries the inner store, the child for
                // exactly that type, then the others.
                Type type = value.GetType();
                if (IsSupportedByInnerCache(type))
                {
                    context.History.Remove(this);
                    return SetValue(context, key, value);
                }
                if
                (
                    !_innerCache.SetEntity(context, key, value)
                    &&
                    (
                        // Don't use indexer as we don't need to add new caches.
                        !_childCaches.TryGetValue(type, out EntityCache child)
                        ||
                        !child.SetEntity(context, key, value)
                    )
                )
                {
                    return _childCaches.Values.Any(c => c != child && c.SetEntity(context, key, value));
                }
                return true;
            }
            return false;
        }

        protected internal override bool Supports(HashSet<EntityCache> history, Type type)
        {
            if (history.Add(this))
            {
                if (!_innerCache.Supports(history, type))
                {
                    // Supported when the inner store, the exact child for the type or any other
                    // child supports it.
                    if (!_childCaches.TryGetValue(type, out EntityCache child) || !child.Supports(history, type))
                    {
                        return _childCaches.Values.Any(c => c != child && c.Supports(history, type));
                    }
                }
                return true;
            }
            return false;
        }

        #endregion Protected Internal Methods

        #region Protected Methods

        protected override void VerifyValueAgainstIdMapper(Guid key, ref BaseEntity value)
        {
            // The cast throws InvalidCastException if value is not a TEntity; the ref round trip
            // lets VerifyAgainstIdMapper replace the instance the caller ends up with.
            TEntity temp = (TEntity)value;
            this.VerifyAgainstIdMapper(key, ref temp);
            value = temp;
        }

        #endregion Protected Methods
    }
    #endregion Public Classes
}
