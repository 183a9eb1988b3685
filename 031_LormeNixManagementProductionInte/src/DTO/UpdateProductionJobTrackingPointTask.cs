/*
 * Updates one tracking point on a whole group, identified by group type and id. It carries an
 * optional completion flag, date, selection text and free text, and every field goes unchanged to
 * the production API.
 */
namespace LormeNix.Management.ProductionIntegration.DTO {
    using System;
    using System.Runtime.Serialization;

    using LormeNix.ManagementApp.Interfaces.Production;
    using LormeNix.MessengerService.DataTransferObjects;

    [DataContract]
    public class UpdateProductionJobTrackingPointTask : Message {
        [DataMember]
        public GroupType GroupType { get; set; }

        [DataMember]
        public long GroupId { get; set; }

        [DataMember]
        public Guid ProductionTrackingPointId { get; set; }

        /// <summary>
        /// This field is nullable, so a sender can leave it unset instead of sending false.
        /// </summary>
        [DataMember]
        public bool? IsComplete { get; set; }

        [DataMember]
        public DateTime? DateTimeSetting { get; set; }

        [DataMember]
        public string SelectionText { get; set; }

        [DataMember]
        public string TextEntry { get; set; }
    }
}
