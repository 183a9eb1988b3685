/*
 * Pairs a factor identifier with a numeric value and an optional byte-array GUID as a protobuf-net
 * message. FactorNameEnum lists identifiers in two ranges, 0 to 14 and 100 to 137, and each
 * member's number is what goes on the wire, so renumbering a member changes how stored data reads
 * back. The value field starts at the same large number given in its DefaultValue, so that number
 * is skipped when writing and restored by the initializer when reading. A message without field 2
 * therefore yields that number rather than 0.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace RenteVio
{
    [ProtoContract()]
    [Serializable]
    public class FactorDO : IExtensible
    {
        /// <summary>
        /// In every member that sets Name and Value in ProtoEnum, the Value equals the C# number,
        /// so wire and in-memory numbers coincide for each member.
        /// </summary>
        [ProtoContract()]
        public enum FactorNameEnum
        {
            [ProtoEnum]
            LOAD_DURATION_FACTOR = 0,
            [ProtoEnum]
            WET_SERVICE_FACTOR = 1,
            [ProtoEnum]
            TEMPERATURE_FACTOR = 2,
            [ProtoEnum]
            STABILITY_FACTOR = 3,
            [ProtoEnum]
            SIZE_FACTOR = 4,
            [ProtoEnum]
            VOLUMN_FACTOR = 5,
            [ProtoEnum]
            FLAT_USE_FACTOR = 6,
            [ProtoEnum]
            INCISING_FACTOR = 7,
            [ProtoEnum]
            REPETITIVE_MEMBER_FACTOR = 8,
            [ProtoEnum]
            COLUMN_STABILITY_FACTOR = 9,
            [ProtoEnum]
            BEARING_AERA_FACTOR = 10,
            [ProtoEnum]
            NOTCH_BEVEL_FACTOR = 11,
            [ProtoEnum]
            HOLE_SHEAR_FACTOR = 12,
            [ProtoEnum]
            HOLE_MOMENT_FACTOR = 13,
            [ProtoEnum]
            CURVATURE_FACTOR = 14,
            /// <summary>
            /// Numbering restarts at 100 after CURVATURE_FACTOR, leaving 15 to 99 unassigned. New
            /// members can take numbers from that gap or above 137 without disturbing existing
            /// ones.
            /// </summary>
            [ProtoEnum]
            UNBRACED_LENGTH = 100,
            [ProtoEnum]
            LTB_CONNECTION_STATUS = 101,
            [ProtoEnum(Name = @"RF_tr_sn_bb", Value = 102)]
            RF_tr_sn_bb = 102,
            [global::ProtoBuf.ProtoEnum(Name = @"ADJUSTINGFACTOR", Value = 103)]
            ADJUSTINGFACTOR = 103,
            [global::ProtoBuf.ProtoEnum(Name = @"BEARINGFACTOR", Value = 104)]
            BEARINGFACTOR = 104,
            [global::ProtoBuf.ProtoEnum(Name = @"BearingArea", Value = 105)]
            BearingArea = 105,
            [global::ProtoBuf.ProtoEnum(Name = @"CD", Value = 106)]
            CD = 106,
            [global::ProtoBuf.ProtoEnum(Name = @"CF", Value = 107)]
            CF = 107,
            [global::ProtoBuf.ProtoEnum(Name = @"CI", Value = 108)]
            CI = 108,
            [global::ProtoBuf.ProtoEnum(Name = @"CM", Value = 109)]
            CM = 109,
            [global::ProtoBuf.ProtoEnum(Name = @"CP", Value = 110)]
            CP = 110,
            [global::ProtoBuf.ProtoEnum(Name = @"CR", Value = 111)]
            CR = 111,
            [global::ProtoBuf.ProtoEnum(Name = @"CT", Value = 112)]
            CT = 112,
            [global::ProtoBuf.ProtoEnum(Name = @"CV", Value = 113)]
            CV = 113,
            [global::ProtoBuf.ProtoEnum(Name = @"ColumnStability", Value = 114)]
            ColumnStability = 114,
            [global::ProtoBuf.ProtoEnum(Name = @"ConversionType", Value = 115)]
            ConversionType = 115,
            [global::ProtoBuf.ProtoEnum(Name = @"Curvature", Value = 116)]
            Curvature = 116,
            [global::ProtoBuf.ProtoEnum(Name = @"DOWNGAGEFACTOR", Value = 117)]
            DOWNGAGEFACTOR = 117,
            [global::ProtoBuf.ProtoEnum(Name = @"FlatUse", Value = 118)]
            FlatUse = 118,
            [global::ProtoBuf.ProtoEnum(Name = @"FormTypeados", Value = 119)]
            FormTypeados = 119,
            [global::ProtoBuf.ProtoEnum(Name = @"INSTALLFACTOR", Value = 120)]
            INSTALLFACTOR = 120,
            [global::ProtoBuf.ProtoEnum(Name = @"Incising", Value = 121)]
            Incising = 121,
            [global::ProtoBuf.ProtoEnum(Name = @"LIVEDEFLECTFACTOR", Value = 122)]
            LIVEDEFLECTFACTOR = 122,
            [global::ProtoBuf.ProtoEnum(Name = @"LIve", Value = 123)]
            LIve = 123,
            [global::ProtoBuf.ProtoEnum(Name = @"MAXDEFLECT", Value = 124)]
            MAXDEFLECT = 124,
            [global::ProtoBuf.ProtoEnum(Name = @"MOMENTFACTOR", Value = 125)]
            MOMENTFACTOR = 125,
            [global::ProtoBuf.ProtoEnum(Name = @"NotchBevel", Value = 126)]
            NotchBevel = 126,
            [global::ProtoBuf.ProtoEnum(Name = @"Repetitive", Value = 127)]
            Repetitive = 127,
            [global::ProtoBuf.ProtoEnum(Name = @"SHEARFACTOR", Value = 128)]
            SHEARFACTOR = 128,
            [global::ProtoBuf.ProtoEnum(Name = @"SHEARREACTIONFACTOR", Value = 129)]
            SHEARREACTIONFACTOR = 129,
            [global::ProtoBuf.ProtoEnum(Name = @"Size", Value = 130)]
            Size = 130,
            [global::ProtoBuf.ProtoEnum(Name = @"Stabilizingy", Value = 131)]
            Stabilizingy = 131,
            [global::ProtoBuf.ProtoEnum(Name = @"TEMP_INCREASE_FACTOR", Value = 132)]
            TEMP_INCREASE_FACTOR = 132,
            [global::ProtoBuf.ProtoEnum(Name = @"TOTALDEFLECTFACTOR", Value = 133)]
            TOTALDEFLECTFACTOR = 133,
            [global::ProtoBuf.ProtoEnum(Name = @"Temperature", Value = 134)]
            Temperature = 134,
            [global::ProtoBuf.ProtoEnum(Name = @"VERTICALDIM", Value = 135)]
            VERTICALDIM = 135,
            [global::ProtoBuf.ProtoEnum(Name = @"Volume", Value = 136)]
            Volume = 136,
            [global::ProtoBuf.ProtoEnum(Name = @"Wet", Value = 137)]
            Wet = 137
        }
        /// <summary>
        /// Has no initializer, so it starts as LOAD_DURATION_FACTOR (0), which the DefaultValue
        /// matches. An instance holding that factor leaves field 1 out entirely when written.
        /// </summary>
        private FactorNameEnum _factorName;
        [ProtoMember(1), DefaultValue(FactorNameEnum.LOAD_DURATION_FACTOR)]
        public FactorNameEnum factorName
        {
            get { return _factorName; }
            set { _factorName = value; }
        }
        /// <summary>
        /// The initializer and the DefaultValue must hold the same number. protobuf-net leaves out
        /// a value equal to the DefaultValue, and on reading the field keeps its initial value, so
        /// a mismatch would turn an unchanged value into a different one after a round trip.
        /// </summary>
        private double _value = 1.8446744073709552E+19;
        [ProtoMember(2), DefaultValue(1.8446744073709552E+19)]
        public double value
        {
            get { return _value; }
            set { _value = value; }
        }
        /// <summary>
        /// Starts null, which is also the declared default, so an absent GUID writes nothing. The
        /// setter stores the given array reference, so later changes to that array show through
        /// this property.
        /// </summary>
        private byte[] _GUID;
        [ProtoMember(3), DefaultValue(null)]
        public byte[] GUID
        {
            get { return _GUID; }
            set { _GUID = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
