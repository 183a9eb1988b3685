namespace LormeNix.Infrastructure.ManagerBC
{
  using System;
  using System.Collections;

  public abstract partial class RootEntityManagerBC<TEntity, TManagerBC>
  {
    /// <summary>
    /// Gets every item of the entity type, without a parent.
    /// </summary>
    /// <returns>A list containing items of type TEntity.</returns>
    public IList GetAllItems()
    {
      return GetAllItems(null, Guid.Empty);
    }
  }
}
