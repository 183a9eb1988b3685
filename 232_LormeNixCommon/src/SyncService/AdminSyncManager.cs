/*
 * Sync manager whose two RefreshEntityEx overrides have empty bodies, so a refresh request through
 * it leaves the entity and the batch load cache unchanged.
 */
using LormeNix.Infrastructure.BaseClasses;
using LormeNix.Infrastructure.Entity;
using System;

namespace LormeNix.Common.SyncService
{
    public class AdminSyncManager : LormeNix.Common.Sync.SyncManager
    {
        public override void RefreshEntityEx(BaseEntity entity, LormeNix.Infrastructure.ManagerBC.BatchLoadCache cache)
        {
            //Not required by AdminService
        }

        /// <summary>
        /// This overload ignores the inclusive flag and the type filter, just as the other overload
        /// ignores its arguments.
        /// </summary>
        public override void RefreshEntityEx(BaseEntity entity, bool inclusiveInd, Type[] entityTypes,
            LormeNix.Infrastructure.ManagerBC.BatchLoadCache cache)
        {
            //Not required by AdminService
        }
    }
}
