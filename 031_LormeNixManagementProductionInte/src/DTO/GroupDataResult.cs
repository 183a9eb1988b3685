/*
 * Returns the group details found by a production job details query, copied into an array.
 */
namespace LormeNix.Management.ProductionIntegration.DTO {
    using System.Runtime.Serialization;

    using LormeNix.ManagementApp.Interfaces.Production;
    using LormeNix.MessengerService.DataTransferObjects;

    [DataContract]
    public class GroupDataResult : Response {
        [DataMember]
        public GroupData[] GroupData { get; set; }
    }
}
