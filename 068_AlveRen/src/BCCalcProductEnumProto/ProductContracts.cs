/*
 * This file declares four protobuf-net enums for locale, inventory scheme, product class and
 * product status. Each starts with a 0 member that stands for none or not applicable, so a field
 * of any of these types that is never set reads as that member. Numbers are written on the wire,
 * so they must stay fixed when members are added.
 */
using BCCalcProductEnumProto;

namespace BCCalcProductEnumProto
{
    /// <summary>
    /// The values are 0 to 4. LT_ and k-prefixed members share one number space and are distinct
    /// values.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"BCLocaleType")]
    public enum BCLocaleType
    {
        [global::ProtoBuf.ProtoEnum(Name = @"LT_None", Value = 0)]
        LT_None = 0,
        [global::ProtoBuf.ProtoEnum(Name = @"LT_UnitedStates", Value = 1)]
        LT_UnitedStates = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"LT_Canada", Value = 2)]
        LT_Canada = 2,
        [global::ProtoBuf.ProtoEnum(Name = @"kEuroCodeName", Value = 3)]
        kEuroCodeName = 3,
        [global::ProtoBuf.ProtoEnum(Name = @"kUscodeName", Value = 4)]
        kUscodeName = 4
    }

    [global::ProtoBuf.ProtoContract(Name = @"BCInventorySchemeType")]
    public enum BCInventorySchemeType
    {
        [global::ProtoBuf.ProtoEnum(Name = @"IST_None", Value = 0)]
        IST_None = 0,
        [global::ProtoBuf.ProtoEnum(Name = @"IST_All", Value = 1)]
        IST_All = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"IST_Northeast", Value = 2)]
        IST_Northeast = 2,
        [global::ProtoBuf.ProtoEnum(Name = @"IST_Southeast", Value = 3)]
        IST_Southeast = 3,
        [global::ProtoBuf.ProtoEnum(Name = @"IST_West", Value = 4)]
        IST_West = 4,
        [global::ProtoBuf.ProtoEnum(Name = @"IST_East", Value = 5)]
        IST_East = 5
    }

    /// <summary>
    /// The values run from 0 to 5. PCT_None (0) is what an unset field holds.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"BCProductClassType")]
    public enum BCProductClassType
    {
        [global::ProtoBuf.ProtoEnum(Name = @"PCT_None", Value = 0)]
        PCT_None = 0,
        [global::ProtoBuf.ProtoEnum(Name = @"PCT_IJoist", Value = 1)]
        PCT_IJoist = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"PCT_VERSALAM", Value = 2)]
        PCT_VERSALAM = 2,
        [global::ProtoBuf.ProtoEnum(Name = @"PCT_GLULAM", Value = 3)]
        PCT_GLULAM = 3,
        [global::ProtoBuf.ProtoEnum(Name = @"PCT_OSB", Value = 4)]
        PCT_OSB = 4,
        [global::ProtoBuf.ProtoEnum(Name = @"PCT_SolidSawn", Value = 5)]
        PCT_SolidSawn = 5
    }

    /// <summary>
    /// The values run from 0 to 3. PS_NotApplicable (0) is the default for an unset field.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"BCProductStatus")]
    public enum BCProductStatus
    {
        [global::ProtoBuf.ProtoEnum(Name = @"PS_NotApplicable", Value = 0)]
        PS_NotApplicable = 0,
        [global::ProtoBuf.ProtoEnum(Name = @"PS_Available", Value = 1)]
        PS_Available = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"PS_Discontinued", Value = 2)]
        PS_Discontinued = 2,
        [global::ProtoBuf.ProtoEnum(Name = @"PS_Obsolete", Value = 3)]
        PS_Obsolete = 3
    }
}
