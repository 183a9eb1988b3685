/*
 * Extends the base structure contract with job name and number, tracking points, price, delivery
 * and tax totals, component cost properties, items, sets, and full design, manufacturing and
 * shipping facility records.
 */
using System.Runtime.Serialization;
using LormeNix.ManagementApp.Interfaces.FacilityData;
using LormeNix.ManagementApp.Interfaces.JobCreation;

namespace LormeNix.ManagementApp.Interfaces.ExternalAction
{
    [DataContract]
    public class StructureCustomData : StructureData
    {
        [DataMember]
        public string JobName { get; set; }

        [DataMember]
        public string JobNumber { get; set; }

        [DataMember]
        public TrackingPointDetail[] TrackingPoints { get; set; }

        [DataMember]
        public decimal TotalPrice { get; set; }

        [DataMember]
        public decimal DeliveryCost { get; set; }

        [DataMember]
        public decimal TaxAmount { get; set; }

        [DataMember]
        public string CategoryName { get; set; }

        [DataMember]
        public string SummaryNoteValue { get; set; }

        [DataMember]
        public StructureProperties StructureProperties { get; set; }

        [DataMember]
        public ItemCustomData[] Items { get; set; }

        /// <summary>
        /// Top-level sets of the structure; each may nest further sets through its SubSets.
        /// </summary>
        [DataMember]
        public SetCustomData[] Sets { get; set; }

        /// <summary>
        /// Full facility records that sit beside the Guid-only DesignFacilityId,
        /// ManufacturingFacilityId and ShippingFacilityId inherited from StructureData.
        /// </summary>
        [DataMember]
        public FacilityData.FacilityData DesignFacility { get; set; }

        [DataMember]
        public FacilityData.FacilityData ManufacturingFacility { get; set; }

        [DataMember]
        public FacilityData.FacilityData ShippingFacility { get; set; }
    }
}
