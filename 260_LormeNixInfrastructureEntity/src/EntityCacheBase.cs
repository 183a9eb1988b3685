/*
 * Adds typed reads and writes for one entity type on top of the shared Guid-keyed map. Reads use
 * "as" casts, so an entry stored under the key but of another type reads as null and the Try-style
 * overloads return false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Utilities.Collections;

namespace LormeNix.Infrastructure.Entity
{
  public abstract class EntityCacheBase<TEntity> : EntityCache, ICache<Guid, TEntity>, IEntityCache<TEntity>
    where TEntity : BaseEntity
  {
    public sealed override Type EntityType
    {
      get { return typeof(TEntity); }
    }

    public IEnumerator<TEntity> GetEnumerator()
    {
      // Enumerates only those entries in the shared map that are TEntity or derive from it.
      return EntityCache.IdMapperInstance.OfType<TEntity>().GetEnumerator();
    }

    public TEntity GetValue(Guid key)
    {
      TEntity entity;
      GetValue(key, out entity);
      return entity;
    }

    public bool GetValue(Guid key, out TEntity value)
    {
      value = EntityCache.IdMapperInstance.GetValue(key) as TEntity;
      return value != null;
    }

    public T GetValue<T>(Guid key)
      where T : TEntity
    {
      T entity;
      this.GetValue<T>(key, out entity);
      return entity;
    }

    public bool GetValue<T>(Guid key, out T value)
      where T : TEntity
    {
      value = EntityCache.IdMapperInstance.GetValue(key) as T;
      return value != null;
    }

    public bool SetValue(Guid key, TEntity value)
    {
      // Writes straight into the shared map, so the entry becomes visible to every cache whose
      // type it matches.
      return EntityCache.IdMapperInstance.SetValue(key, value);
    }

    internal EntityCacheBase(IEntityCacheFactory factory)
      : base(factory)
    {

    }
  }
}
