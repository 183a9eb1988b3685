/*
 * Sets the units of a named production calendar on one group, identified by group type and id. All
 * four fields go unchanged to the production API.
 */
namespace LormeNix.Management.ProductionIntegration.DTO {
    using System.Runtime.Serialization;

    using LormeNix.ManagementApp.Interfaces.Production;
    using LormeNix.MessengerService.DataTransferObjects;

    [DataContract]
    public class SetProductionJobCalendarUnitsTask : Message {
        [DataMember]
        public GroupType GroupType { get; set; }

        [DataMember]
        public long GroupId { get; set; }

        [DataMember]
        public string ProductionCalendarName { get; set; }

        [DataMember]
        public decimal CalendarUnits { get; set; }
    }
}
