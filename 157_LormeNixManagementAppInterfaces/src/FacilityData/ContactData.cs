/*
 * Contact person: the PersonData name, phone and address fields plus a Guid, contact name, job
 * title and a flag marking the main contact.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.FacilityData
{
    [DataContract]
    public sealed class ContactData : PersonData
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public String ContactName { get; set; }

        [DataMember]
        public String JobTitle { get; set; }

        [DataMember]
        public Boolean IsMainContact { get; set; }
    }
}
