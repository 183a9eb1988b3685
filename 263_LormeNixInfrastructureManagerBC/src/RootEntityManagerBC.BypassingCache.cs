namespace LormeNix.Infrastructure.ManagerBC
{
  using System;

  public abstract partial class RootEntityManagerBC<TEntity, TManagerBC>
  {
    /// <summary>
    /// Reads the entity from the database, past the cache and the batch load, and realizes it with
    /// <see cref="RealizeBypassingCache"/>. The entity is not cached; null when it is not found or
    /// fails to realize.
    /// </summary>
    public TEntity GetEntityBypassingCache(Guid id)
    {
      var entity = (TEntity)new TransactionManager(DAC.DataContext).Get(_entityType, id, null);
      return entity != null && RealizeBypassingCache(entity) ? entity : null;
    }

    /// <summary>
    /// Realizes an entity read past the cache; as <see cref="BaseManagerBC{TEntity,TManagerBC}.Realize"/>
    /// unless a manager reads its related entities past the cache too.
    /// </summary>
    protected virtual bool RealizeBypassingCache(TEntity entity)
    {
      return Realize(entity);
    }
  }
}
