using System;

using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.SyncService
{
    public interface IAdminSyncManager : ISyncManager
    {

        /// <summary>
        /// The inclusiveInd flag decides how entityTypes limits the refresh. Callers without a
        /// batch load cache leave it out.
        /// </summary>
        void AdminRefreshEntityEx(BaseEntity entity, bool inclusiveInd, Type[] entityTypes, BatchLoadCache cache = null);
        void AdminRefreshEntityEx(BaseEntity entity, BatchLoadCache cache = null, Type[] excludeRefresh = null);
    }
}
