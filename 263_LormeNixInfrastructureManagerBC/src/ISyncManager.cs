/*
 * Contract for sync and refresh operations. It covers syncing everything or one id, and refreshing
 * one entity or the contents of a field described by IEntityFieldInfo. Refreshes can be filtered
 * by entity types and can share a BatchLoadCache. It also reads or sets the latest SqlBinary
 * timestamp held per parent type.
 */
using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.Entity;
using System.Data.SqlTypes;

namespace LormeNix.Infrastructure.ManagerBC
{
    public interface ISyncManager
    {
        void Sync();
        void Sync(Guid? id);
        bool SyncWithChild(Guid? entityId, IEnumerable<Guid> parentIds, Type parentType);

        SyncRefreshStatus RefreshEntity(BaseEntity enitity);
       
        void RefreshEntityEx(BaseEntity entity, BatchLoadCache cache);
        void RefreshEntityEx(BaseEntity entity, bool inclusiveInd, Type[] entityTypes, BatchLoadCache cache);

        SqlBinary GetLatestTimestamp(Type parentType);
        void SetLatestTimestamp(Type parentType, SqlBinary timestamp);

        void RefreshCollection(IEntityFieldInfo entityPropertyInfo);
        void RefreshCollection(IEntityFieldInfo entityPropertyInfo, bool inclusiveInd, Type[] entityTypes);
        void RefreshCollectionWithoutParent(IEntityFieldInfo entityPropertyInfo);

    }
}
