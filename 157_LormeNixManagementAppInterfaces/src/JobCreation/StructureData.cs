/*
 * Structure contract: numeric id, reference and name, the 64-bit transaction id, an optional
 * delivery date, user-defined values, three facility ids, a category, and purchase order and
 * building consent numbers.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.JobCreation
{
    [DataContract]
    public class StructureData
    {
        [DataMember]
        public Int64 StructureId { get; set; }

        [DataMember]
        public string StructureReference { get; set; }

        [DataMember]
        public string StructureName { get; set; }

        [DataMember]
        public Int64 TransactionId { get; set; }

        [DataMember]
        public DateTime? DeliveryDate { get; set; }

        [DataMember]
        public UserDefinedValueData[] UserDefinedValues { get; set; }

        /// <summary>
        /// Plain Guids rather than nullable ones, so each facility id always serializes, defaulting
        /// to Guid.Empty when unset.
        /// </summary>
        [DataMember]
        public Guid DesignFacilityId { get; set; }

        [DataMember]
        public Guid ManufacturingFacilityId { get; set; }

        [DataMember]
        public Guid ShippingFacilityId { get; set; }

        [DataMember]
        public Guid CategoryId { get; set; }

        [DataMember]
        public string PurchaseOrderNumber { get; set; }

        [DataMember]
        public string BuildingConsentNumber { get; set; }
    }
}
