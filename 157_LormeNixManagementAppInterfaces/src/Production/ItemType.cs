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
        [EnumMember] Service,
        // The production job export of part 153: a truss item of the export (as designed, or
        // converted from the design inputs), the material items converted as designed or merged,
        // and the material the conversion ignored; appended.
        [EnumMember] Truss,
        [EnumMember] ConvertedTruss,
        [EnumMember] ConvertedAsDesignedMaterial,
        [EnumMember] ConvertedMergedMaterial,
        [EnumMember] IgnoredMaterial
    }

}
