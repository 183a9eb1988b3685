using System;
using System.ComponentModel;
using ProtoBuf;

namespace RenteVio
{
    /// <summary>
    /// One named design factor with its value and an optional GUID byte array.
    /// </summary>
    [ProtoContract()]
    [Serializable]
    public class FactorDO : IExtensible
    {
        /// <summary>
        /// Values 100 and up are not factors in the 0-14 sense; they put other data in the same
        /// message. Numbers are wire values, so the misspelt names can be renamed freely but the
        /// numbers must stay.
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
            [ProtoEnum]
            UNBRACED_LENGTH = 100,
            [ProtoEnum]
            LTB_CONNECTION_STATUS = 101,
            [ProtoEnum(Name = @"RF_tr_sn_bb", Value = 102)]
            RF_tr_sn_bb = 102,
        }
        private FactorNameEnum _factorName;
        /// <summary>
        /// LOAD_DURATION_FACTOR is 0, so it is never sent and is also what an unset name reads as.
        /// </summary>
        [ProtoMember(1), DefaultValue(FactorNameEnum.LOAD_DURATION_FACTOR)]
        public FactorNameEnum factorName
        {
            get { return _factorName; }
            set { _factorName = value; }
        }
        /// <summary>
        /// The default is 2^64 (18446744073709551616) as a double, used here as the "no value"
        /// marker. Both the field initializer and DefaultValue must match, or an unset value would
        /// be written out or read back differently.
        /// </summary>
        private double _value = 1.8446744073709552E+19;
        [ProtoMember(2), DefaultValue(1.8446744073709552E+19)]
        public double value
        {
            get { return _value; }
            set { _value = value; }
        }
        /// <summary>
        /// Null when not sent; its length is not checked here.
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
