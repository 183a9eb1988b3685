/*
 * Holds available jobs in two forms: an array from a job reference lookup and a DataTable from a
 * search id lookup. A form whose lookup did not run stays null.
 */
namespace LormeNix.Management.ProductionIntegration.DTO {
    using System.Data;
    using System.Runtime.Serialization;

    using LormeNix.ManagementApp.Interfaces.Production;
    using LormeNix.MessengerService.DataTransferObjects;

    [DataContract]
    public class JobDataResult : Response {
        [DataMember]
        public JobData[] JobData { get; set; }

        [DataMember]
        public DataTable JobDataTable { get; set; }
    }
}
