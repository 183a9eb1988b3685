/*
 * Extends the base order transaction contract with tracking points, its structures in custom form,
 * and price, delivery and tax figures plus the tax-rate group.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.ManagementApp.Interfaces.FacilityData;
using LormeNix.ManagementApp.Interfaces.JobCreation;

namespace LormeNix.ManagementApp.Interfaces.ExternalAction
{
    [DataContract]
    public class OrderTransactionCustomData : OrderTransactionData
    {
        [DataMember]
        public TrackingPointDetail[] TrackingPoints { get; set; }

        [DataMember]
        public StructureCustomData[] ArrayOfStructures { get; set; }

        /// <summary>
        /// Nullable, so a transaction may carry no tax-rate group id; TaxRateGroupName is a
        /// separate member set independently.
        /// </summary>
        [DataMember]
        public Guid? TaxRateGroupsId { get; set; }

        [DataMember]
        public decimal TotalPrice { get; set; }

        [DataMember]
        public decimal DeliveryCost { get; set; }

        [DataMember]
        public decimal TaxAmount { get; set; }

        [DataMember]
        public string TaxRateGroupName { get; set; }
    }
}
