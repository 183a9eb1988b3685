/*
 * Identifies a tracking point to clear by item, pack and group ids plus the tracking point id. The
 * handler passes the item id and tracking point id to the API.
 */
namespace LormeNix.Management.ProductionIntegration.DTO {
    using System;
    using System.Runtime.Serialization;

    using LormeNix.MessengerService.DataTransferObjects;

    [DataContract]
    public class ClearProductionTrackingPointTask : Message {
        [DataMember]
        public long ItemId { get; set; }

        [DataMember]
        public long PackId { get; set; }

        [DataMember]
        public long GroupId { get; set; }

        [DataMember]
        public Guid ProductionTrackingPointId { get; set; }
    }
}
