/*
 * Lists where a load came from as integers 0 through 8, serialized by protobuf-net by number.
 * Because 0 is ORIGINAL_SELF_WEIGHT, default(LoadSourceTypeEnum) and any unset field of this type
 * read as that member.
 */
namespace AlveRen {
  using global::System;

  [global::ProtoBuf.ProtoContract(Name = @"LoadSourceTypeEnum")]
  public enum LoadSourceTypeEnum {
    [global::ProtoBuf.ProtoEnum(Name = @"ORIGINAL_SELF_WEIGHT", Value = 0)]
    ORIGINAL_SELF_WEIGHT = 0,
    /// <summary>
    /// Identifiers and attribute Names keep their spelling as written; changing a Name changes the
    /// contract name, while wire data carries only the Value.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name = @"ORIGINALY_APPLIED", Value = 1)]
    ORIGINALY_APPLIED = 1,
    [global::ProtoBuf.ProtoEnum(Name = @"TRANSFERED_WITHIN_FLOOR", Value = 2)]
    TRANSFERED_WITHIN_FLOOR = 2,
    [global::ProtoBuf.ProtoEnum(Name = @"CARRIED_DOWN_FROM_ABOVE", Value = 3)]
    CARRIED_DOWN_FROM_ABOVE = 3,
    [global::ProtoBuf.ProtoEnum(Name = @"COMPUTED_AS_REACTION", Value = 4)]
    COMPUTED_AS_REACTION = 4,
    [global::ProtoBuf.ProtoEnum(Name = @"AUTOMATIC_HOLE_LOAD", Value = 5)]
    AUTOMATIC_HOLE_LOAD = 5,
    [global::ProtoBuf.ProtoEnum(Name=@"ASTM", Value=6)]
    ASTM = 6,
    [global::ProtoBuf.ProtoEnum(Name=@"TRANSFER", Value=7)]
    TRANSFER = 7,
    [global::ProtoBuf.ProtoEnum(Name=@"USER_DEFINED", Value=8)]
    USER_DEFINED = 8,
  }
}
