using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.Production
{

    /// <summary>
    /// Item kinds sent in data contracts. Undefined is the default value, and members are
    /// serialized by name.
    /// </summary>
    [DataContract]
    public enum ItemType
    {
        [EnumMember] Undefined,
        [EnumMember]  RoofTruss,
        [EnumMember] FloorTruss,
        [EnumMember] WallPanel,
        [EnumMember] Individual,
        [EnumMember] Manual,
        [EnumMember] Composite,
        [EnumMember] Service
    }

}
