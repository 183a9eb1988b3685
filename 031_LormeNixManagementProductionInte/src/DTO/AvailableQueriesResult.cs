/*
 * Returns the searches the metadata API lists for a query type, copied into an array.
 */
namespace LormeNix.Management.ProductionIntegration.DTO {
    using System.Runtime.Serialization;

    using LormeNix.ManagementApp.Interfaces;
    using LormeNix.MessengerService.DataTransferObjects;

    [DataContract]
    public sealed class AvailableQueriesResult : Response {
        [DataMember]
        public Search[] Queries { get; set; }
    }
}
