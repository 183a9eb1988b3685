/*
 * Asks for details of the listed groups of one group type, with flags for including all items,
 * pieces and calendars. The handler treats an Unknown group type as Invoice.
 */
namespace LormeNix.Management.ProductionIntegration.DTO {
    using System.Runtime.Serialization;

    using LormeNix.ManagementApp.Interfaces.Production;
    using LormeNix.MessengerService.DataTransferObjects;

    [DataContract]
    public class ProductionJobDetailsQuery : Message {
        [DataMember]
        public GroupType GroupType { get; set; }

        [DataMember]
        public long[] GroupIds { get; set; }

        [DataMember]
        public bool IncludeAllItems { get; set; }

        [DataMember]
        public bool IncludePieces { get; set; }

        [DataMember]
        public bool IncludeCalendars { get; set; }
    }
}
