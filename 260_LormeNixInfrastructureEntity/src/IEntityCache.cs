using System;

namespace LormeNix.Infrastructure.Entity
{
  /// <summary>
  /// The typed cache of one kind of entity, as the projects screens' converters (part 182) read
  /// it: the cached entity of an id, null where none is cached.
  /// </summary>
  public interface IEntityCache<TEntity>
    where TEntity : BaseEntity
  {
    TEntity GetValue(Guid key);
  }
}
