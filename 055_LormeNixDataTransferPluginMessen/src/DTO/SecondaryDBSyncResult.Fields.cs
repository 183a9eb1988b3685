using System;
using System.Collections.Generic;
using LormeNix.Common.DataTransferLib;

namespace LormeNix.DataTransfer.Plugin.MessengerService.DTO
{
    public sealed partial class SecondaryDBSyncResult
    {
        private List<ReplicaData> _syncData;
        private DateTime _lastSyncTimeUtc;
    }
}
