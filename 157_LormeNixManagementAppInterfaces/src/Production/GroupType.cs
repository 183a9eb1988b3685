using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.Production
{
    /// <summary>
    /// Serialized by name through EnumMember. Undefined is the default value.
    /// </summary>
    [DataContract]
    public enum GroupType
    {
        [EnumMember] Undefined,
        [EnumMember] Production,
        [EnumMember] Delivery,
        [EnumMember] Structure,
        // The production handlers (part 031): an invoice group, the kind they take where a query
        // names none (Unknown, the default value); appended.
        [EnumMember] Invoice,
        Unknown = Undefined,
        // The production job export of part 153: the design input groups of a structure and their
        // packing groups (appended, each its own value).
        [EnumMember] DesignInputGroup = Invoice + 1,
        [EnumMember] DesignInputPackingGroup
    }
}
