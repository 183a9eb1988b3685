/*
 * Records a tracking point on an item, with the user, the completed quantity and the completion
 * time. The handler passes these together with the item id and tracking point id to the API.
 */
namespace LormeNix.Management.ProductionIntegration.DTO {
    using System;
    using System.Runtime.Serialization;

    using LormeNix.MessengerService.DataTransferObjects;

    [DataContract]
    public class SetProductionTrackingPointTask : Message {
        [DataMember]
        public long ItemId { get; set; }

        [DataMember]
        public long PackId { get; set; }

        [DataMember]
        public long GroupId { get; set; }

        [DataMember]
        public Guid ProductionTrackingPointId { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public int QuantityCompleted { get; set; }

        /// <summary>
        /// This field is not nullable, so a sender that never sets it sends DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime DateTimeCompleted { get; set; }
    }
}
