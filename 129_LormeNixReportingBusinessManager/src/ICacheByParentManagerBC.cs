using System;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Reporting.BusinessManagers
{
    /// <summary>
    /// Provides clients with functionality to cache entities of a specific type by their parent identifiers.
    /// </summary>
    public interface ICacheByParentManagerBC
    {
        /// <summary>
        /// Build the internally cached data.
        /// </summary>
        void CreateParentIdToEntityCache();

        /// <summary>
        /// Clear the internally cached data.
        /// </summary>
        void ClearParentIdToEntityCache();
    }

    /// <summary>
    /// Provides clients with functionality to cache entities of a specific type by their parent identifiers.
    /// </summary>
    /// <typeparam name="TEntity">Type of entity to be cached and with which this manager works.</typeparam>
    public interface ICacheByParentManagerBC<TEntity> : ICacheByParentManagerBC
        where TEntity : BaseEntity
    {
        /// <summary>
        /// Follows the Try pattern. The result depends on the cache built by
        /// CreateParentIdToEntityCache for this entity type.
        /// </summary>
        bool TryGetByParentId(Type parentType, Guid parentId, out TEntity[] childEntities);
    }
}
