namespace LormeNix.Infrastructure.ManagerBC
{
  using System;

  public abstract partial class RootEntityManagerBC<TEntity, TManagerBC>
  {
    /// <summary>
    /// <see cref="Get(Guid, long?)"/> with its children realized; without them, the cached
    /// instance or else a shallow one, which is not cached.
    /// </summary>
    public TEntity Get(Guid id, bool includeChildren)
    {
      if (includeChildren)
      {
        return Get(id);
      }
      return GetShallowIfNotInCache(id, out bool loadedFromDB);
    }
  }
}
