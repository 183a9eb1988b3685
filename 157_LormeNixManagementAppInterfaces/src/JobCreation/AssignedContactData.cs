/*
 * Sealed data contract naming a contact by Guid, with a primary flag and a free-text role string.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.JobCreation
{
    [DataContract]
    public sealed class AssignedContactData
    {
        [DataMember]
        public Guid ContactId { get; set; }

        [DataMember]
        public bool IsPrimary { get; set; }

        [DataMember]
        public string Role { get; set; }
    }
}
