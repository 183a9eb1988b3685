/*
 * Flat store for one entity type, keyed by Guid in a ConcurrentDictionary, with no child caches.
 * Type-filtered operations act only when the context has no target type or TEntity is the target
 * type or derives from it, and then mark the context's TargetCacheExists. History sets are
 * ignored, since this store reaches other caches only through the root cache when a new key is
 * stored.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;

using LormeNix.Foundation.Utilities.Collections;

namespace LormeNix.Infrastructure.Entity
{
    internal sealed class SealedConcreteCache<TEntity> : EntityCacheBase
                                                         where TEntity : BaseEntity
    {
        public SealedConcreteCache()
        {
        }

        private readonly ConcurrentDictionary<Guid, TEntity> _cache = new ConcurrentDictionary<Guid, TEntity>();

        public override Type EntityType
        {
            get
            {
                return typeof(TEntity);
            }
        }

        public override int Count
        {
            get
            {
                return _cache.Count;
            }
        }

        public override void Clear()
        {
            _cache.Clear();
        }

        internal override void RegisterChildCache(EntityCache cache)
        {
            // Registering a child always throws; InheritableConcreteCache sends children to its
            // subtype store instead.
            throw new NotImplementedException();
        }

        protected internal override void ClearAll(HashSet<EntityCache> history)
        {
            _cache.Clear();
        }

        protected internal override bool Contains(EntityCacheContext context, Guid key)
        {
            // Example: a target of BaseEntity or TEntity passes, since TEntity is assignable to
            // both; a target of an unrelated or derived type fails and leaves TargetCacheExists
            // untouched.
            if (context.TargetType?.IsAssignableFrom(typeof(TEntity)) ?? true)
            {
                context.TargetCacheExists = true;
                return _cache.ContainsKey(key);
            }
            return false;
        }

        protected internal override bool ContainsAnyReference(EntityCacheContext context, Guid key)
        {
            return Contains(context, key);
        }

        protected internal override int GetCompleteCount(HashSet<EntityCache> history)
        {
            return _cache.Count;
        }

        protected internal override IEnumerable<BaseEntity> GetAllEntities(HashSet<EntityCache> history)
        {
            // ConcurrentDictionary.Values returns a snapshot, so later changes are not reflected
            // in the returned sequence.
            return _cache.Values;
        }

        protected internal override IEnumerable<BaseEntity> GetEntities(HashSet<EntityCache> history)
        {
            return _cache.Values;
        }

        protected internal override bool GetValue(EntityCacheContext context, Guid key, out BaseEntity value)
        {
            // No type filter here, unlike GetEntity below.
            if (_cache.TryGetValue(key, out TEntity temp))
            {
                value = temp;
                return true;
            }
            value = null;
            return false;
        }

        protected internal override bool GetEntity(EntityCacheContext context, Guid key, out BaseEntity value)
        {
            if (context.TargetType?.IsAssignableFrom(typeof(TEntity)) ?? true)
            {
                return GetValue(context, key, out value);
            }
            value = null;
            return false;
        }

        protected internal override bool Remove(EntityCacheContext context, Guid key)
        {
            if (context.TargetType?.IsAssignableFrom(typeof(TEntity)) ?? true)
            {
                context.TargetCacheExists = true;
                return _cache.TryRemove(key, out _);
            }
            return false;
        }

        protected internal override bool RemoveAnyReference(EntityCacheContext context, Guid key)
        {
            return Remove(context, key);
        }

        protected internal override bool SetValue(EntityCacheContext context, Guid key, BaseEntity value)
        {
            // Only the exact runtime type is accepted; a subtype instance returns false so a
            // caller can try another store.
            if (value.GetType() == typeof(TEntity))
            {
                context.TargetCacheExists = true;
                // A key new to this store is first removed through the root cache, with the id
                // mapper set to null for the duration and restored after. Example: key K held as a
                // B in another store and now set as this TEntity has the B entry dropped before K
                // is stored here.
                if (!_cache.ContainsKey(key))
                {
                    var temp = EntityCache.IdMapperInstance;
                    EntityCache.IdMapperInstance = null;
                    context.RootCache.RemoveAnyReference(key);
                    EntityCache.IdMapperInstance = temp;
                }

                // An existing key is overwritten in place without that sweep.
                _cache[key] = (TEntity)value;
                return true;
            }
            return false;
        }

        protected internal override bool SetEntity(EntityCacheContext context, Guid key, BaseEntity value)
        {
            return SetValue(context, key, value);
        }

        protected internal override bool Supports(HashSet<EntityCache> history, Type type)
        {
            // Exact equality, not the assignability test used by Contains and Remove.
            return type == typeof(TEntity);
        }
    }
}
