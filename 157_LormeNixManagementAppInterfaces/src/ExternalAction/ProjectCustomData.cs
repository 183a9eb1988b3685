/*
 * Project contract extended with order transactions in their custom form, alongside the
 * OrderTransactions array inherited from ProjectData.
 */
using System.Runtime.Serialization;
using LormeNix.ManagementApp.Interfaces.JobCreation;

namespace LormeNix.ManagementApp.Interfaces.ExternalAction
{
    [DataContract]
    public class ProjectCustomData : ProjectData
    {
        [DataMember]
        public OrderTransactionCustomData[] ArrayOfOrderTransactions { get; set; }
    }
}
