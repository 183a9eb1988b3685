using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Infrastructure.Entity
{
    /// <summary>
    /// Queries over a typed entity cache. The cache enumerates both its own type and
    /// <see cref="BaseEntity"/>, so the LINQ operators can't infer which one a query means; these
    /// read the cache as its own type.
    /// </summary>
    public static class EntityCacheExtensions
    {
        public static TEntity FirstOrDefault<TEntity>(this EntityCache<TEntity> cache, Func<TEntity, bool> predicate)
            where TEntity : BaseEntity
        {
            return ((IEnumerable<TEntity>)cache).FirstOrDefault(predicate);
        }
    }
}
