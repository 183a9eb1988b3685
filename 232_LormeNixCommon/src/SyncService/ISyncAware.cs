/*
 * Exposes tracked parent type and ids, plus a refresh hook.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Common.SyncService
{
    public interface ISyncAware
    {
        Type GetParentType();

        IList<Guid> GetParentIds();

        void RefreshView();
    }
}
