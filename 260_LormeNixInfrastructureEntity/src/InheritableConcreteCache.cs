/*
 * Inner store for a concrete, unsealed entity type: exact TEntity instances go to a
 * SealedConcreteCache and instances of registered subtypes go to an AbstractCache. Most operations
 * ask the exact store first and, through short-circuiting ||, reach the subtype store only when
 * the first answers false. Counts and entity lists combine both stores. History sets and contexts
 * are passed through unchanged; this store adds nothing to history itself.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Foundation.Utilities.Collections;

namespace LormeNix.Infrastructure.Entity
{
	internal sealed class InheritableConcreteCache<TEntity> : EntityCacheBase
                                                              where TEntity : BaseEntity
    {
        public InheritableConcreteCache()
        {
        }

        private SealedConcreteCache<TEntity> _cache = new SealedConcreteCache<TEntity>();
        private AbstractCache<TEntity> _childrenCache = new AbstractCache<TEntity>();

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
                return _cache.Count + _childrenCache.Count;
            }
        }

        public override void Clear()
        {
            _cache.Clear();
            _childrenCache.Clear();
        }

        internal override void RegisterChildCache(EntityCache cache)
        {
            // Children go only to the subtype store, since the exact store throws
            // NotImplementedException on registration.
            _childrenCache.RegisterChildCache(cache);
        }

        protected internal override void ClearAll(HashSet<EntityCache> history)
        {
            _cache.ClearAll(history);
            _childrenCache.ClearAll(history);
        }

        protected internal override bool Contains(EntityCacheContext context, Guid key)
        {
            return _cache.Contains(context, key) || _childrenCache.Contains(context, key);
        }

        protected internal override bool ContainsAnyReference(EntityCacheContext context, Guid key)
        {
            return _cache.ContainsAnyReference(context, key) || _childrenCache.ContainsAnyReference(context, key);
        }

        protected internal override int GetCompleteCount(HashSet<EntityCache> history)
        {
            return _cache.GetCompleteCount(history) + _childrenCache.GetCompleteCount(history);
        }

        protected internal override IEnumerable<BaseEntity> GetAllEntities(HashSet<EntityCache> history)
        {
            return _cache.GetAllEntities(history).Concat(_childrenCache.GetAllEntities(history));
        }

        protected internal override IEnumerable<BaseEntity> GetEntities(HashSet<EntityCache> history)
        {
            return _cache.GetEntities(history).Concat(_childrenCache.GetEntities(history));
        }

        protected internal override bool GetValue(EntityCacheContext context, Guid key, out BaseEntity value)
        {
            // On an exact-store miss the out value is reassigned by the subtype store, so the
            // result comes from whichever store answered last.
            return _cache.GetValue(context, key, out value) || _childrenCache.GetValue(context, key, out value);
        }

        protected internal override bool GetEntity(EntityCacheContext context, Guid key, out BaseEntity value)
        {
            return _cache.GetEntity(context, key, out value) || _childrenCache.GetEntity(context, key, out value);
        }

        protected internal override bool Remove(EntityCacheContext context, Guid key)
        {
            return _cache.Remove(context, key) || _childrenCache.Remove(context, key);
        }

        protected internal override bool RemoveAnyReference(EntityCacheContext context, Guid key)
        {
            return _cache.RemoveAnyReference(context, key) || _childrenCache.RemoveAnyReference(context, key);
        }

        protected internal override bool SetValue(EntityCacheContext context, Guid key, BaseEntity value)
        {
            // The exact store accepts only values whose runtime type is exactly TEntity; anything
            // else falls to the subtype store. Example: for TEntity A and a value of subclass B,
            // the first call returns false and the subtype store is asked.
            return _cache.SetValue(context, key, value) || _childrenCache.SetValue(context, key, value);
        }

        protected internal override bool SetEntity(EntityCacheContext context, Guid key, BaseEntity value)
        {
            // Unlike SetValue, the exact store is never asked here; only the subtype store sees
            // SetEntity calls.
            return _childrenCache.SetEntity(context, key, value);
        }

        protected internal override bool Supports(HashSet<EntityCache> history, Type type)
        {
            // A type counts as supported if it is exactly TEntity or the subtype store supports
            // it.
            return _cache.Supports(history, type) || _childrenCache.Supports(history, type);
        }
    }
}
