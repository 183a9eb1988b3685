/*
 * Data-contract request message asking for secondary database sync data.
 */
using LormeNix.MessengerService.DataTransferObjects;
using System.Runtime.Serialization;

namespace LormeNix.DataTransfer.Plugin.MessengerService.DTO
{
    [DataContract]
    public sealed class SecondaryDBSyncQuery : Message
    {
    }
}
