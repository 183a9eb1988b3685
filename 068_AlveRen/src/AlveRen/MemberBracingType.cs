/*
 * Lists the bracing choices for a member, with protobuf-net contract names and fixed wire values 0
 * through 5.
 */
using ProtoBuf;

namespace AlveRen
{
    [ProtoContract(Name = @"MemberBracingType")]
    public enum MemberBracingType
    {

        /// <summary>
        /// The number in each attribute is what gets encoded, so changing one would misread stored
        /// data.
        /// </summary>
        [ProtoEnum(Name = @"BRACED_AT_ALL_SUPPORTS", Value = 0)]
        BRACED_AT_ALL_SUPPORTS = 0,

        [ProtoEnum(Name = @"FULLY_BRACED", Value = 1)]
        FULLY_BRACED = 1,

        [ProtoEnum(Name = @"BRACED_AT_MEMBER_ENDS", Value = 2)]
        BRACED_AT_MEMBER_ENDS = 2,

        [ProtoEnum(Name = @"SPECIFY_UNBRACED_LENGTH", Value = 3)]
        SPECIFY_UNBRACED_LENGTH = 3,

        [ProtoEnum(Name = @"FULLY_UNBRACED", Value = 4)]
        FULLY_UNBRACED = 4,

        [ProtoEnum(Name = @"BRACED_AT_BEARING_POINT", Value = 5)]
        BRACED_AT_BEARING_POINT = 5
    }
}
