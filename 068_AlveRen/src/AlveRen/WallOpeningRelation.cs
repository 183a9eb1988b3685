/*
 * Defines the WallOpeningRelation protobuf-net message, which links to another opening through a
 * byte-array reference and describes the link with three nested enums for neighbor kind, header
 * kind and status. Status is the only member whose default is not the enum's zero value. Its
 * initializer and DefaultValue both use RS_SLAVE, so that value is omitted when writing and
 * restored on reading. Unknown fields round-trip through the extension object.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace AlveRen
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"WallOpeningRelation")]
    public partial class WallOpeningRelation : global::ProtoBuf.IExtensible
    {
        public WallOpeningRelation() {}

        /// <summary>
        /// Nested enum, so outside code names it as WallOpeningRelation.RelationHeader. The numeric
        /// ProtoEnum values are what the wire stores.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name=@"RelationHeader")]
        public enum RelationHeader
        {

            [global::ProtoBuf.ProtoEnum(Name=@"RH_NONE", Value=0)]
            RH_NONE = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"RH_SLOPE", Value=1)]
            RH_SLOPE = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"RH_MERGED", Value=2)]
            RH_MERGED = 2
        }

        [global::ProtoBuf.ProtoContract(Name=@"RelationNeighbor")]
        public enum RelationNeighbor
        {

            [global::ProtoBuf.ProtoEnum(Name=@"RN_NONE", Value=0)]
            RN_NONE = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"RN_STACKED", Value=1)]
            RN_STACKED = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"RN_SHARED_LEFTKING", Value=2)]
            RN_SHARED_LEFTKING = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"RN_SHARED_RIGHTKING", Value=3)]
            RN_SHARED_RIGHTKING = 3
        }

        /// <summary>
        /// RS_MASTER is 0 and RS_SLAVE is 1, but the status member defaults to RS_SLAVE.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name=@"RelationStatus")]
        public enum RelationStatus
        {

            [global::ProtoBuf.ProtoEnum(Name=@"RS_MASTER", Value=0)]
            RS_MASTER = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"RS_SLAVE", Value=1)]
            RS_SLAVE = 1
        }

        private byte[] _otherOpening;
        /// <summary>
        /// Null by default and not written while null. The code does not check that the bytes match
        /// any particular opening.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"otherOpening", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(byte[]))]
        public byte[] otherOpening
        {
            get { return _otherOpening; }
            set { _otherOpening = value; }
        }

        private RelationNeighbor _neighbor;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"neighbor", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(RelationNeighbor.RN_NONE)]
        public RelationNeighbor neighbor
        {
            get { return _neighbor; }
            set { _neighbor = value; }
        }

        private RelationHeader _header;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"header", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(RelationHeader.RH_NONE)]
        public RelationHeader header
        {
            get { return _header; }
            set { _header = value; }
        }

        /// <summary>
        /// The default is RS_SLAVE (1). Example: a master relation writes field 4 = 0 explicitly,
        /// while a slave relation writes nothing and still reads back as RS_SLAVE.
        /// </summary>
        private RelationStatus _status = RelationStatus.RS_SLAVE;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(RelationStatus.RS_SLAVE)]
        public RelationStatus status
        {
            get { return _status; }
            set { _status = value; }
        }

        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
