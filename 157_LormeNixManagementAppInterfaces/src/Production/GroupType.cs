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
        [EnumMember] Structure
    }
}
