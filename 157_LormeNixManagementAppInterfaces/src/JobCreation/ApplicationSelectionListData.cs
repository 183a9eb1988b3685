/*
 * Data contract for one selection-list entry: a Guid Id, a text Value, an int Order and the Guid
 * CategoryId it is filed under.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.JobCreation
{
    [DataContract]
    public class ApplicationSelectionListData
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public int Order { get; set; }

        [DataMember]
        public Guid CategoryId { get; set; }
    }
}
