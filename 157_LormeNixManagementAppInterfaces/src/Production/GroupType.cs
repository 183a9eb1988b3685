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
        Unknown = Undefined
    }
}
