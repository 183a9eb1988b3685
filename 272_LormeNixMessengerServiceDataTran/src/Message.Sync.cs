using System;
using System.Runtime.Serialization;

namespace LormeNix.MessengerService.DataTransferObjects
{
    public abstract partial class Message
    {
        /// <summary>
        /// For a synchronization query (part 055): the time of the last synchronization, from
        /// which changes are sent, and the user whose own data is sent too (none when empty).
        /// </summary>
        [DataMember]
        public DateTime LastSyncTimeUtc { get; set; }

        [DataMember]
        public Guid SyncUserId { get; set; }
    }
}
