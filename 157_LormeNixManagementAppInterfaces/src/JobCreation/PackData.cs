/*
 * Job-creation pack contract with an id, a parent id, a reference and an array of Production
 * ItemData reached through the Prod alias.
 */
using System.Runtime.Serialization;
using  Prod = LormeNix.ManagementApp.Interfaces.Production;

namespace LormeNix.ManagementApp.Interfaces.JobCreation
{
    [DataContract]
    public class PackData
    {
        [DataMember]
        public long Id { get; set; }

        [DataMember]
        public long ParentId { get; set; }

        [DataMember]
        public string Reference { get; set; }

        [DataMember]
        public Prod.ItemData[] Items { get; set; }
    }
}
