/*
 * Serializable response that carries the replica data collected for a secondary database sync,
 * along with a last-sync UTC timestamp.
 */
using LormeNix.Common.DataTransferLib;
using LormeNix.MessengerService.DataTransferObjects;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LormeNix.DataTransfer.Plugin.MessengerService.DTO
{
    [DataContract]
    public sealed partial class SecondaryDBSyncResult : Response
    {
        [DataMember]
        public List<ReplicaData> SyncData
        {
            get { return _syncData; }
            // Assigning null stores an empty list instead, so SyncData is never null after being
            // set.
            set { _syncData = value ?? new List<ReplicaData>(); }
        }
        [DataMember]
        public DateTime LastSyncTimeUtc
        {
            get { return _lastSyncTimeUtc; }
            set { _lastSyncTimeUtc = value; }
        }

        public SecondaryDBSyncResult()
        {
            // Starting with an empty list lets the handler add replicas to a freshly built result
            // without a null check.
            _syncData = new List<ReplicaData>();
        }

    }

}
