/*
 * Sealed lookup pair joining an order transaction status Guid with its name.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.FacilityData
{
    [DataContract]
    public sealed class OrderTransactionStatusData
    {
        [DataMember]
        public Guid StatusId { get; set; }

        [DataMember]
        public String StatusName { get; set; }
    }
}
