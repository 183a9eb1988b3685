/*
 * Holds five load-duration factors (snow, wind, roof live, live and dead) as a protobuf-net
 * message of floats. Each defaults to 0 and is omitted while 0, so an all-zero instance serializes
 * to nothing and reading an empty message gives all zeros. A reader cannot tell an unset factor
 * from one set to 0.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
namespace AlveRen
{
    [global::System.Serializable, ProtoContract(Name = @"LoadDurationFactorsInput")]
    public class LoadDurationFactorsInput : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// FixedSize writes the float as a 32-bit fixed field. A non-zero factor costs five bytes:
        /// one tag byte and four data bytes.
        /// </summary>
        private float _SnowLoadDuration = default(float);
        [ProtoMember(1, IsRequired = false, Name = @"SnowLoadDuration", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [DefaultValue(default(float))]
        public float SnowLoadDuration
        {
            get { return _SnowLoadDuration; }
            set { _SnowLoadDuration = value; }
        }

        private float _WindLoadDuration = default(float);
        [ProtoMember(2, IsRequired = false, Name = @"WindLoadDuration", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [DefaultValue(default(float))]
        public float WindLoadDuration
        {
            get { return _WindLoadDuration; }
            set { _WindLoadDuration = value; }
        }

        private float _RoofLiveLoadDuration = default(float);
        [ProtoMember(3, IsRequired = false, Name = @"RoofLiveLoadDuration", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [DefaultValue(default(float))]
        public float RoofLiveLoadDuration
        {
            get { return _RoofLiveLoadDuration; }
            set { _RoofLiveLoadDuration = value; }
        }

        private float _LiveLoadDuration = default(float);
        [ProtoMember(4, IsRequired = false, Name = @"LiveLoadDuration", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [DefaultValue(default(float))]
        public float LiveLoadDuration
        {
            get { return _LiveLoadDuration; }
            set { _LiveLoadDuration = value; }
        }


        /// <summary>
        /// Field numbers 1 to 5 follow declaration order. Adding a factor needs an unused number so
        /// that stored data stays readable.
        /// </summary>
        private float _DeadLoadDuration = default(float);
        [ProtoMember(5, IsRequired = false, Name = @"DeadLoadDuration", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [DefaultValue(default(float))]
        public float DeadLoadDuration
        {
            get { return _DeadLoadDuration; }
            set { _DeadLoadDuration = value; }
        }

        /// <summary>
        /// Keeps fields from the stream that this contract does not declare, so a read-then-write
        /// passes them through.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
