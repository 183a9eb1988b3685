/*
 * Defines a protobuf-net message for one floor with six values: a natural frequency and a
 * location, a linked copy of each, and two ratings taken from nested enums. Every member is
 * optional and has a DefaultValue, so protobuf-net leaves out any member equal to its default, and
 * a reader cannot tell a written default from an absent field. The binary form holds the
 * ProtoMember tag numbers and the ProtoEnum Value numbers, not the names, so these numbers must
 * stay fixed.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace RenteVio
{
    [Serializable]
    [ProtoContract(Name=@"FloorValue")]
    public class FloorValue : ProtoBuf.IExtensible
    {
        /// <summary>
        /// Wire values run from -3 to 7 with no gaps; enums are written as int32 varints, so each
        /// negative member takes ten bytes while 0 to 7 take one.
        /// </summary>
        [ProtoContract(Name=@"SheathingEnum")]
        public enum SheathingEnum
        {
            [ProtoEnum(Name=@"THICKNESS_LARGE_OCS", Value=-3)]
            THICKNESS_LARGE_OCS = -3,
            [ProtoEnum(Name=@"THICKNESS_UNKNOWN", Value=-2)]
            THICKNESS_UNKNOWN = -2,
            [ProtoEnum(Name=@"THICKNESS_THIN", Value=-1)]
            THICKNESS_THIN = -1,
            [ProtoEnum(Name=@"THICKNESS_CODE", Value=0)]
            THICKNESS_CODE = 0,
            [ProtoEnum(Name=@"THICKNESS_GOOD", Value=1)]
            THICKNESS_GOOD = 1,
            [ProtoEnum(Name=@"THICKNESS_BETTER", Value=2)]
            THICKNESS_BETTER = 2,
            [ProtoEnum(Name=@"THICKNESS_BEST", Value=3)]
            THICKNESS_BEST = 3,
            /// <summary>
            /// From here the attributes use the global:: prefix, which resolves to the same
            /// ProtoBuf namespace, so these members encode like the ones above.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"CODE_MINIMUM", Value=4)]
            CODE_MINIMUM = 4,
            [global::ProtoBuf.ProtoEnum(Name=@"ENHANCED", Value=5)]
            ENHANCED = 5,
            [global::ProtoBuf.ProtoEnum(Name=@"PREMIUM", Value=6)]
            PREMIUM = 6,
            [global::ProtoBuf.ProtoEnum(Name=@"STANDARD", Value=7)]
            STANDARD = 7
        }

        /// <summary>
        /// No member has the value 0, so default(FrequencyEnum) is not a named value; the field
        /// initializer below gives each new object BUCKET_STANDARD (1) instead.
        /// </summary>
        [ProtoContract(Name=@"FrequencyEnum")]
        public enum FrequencyEnum
        {
            [ProtoEnum(Name=@"BUCKET_STANDARD", Value=1)]
            BUCKET_STANDARD = 1,
            [ProtoEnum(Name=@"BUCKET_ENHANCED", Value=2)]
            BUCKET_ENHANCED = 2,
            [ProtoEnum(Name=@"BUCKET_PREMIUM", Value=3)]
            BUCKET_PREMIUM = 3,
        }

        /// <summary>
        /// All three wire values are negative, from -100 to -98, so each one written costs ten
        /// bytes as a varint.
        /// </summary>
        [ProtoContract(Name=@"LinkedEnum")]
        public enum LinkedEnum
        {
            [ProtoEnum(Name=@"LINKED_NOT_DONE", Value=-100)]
            LINKED_NOT_DONE = -100,
            [ProtoEnum(Name=@"LINKED_SOLUTIONS", Value=-99)]
            LINKED_SOLUTIONS = -99,
            [ProtoEnum(Name=@"LINKED_ALGORITHM", Value=-98)]
            LINKED_ALGORITHM = -98,
        }

        private double _naturalFrequency;
        /// <summary>
        /// This initializer must match the DefaultValue on sheathingRating. A value equal to the
        /// default is not written, and the reader keeps whatever the initializer set, so any
        /// mismatch would change an omitted THICKNESS_LARGE_OCS after a round trip.
        /// </summary>
        private SheathingEnum _sheathingRating = SheathingEnum.THICKNESS_LARGE_OCS;
        private FrequencyEnum _frequencyRating = FrequencyEnum.BUCKET_STANDARD;
        private double _location;
        private double _naturalFrequencyLinked;
        private double _locationLinked;
        /// <summary>
        /// Holds fields this contract does not map; it stays null until GetExtensionObject is
        /// called with createIfMissing true.
        /// </summary>
        private IExtension extensionObject;

        public FloorValue() {
        }

        /// <summary>
        /// naturalFrequency
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name=@"naturalFrequency", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double naturalFrequency
        {
            get { return _naturalFrequency; }
            set { _naturalFrequency = value; }
        }
        
        /// <summary>
        /// Tag 2, encoded as a varint of the enum's int value, so THICKNESS_THIN (-1) costs ten
        /// bytes and THICKNESS_GOOD (1) costs one.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name=@"sheathingRating", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(SheathingEnum.THICKNESS_LARGE_OCS)]
        public SheathingEnum sheathingRating
        {
            get { return _sheathingRating; }
            set { _sheathingRating = value; }
        }
        
        /// <summary>
        /// frequencyRating
        /// </summary>
        [ProtoMember(3, IsRequired = false, Name=@"frequencyRating", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(FrequencyEnum.BUCKET_STANDARD)]
        public FrequencyEnum frequencyRating
        {
            get { return _frequencyRating; }
            set { _frequencyRating = value; }
        }
        
        /// <summary>
        /// location
        /// </summary>
        [ProtoMember(4, IsRequired = false, Name=@"location", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double location
        {
            get { return _location; }
            set { _location = value; }
        }
        
        /// <summary>
        /// naturalFrequencyLinked
        /// </summary>
        [ProtoMember(5, IsRequired = false, Name=@"naturalFrequencyLinked", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double naturalFrequencyLinked
        {
            get { return _naturalFrequencyLinked; }
            set { _naturalFrequencyLinked = value; }
        }
        
        /// <summary>
        /// locationLinked
        /// </summary>
        [ProtoMember(6, IsRequired = false, Name=@"locationLinked", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double locationLinked
        {
            get { return _locationLinked; }
            set { _locationLinked = value; }
        }

        /// <summary>
        /// Explicit interface implementation, reachable only through IExtensible. With
        /// createIfMissing false it returns the current store, which may be null; with true it
        /// allocates the store first.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
