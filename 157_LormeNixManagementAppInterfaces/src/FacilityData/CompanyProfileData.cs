/*
 * Sealed company profile contract: names and identifiers, business email, website, phone, fax and
 * postal address built from the shared phone and address types, notes, an accounting system id, a
 * configuration block, contacts and profile types.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.FacilityData
{
    [DataContract]
    public sealed class CompanyProfileData
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public String Name { get; set; }

        [DataMember]
        public String AlternateName { get; set; }

        /// <summary>
        /// A string value, separate from the Guid Id above.
        /// </summary>
        [DataMember]
        public String CompanyId { get; set; }

        [DataMember]
        public String BusinessEmailAddress { get; set; }

        [DataMember]
        public String BusinessWebsiteAddress { get; set; }

        [DataMember]
        public PhoneNumberData BusinessPhoneNumber { get; set; }

        [DataMember]
        public PhoneNumberData BusinessFaxNumber { get; set; }

        [DataMember]
        public PostalAddressData BusinessPostalAddress { get; set; }

        [DataMember]
        public String Notes { get; set; }

        [DataMember]
        public String AccountingSystemId { get; set; }

        [DataMember]
        public CompanyConfigurationBlockData CompanyConfigurationBlock { get; set; }

        /// <summary>
        /// Each contact extends PersonData.
        /// </summary>
        [DataMember]
        public ContactData[] Contacts { get; set; }

        /// <summary>
        /// Fully qualified because the JobCreation namespace is not imported here.
        /// </summary>
        [DataMember]
        public LormeNix.ManagementApp.Interfaces.JobCreation.ApplicationSelectionListData[] CompanyProfileTypes { get; set; }
    }
}
