/*
 * Returns the Result entries produced by the job import API, kept as the sequence the API returned
 * rather than an array.
 */
namespace LormeNix.Management.ProductionIntegration.DTO {
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using LormeNix.ManagementApp.Interfaces;
    using LormeNix.MessengerService.DataTransferObjects;

    [DataContract]
    public class CreateSystemManagedInvoiceGroupResult : Response {
        [DataMember]
        public IEnumerable<Result> Results { get; set; }
    }
}
