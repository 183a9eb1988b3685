/*
 * Data-contract bundle that groups an external action with its facility, trigger invocation,
 * project and group data into one serializable payload.
 */
using System.Runtime.Serialization;
using LormeNix.ManagementApp.Interfaces.Production;

namespace LormeNix.ManagementApp.Interfaces.ExternalAction
{
    [DataContract]
    public class CustomActionData
    {
        [DataMember]
        public ExternalActionData ExternalAction { get; set; }

        /// <summary>
        /// Qualified as FacilityData.FacilityData because the class shares its name with its
        /// namespace, which resolves here from the enclosing LormeNix.ManagementApp.Interfaces
        /// namespace.
        /// </summary>
        [DataMember]
        public FacilityData.FacilityData Facility { get; set; }

        [DataMember]
        public TriggerInvocationData TriggerInvocation { get; set; }

        [DataMember]
        public ProjectCustomData Project { get; set; }

        [DataMember]
        public GroupData[] ArrayOfGroupData { get; set; }
    }
}
