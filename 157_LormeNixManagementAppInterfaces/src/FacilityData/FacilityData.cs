/*
 * Facility identity made of Guid, name, alias and type; the class shares its name with its
 * namespace, so callers elsewhere write FacilityData.FacilityData.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.FacilityData
{
    [DataContract]
    public sealed class FacilityData
    {
        [DataMember]
        public Guid FacilityId { get; set; }

        [DataMember]
        public String FacilityName { get; set; }

        [DataMember]
        public FacilityType FacilityType { get; set; }

        [DataMember]
        public String FacilityAlias { get; set; }
    }
}
