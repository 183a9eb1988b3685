namespace LormeNix.Infrastructure.ManagerBC
{
  using System;
  using System.Collections.Generic;
  using System.Linq;

  public abstract partial class RootEntityManagerBC<TEntity, TManagerBC>
  {
    /// <summary>
    /// Gets every item of the entity type, without a parent, typed (callers read the items'
    /// members, and some take the list as a List of the entity type).
    /// </summary>
    /// <returns>A list containing items of type TEntity.</returns>
    public List<TEntity> GetAllItems()
    {
      return GetAllItems(null, Guid.Empty).Cast<TEntity>().ToList();
    }
  }
}
