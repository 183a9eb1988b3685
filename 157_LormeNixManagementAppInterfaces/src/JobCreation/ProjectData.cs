/*
 * Project contract: numeric id, reference, name and site, category, address and facility, with its
 * order transactions and user-defined values; ProjectCustomData extends it.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.JobCreation
{
    [DataContract]
    public class ProjectData
    {
        [DataMember]
        public Int64 ProjectId { get; set; }

        [DataMember]
        public string ProjectReference { get; set; }

        [DataMember]
        public string ProjectName { get; set; }

        [DataMember]
        public string SiteName { get; set; }

        [DataMember]
        public Guid CategoryId { get; set; }

        /// <summary>
        /// Qualified with FacilityData because this file imports only System and
        /// System.Runtime.Serialization.
        /// </summary>
        [DataMember]
        public FacilityData.PostalAddressData PostalAddress { get; set; }

        [DataMember]
        public FacilityData.FacilityData Facility { get; set; }

        [DataMember]
        public OrderTransactionData[] OrderTransactions { get; set; }

        [DataMember]
        public UserDefinedValueData[] UserDefinedValues { get; set; }
    }
}
