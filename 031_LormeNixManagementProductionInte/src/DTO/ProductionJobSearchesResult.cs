/*
 * Returns the production job searches from the production API, copied into an array.
 */
namespace LormeNix.Management.ProductionIntegration.DTO {
    using System.Runtime.Serialization;

    using LormeNix.ManagementApp.Interfaces;
    using LormeNix.MessengerService.DataTransferObjects;

    [DataContract]
    public class ProductionJobSearchesResult : Response {
        [DataMember]
        public Search[] Searches { get; set; }
    }
}
