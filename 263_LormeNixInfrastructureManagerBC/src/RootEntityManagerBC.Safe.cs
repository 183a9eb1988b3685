namespace LormeNix.Infrastructure.ManagerBC
{
  using System;
  using LormeNix.Infrastructure.Entity;

  public abstract partial class RootEntityManagerBC<TEntity, TManagerBC>
  {
    /// <summary>
    /// <see cref="Get(Guid, long?)"/>; a safe read is made under the entity cache's lock, so safe
    /// reads of this entity type run one at a time.
    /// </summary>
    public TEntity Get(Guid id, long? databaseId, bool safe)
    {
      if (!safe)
      {
        return Get(id, databaseId);
      }

      lock (Cache)
      {
        return Get(id, databaseId);
      }
    }

    /// <summary>
    /// <see cref="GetIdsByParent(Type, Guid, bool, long?)"/>; a safe read is made under the entity
    /// cache's lock, as <see cref="Get(Guid, long?, bool)"/> makes it.
    /// </summary>
    public Guid[] GetIdsByParent(Type parentType, Guid parentId, bool shallowLoad, long? parentDatabaseId, bool safe)
    {
      if (!safe)
      {
        return GetIdsByParent(parentType, parentId, shallowLoad, parentDatabaseId);
      }

      lock (Cache)
      {
        return GetIdsByParent(parentType, parentId, shallowLoad, parentDatabaseId);
      }
    }

    /// <summary>
    /// Reads the cached entity again from its database and copies the stored values into it.
    /// An entity that is no longer stored is taken out of the cache and false is returned.
    /// </summary>
    protected bool Refresh(TEntity entity)
    {
      var stored = (TEntity)new TransactionManager(DAC.DataContext).Get(typeof(TEntity), entity.Id, entity.DatabaseId);
      if (stored == null)
      {
        RemoveFromMap(entity);
        return false;
      }

      ManagerBCHelper.ShallowCopy(stored, entity, Cache);
      return true;
    }
  }
}
