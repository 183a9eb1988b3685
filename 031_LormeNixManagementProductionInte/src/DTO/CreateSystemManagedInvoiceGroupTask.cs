/*
 * Gives the path and job type that the handler hands to the job import API to import a job.
 */
namespace LormeNix.Management.ProductionIntegration.DTO {
    using System;
    using System.Runtime.Serialization;

    using LormeNix.ManagementApp.Interfaces.Production;
    using LormeNix.MessengerService.DataTransferObjects;

    [DataContract]
    public class CreateSystemManagedInvoiceGroupTask : Message {
        [DataMember]
        public JobType Type { get; set; }

        [DataMember]
        public string Path { get; set; }
    }
}
