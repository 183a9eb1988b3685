/*
 * Associates a structure, by its 64-bit id, with a reference string from a third party.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.JobCreation
{
    [DataContract]
    public sealed class ThirdPartyReferenceData
    {
        [DataMember]
        public Int64 StructureId { get; set; }

        [DataMember]
        public String ThirdPartyReference { get; set; }
    }
}
