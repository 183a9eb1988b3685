/*
 * Sealed contract linking an organization name to a Guid; CompanyProfileData embeds one as its
 * configuration block.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.FacilityData
{
    [DataContract]
    public sealed class CompanyConfigurationBlockData
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public String OrganizationName { get; set; }
    }
}
