/*
 * Optional component cost totals for labor, lumber and plates; each is nullable, so an absent
 * total stays distinct from a zero one.
 */
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.ExternalAction
{
    [DataContract]
    public class StructureProperties
    {
        [DataMember]
        public decimal? TotalComponentLaborCost { get; set; }

        [DataMember]
        public decimal? TotalComponentLumberCost { get; set; }

        [DataMember]
        public decimal? TotalComponentPlateCost { get; set; }
    }
}
