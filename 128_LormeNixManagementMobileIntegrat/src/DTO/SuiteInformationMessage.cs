/*
 * Data contracts for reading suite details: the query carries no data and the result holds the
 * suite information, customer number and name, and whether the mobile admin license passes its
 * check.
 */
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.Metadata;
using LormeNix.MessengerService.DataTransferObjects;
using System.Runtime.Serialization;

namespace LormeNix.Management.MobileIntegration.DTO
{
    public sealed class SuiteInformationQuery : Message
    {
    }

    public sealed class SuiteInformationResult : Response
    {
        [DataMember]
        public SuiteInformation SuiteInformation { get; set; }
        [DataMember]
        public string CustomerNumber { get; set; }
        [DataMember]
        public string CustomerName { get; set; }
        [DataMember]
        public bool IsLicensedForMobileAdmin { get; set; }
    }
}
