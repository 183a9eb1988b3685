/*
 * An EntityCache for one entity type that keeps no store of its own and sends every call to the
 * shared IdMapper instance through its ICache interface. Each override that takes a context sets
 * TargetCacheExists on it before delegating. The history sets passed to the counting, clearing and
 * listing methods are not used. As a result, counts, clears, removals and sets act on the whole
 * mapper across all entity types; GetEntities is the only method here that narrows to TEntity.
 */
using LormeNix.Infrastructure.Common;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Utilities.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Infrastructure.ManagerBC
{
    public class IdMapperEntityCache<TEntity> : EntityCache<TEntity> where TEntity : BaseEntity
    {
        /// <summary>
        /// The same object for every TEntity, so all instances of this class share one map.
        /// </summary>
        private readonly ICache<Guid, BaseEntity> _idMapper;

        public IdMapperEntityCache(IEntityCacheFactory factory)
            : base(factory)
        {
            _idMapper = IdMapper.Instance;
        }

        public override int Count
        {
            get
            {
                // Counts every entity in the mapper, including other types and hidden ids.
                return _idMapper.Count;
            }
        }

        protected internal override int GetCompleteCount(HashSet<EntityCache> history)
        {
            return _idMapper.Count;
        }

        public override void Clear()
        {
            // Empties the mapper for all entity types and raises Removed once per former entry.
            _idMapper.Clear();
        }

        protected internal override void ClearAll(HashSet<EntityCache> history)
        {
            _idMapper.Clear();
        }

        protected internal override bool Contains([LormeNix.Infrastructure.Common.NotNull] LormeNix.Infrastructure.Entity.EntityCacheContext context, [LormeNix.Infrastructure.Common.NotNull] System.Guid key)
        {
            context.TargetCacheExists = true;

            // A hidden id still counts as contained, because ICache Contains goes to ContainsKey.
            return _idMapper.Contains(key);
        }

        protected internal override bool ContainsAnyReference([LormeNix.Infrastructure.Common.NotNull] LormeNix.Infrastructure.Entity.EntityCacheContext context, [LormeNix.Infrastructure.Common.NotNull] System.Guid key)
        {
            context.TargetCacheExists = true;

            // There is no separate reference tracking, so this gives the same answer as Contains.
            return _idMapper.Contains(key);
        }

        protected internal override IEnumerable<BaseEntity> GetAllEntities(HashSet<EntityCache> history)
        {
            // Returns all entities whatever their type, including entries with hidden ids.
            return _idMapper;
        }

        protected internal override IEnumerable<BaseEntity> GetEntities(HashSet<EntityCache> history)
        {
            // OfType keeps TEntity and its subclasses.
            return _idMapper.OfType<TEntity>();
        }

        protected internal override bool GetValue([LormeNix.Infrastructure.Common.NotNull] LormeNix.Infrastructure.Entity.EntityCacheContext context, [LormeNix.Infrastructure.Common.NotNull] System.Guid key, out BaseEntity? value)
        {
            context.TargetCacheExists = true;

            // A hidden key gives false with a null value.
            return _idMapper.GetValue(key, out value);
        }

        internal override void RegisterChildCache(EntityCache cache)
        {
            //Intentionally Empty
        }

        protected internal override bool Remove([LormeNix.Infrastructure.Common.NotNull] LormeNix.Infrastructure.Entity.EntityCacheContext context, [LormeNix.Infrastructure.Common.NotNull] System.Guid key)
        {
            context.TargetCacheExists = true;

            // Removes the entry even when its id is hidden, raising Removed if the entry was
            // present.
            return _idMapper.Remove(key);
        }

        protected internal override bool RemoveAnyReference([LormeNix.Infrastructure.Common.NotNull] LormeNix.Infrastructure.Entity.EntityCacheContext context, [LormeNix.Infrastructure.Common.NotNull] System.Guid key)
        {
            context.TargetCacheExists = true;

            return _idMapper.Remove(key);
        }

        protected internal override bool SetEntity([LormeNix.Infrastructure.Common.NotNull] LormeNix.Infrastructure.Entity.EntityCacheContext context, [LormeNix.Infrastructure.Common.NotNull] System.Guid key, [LormeNix.Infrastructure.Common.NotNull] LormeNix.Infrastructure.Entity.BaseEntity value)
        {
            context.TargetCacheExists = true;

            // Both SetEntity and SetValue go through ICache.SetValue, which throws when the key
            // differs from value.Id and returns true even when a hidden id made the add do
            // nothing.
            return _idMapper.SetValue(key, value);
        }

        protected internal override bool SetValue([LormeNix.Infrastructure.Common.NotNull] LormeNix.Infrastructure.Entity.EntityCacheContext context, [LormeNix.Infrastructure.Common.NotNull] System.Guid key, [LormeNix.Infrastructure.Common.NotNull] LormeNix.Infrastructure.Entity.BaseEntity value)
        {
            context.TargetCacheExists = true;

            return _idMapper.SetValue(key, value);
        }

        protected internal override bool Supports(System.Collections.Generic.HashSet<EntityCache> history, Type type)
        {
            // Supports every BaseEntity type, not only TEntity.
            return typeof(BaseEntity).IsAssignableFrom(type);
        }
    }
}
