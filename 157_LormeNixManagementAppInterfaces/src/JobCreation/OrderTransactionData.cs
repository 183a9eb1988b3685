/*
 * Data contract describing an order transaction: its ids and names, the project, customer,
 * salesperson and status, user-defined values, structures, assigned contacts, facility Guids, and
 * site references such as lot and subdivision. The customer and salesperson types come from the
 * FacilityData namespace.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.ManagementApp.Interfaces.FacilityData;

namespace LormeNix.ManagementApp.Interfaces.JobCreation
{
    [DataContract]
    public class OrderTransactionData
    {
        [DataMember]
        public long TransactionId { get; set; }

        [DataMember]
        public string TransactionReference { get; set; }

        [DataMember]
        public string TransactionName { get; set; }

        [DataMember]
        public long ProjectId { get; set; }

        [DataMember]
        public CompanyProfileData Customer { get; set; }

        [DataMember]
        public EmployeeData SalesPerson { get; set; }

        [DataMember]
        public OrderTransactionStatusData TransactionStatus { get; set; }

        /// <summary>
        /// Array members are null, not empty, when never set or when absent from serialized data,
        /// so readers must check before looping.
        /// </summary>
        [DataMember]
        public UserDefinedValueData[] UserDefinedValues { get; set; }

        [DataMember]
        public StructureData[] Structures { get; set; }

        [DataMember]
        public string PlanName { get; set; }

        [DataMember]
        public AssignedContactData[] AssignedContacts { get; set; }

        /// <summary>
        /// Design, manufacturing and shipping facilities are three independent Guids, and each one
        /// is Guid.Empty when unset.
        /// </summary>
        [DataMember]
        public Guid DesignFacilityId { get; set; }

        [DataMember]
        public Guid ManufacturingFacilityId { get; set; }

        [DataMember]
        public Guid ShippingFacilityId { get; set; }

        [DataMember]
        public string PurchaseOrderNumber { get; set; }

        [DataMember]
        public string LotNumber { get; set; }

        [DataMember]
        public string Subdivision { get; set; }
    }
}
