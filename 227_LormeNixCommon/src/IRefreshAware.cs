/*
 * Supplies a refresh SQL string and builds changed entities from a typed data reader.
 */
using System.Collections.Generic;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common
{
    public interface IRefreshAware
    {
        string GetRefreshSql();
        IList<ChangedEntity> CreateChangedEntities(TypedDataReader reader);
    }
}
