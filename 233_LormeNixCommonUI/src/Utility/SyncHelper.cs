/*
 * Runs one sync on a shared AdminSyncManager against a caller-given ISyncAware target, swapping it
 * into the manager's SyncAware slot for the call and putting the previous target back afterwards.
 */
using System;
using LormeNix.Common.SyncService;

namespace LormeNix.Common.UI.Utility
{
    public class SyncHelper
    {
        private readonly AdminSyncManager _syncManager;


        public SyncHelper(AdminSyncManager syncManager)
        {
            if (syncManager == null)
                throw new ArgumentNullException("syncManager");

            _syncManager = syncManager;
        }

        public void Sync(ISyncAware syncAware)
        {
            if (syncAware == null)
                throw new ArgumentNullException("syncAware");

            ISyncAware prev = _syncManager.SyncAware;

            _syncManager.SyncAware = syncAware;
            try
            {
                _syncManager.Sync();
            }
            finally
            {
                // Runs in finally so the prior target is restored even when Sync throws.
                _syncManager.SyncAware = prev;
            }
        }
    }
}
