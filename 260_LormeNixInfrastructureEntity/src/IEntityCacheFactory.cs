namespace LormeNix.Infrastructure.Entity
{
  public interface IEntityCacheFactory
  {
    /// <summary>
    /// Gets a cache of for a given type that standard behaviors can be performed against.
    /// </summary>
    /// <param name="type">Type to get cache for, or null to get the "master cache" that contains disparate types.</param>
    /// <returns></returns>
    EntityCache GetCache( System.Type type = null );
    /// <summary>
    /// Typed form of GetCache; TEntity is limited to BaseEntity types.
    /// </summary>
    EntityCache<TEntity> GetCache<TEntity>() where TEntity : BaseEntity;
  }
}
