/*
 * Postal address with two street lines, city, state and postal code, all strings, reused by
 * persons, company profiles and projects.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.FacilityData
{
    [DataContract]
    public sealed class PostalAddressData
    {
        [DataMember]
        public String Street1 { get; set; }

        [DataMember]
        public String Street2 { get; set; }

        [DataMember]
        public String City { get; set; }

        [DataMember]
        public String State { get; set; }

        [DataMember]
        public String PostalCode { get; set; }
    }
}
