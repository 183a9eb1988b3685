/*
 * Holds a sheathing thickness, a cost and an ocs value as doubles plus a GUID byte array,
 * serialized by protobuf-net under fields 1 to 3 and 100. Doubles equal to 0 and a null GUID are
 * left off the wire.
 */
using ProtoBuf;
using System;

namespace AlveRen
{
    [Serializable, ProtoContract(Name = @"FloorSheating")]
    public class FloorSheating : global::ProtoBuf.IExtensible
    {
        private double _dSheatingThickness = default(double);
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"dSheatingThickness", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double dSheatingThickness
        {
            get { return _dSheatingThickness; }
            set { _dSheatingThickness = value; }
        }
        private double _cost = default(double);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"cost", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double cost
        {
            get { return _cost; }
            set { _cost = value; }
        }
        /// <summary>
        /// Unlike FloorContainerResult, where ocs is a string, ocs here is a double, so the two
        /// fields are not interchangeable.
        /// </summary>
        private double _ocs = default(double);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"ocs", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double ocs
        {
            get { return _ocs; }
            set { _ocs = value; }
        }

        /// <summary>
        /// Field 100 with wire type 2 gives tag 802 ((100 &lt;&lt; 3) | 2), which takes two varint
        /// bytes because it exceeds 127, and a null array writes nothing.
        /// </summary>
        private byte[] _GUID;
        [global::ProtoBuf.ProtoMember(100, IsRequired = false, Name = @"GUID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public byte[] GUID
        {
            get { return _GUID; }
            set { _GUID = value; }
        }

        /// <summary>
        /// This holder is created lazily to keep fields the class does not declare, so they survive
        /// a read followed by a write.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
