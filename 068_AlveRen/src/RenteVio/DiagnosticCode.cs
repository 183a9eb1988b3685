/*
 * This file declares DiagnosticCode as a protobuf-net enum. Values 0 to 2 are severity levels, and
 * values 3 and 4 name specific floor-system conditions in the same number space.
 */
using System.Xml.Serialization;
using RenteVio;


namespace RenteVio
{
    [global::ProtoBuf.ProtoContract(Name = @"DiagnosticCode")]
    public enum DiagnosticCode
    {
        [global::ProtoBuf.ProtoEnum(Name = @"DC_INFORMATIONAL", Value = 0)]
        DC_INFORMATIONAL = 0,
        [global::ProtoBuf.ProtoEnum(Name = @"DC_WARNING", Value = 1)]
        DC_WARNING = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"DC_ERROR", Value = 2)]
        DC_ERROR = 2,
        [global::ProtoBuf.ProtoEnum(Name=@"FloorSystem_RotationLimitExceeded", Value=3)]
        FloorSystem_RotationLimitExceeded = 3,
        [global::ProtoBuf.ProtoEnum(Name=@"FloorSystem_UnknownError", Value=4)]
        FloorSystem_UnknownError = 4,
    }
}
