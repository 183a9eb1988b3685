/*
 * Phone number split into area code, number and extension, all kept as strings; shared by person
 * and company contracts.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.FacilityData
{
    [DataContract]
    public sealed class PhoneNumberData
    {
        [DataMember]
        public String AreaCode { get; set; }

        [DataMember]
        public String PhoneNumber { get; set; }

        [DataMember]
        public String Extension { get; set; }
    }
}
