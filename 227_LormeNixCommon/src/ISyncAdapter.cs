using System;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common
{
    /// <summary>
    /// Separates the sync operation into Sync and Get methods.
    /// </summary>
    public interface ISyncAdapter
    {
        /// <summary>
        /// Applies one change; Get fetches an object by its id.
        /// </summary>
        bool Sync(ChangedEntity changedEntity);

        object Get(Guid id);
    }
}
