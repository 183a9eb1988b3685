/*
 * Carries the reply to an add item request: whether an id came back, the id (or -1 when none did)
 * and the job lock flag.
 */
namespace LormeNix.Management.ProductionIntegration.DTO {
    using System.Runtime.Serialization;

    using LormeNix.MessengerService.DataTransferObjects;

    [DataContract]
    public class AddItemResult : Response {
        [DataMember]
        public bool Result { get; set; }

        [DataMember]
        public long ItemId { get; set; }

        [DataMember]
        public bool IsJobLocked { get; set; }
    }
}
