/*
 * Asks for available production jobs by job reference, by search id, or both. The handler runs one
 * lookup for each field that is set and treats an Unknown group type as Invoice.
 */
namespace LormeNix.Management.ProductionIntegration.DTO {
    using System;
    using System.Runtime.Serialization;

    using LormeNix.ManagementApp.Interfaces.Production;
    using LormeNix.MessengerService.DataTransferObjects;

    [DataContract]
    public class AvailableProductionJobsQuery : Message {
        [DataMember]
        public string JobReference { get; set; }

        [DataMember]
        public Guid? SearchId { get; set; }

        [DataMember]
        public GroupType GroupType { get; set; }

        [DataMember]
        public bool IncludeAllGroups { get; set; }
    }
}
