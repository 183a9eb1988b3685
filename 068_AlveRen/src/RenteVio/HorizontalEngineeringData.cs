/*
 * Defines two protobuf-net messages. The first holds eight optional doubles on tags 1 to 8 plus a
 * repeated list of the second type on tag 100. The second, AdditionalBearing, records three
 * lengths and two enum classifications. Any double equal to 0 is left out when encoding, so a
 * reader sees 0 both for a written zero and for a missing field. The list has no setter, so
 * protobuf-net decodes each repeated entry into the list the object already owns. Both types keep
 * unrecognised fields in an extension store, so they survive a decode and re-encode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace RenteVio
{
    /// <summary>
    /// Horizontal Engineering Data
    /// </summary>
    [Serializable]
    [ProtoContract(Name=@"HorizontalEngineeringData")]
    public class HorizontalEngineeringData : ProtoBuf.IExtensible
    {
        private double _mE;
        private double _K;
        private double _EI;
        private double _EIc;
        private double _Exx05;
        private double _moment;
        private double _shear;
        private double _Fc;

        /// <summary>
        /// Created once and readonly, so callers and the serializer share this one list. Decoding
        /// into an object that already holds items appends to them rather than replacing them.
        /// </summary>
        private readonly System.Collections.Generic.List<AdditionalBearing> _additionalBearingColl = new System.Collections.Generic.List<AdditionalBearing> ();
        private ProtoBuf.IExtension extensionObject;

        public HorizontalEngineeringData() {
        }
        
        /// <summary>
        /// Tags 1 to 8 are the binary identity of these doubles. Renaming a property keeps old data
        /// readable; changing its number does not.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name=@"mE", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double mE
        {
            get { return _mE; }
            set { _mE = value; }
        }
        
        [ProtoMember(2, IsRequired = false, Name=@"K", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double K
        {
            get { return _K; }
            set { _K = value; }
        }
        
        [ProtoMember(3, IsRequired = false, Name=@"EI", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double EI
        {
            get { return _EI; }
            set { _EI = value; }
        }
        
        [ProtoMember(4, IsRequired = false, Name=@"EIc", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double EIc
        {
            get { return _EIc; }
            set { _EIc = value; }
        }
        
        [ProtoMember(5, IsRequired = false, Name=@"Exx05", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double Exx05
        {
            get { return _Exx05; }
            set { _Exx05 = value; }
        }
        
        [ProtoMember(6, IsRequired = false, Name=@"moment", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double moment
        {
            get { return _moment; }
            set { _moment = value; }
        }
        
        [ProtoMember(7, IsRequired = false, Name=@"shear", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double shear
        {
            get { return _shear; }
            set { _shear = value; }
        }
        
        [ProtoMember(8, IsRequired = false, Name=@"Fc", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double Fc
        {
            get { return _Fc; }
            set { _Fc = value; }
        }
        
        /// <summary>
        /// Tag 100, with 9 to 99 unused in this message. An empty list writes nothing, and each
        /// entry is encoded as a nested AdditionalBearing message.
        /// </summary>
        [ProtoMember(100, Name=@"additionalBearingColl", DataFormat = ProtoBuf.DataFormat.Default)]
        public List<AdditionalBearing> additionalBearingColl {
            get { return _additionalBearingColl; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Additional bearing
    /// </summary>
    [Serializable]
    [ProtoContract(Name=@"AdditionalBearing")]
    public class AdditionalBearing : ProtoBuf.IExtensible
    {
        private double _length;
        private double _lengthNoWS;
        private double _lengthWithWS;
        /// <summary>
        /// The initializer and the DefaultValue on complianceType both name CANTREINF and must stay
        /// equal. A value equal to the default is not written, and the reader falls back to this
        /// initializer.
        /// </summary>
        private ControlValueDO.ComplianceTypeEnum _complianceType = ControlValueDO.ComplianceTypeEnum.CANTREINF;

        /// <summary>
        /// Values 0 to 5 are fixed on the wire. The upper-case and mixed-case members are distinct
        /// values, so MAXIMUMLENGTH (2) and Maximum (3) do not compare equal.
        /// </summary>
        [ProtoContract(Name=@"BearingLengthTypeEnum")]
        public enum BearingLengthTypeEnum
        {
            [ProtoEnum(Name=@"MINIMUMLENGTH", Value=0)]
            MINIMUMLENGTH = 0,
            [ProtoEnum(Name=@"INTERPOLATEDLENGTH", Value=1)]
            INTERPOLATEDLENGTH = 1,
            [ProtoEnum(Name = @"MAXIMUMLENGTH", Value = 2)]
            MAXIMUMLENGTH = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"Maximum", Value=3)]
            Maximum = 3,
            [global::ProtoBuf.ProtoEnum(Name=@"Minimum", Value=4)]
            Minimum = 4,
            [global::ProtoBuf.ProtoEnum(Name=@"NotSet", Value=5)]
            NotSet = 5
        }

        /// <summary>
        /// MINIMUMLENGTH is 0, the same as default(BearingLengthTypeEnum), so an unset type and an
        /// explicitly chosen MINIMUMLENGTH look alike after a round trip. NotSet (5) differs from
        /// the default, so it is written when chosen.
        /// </summary>
        private BearingLengthTypeEnum _bearingLengthType = BearingLengthTypeEnum.MINIMUMLENGTH;
        private ProtoBuf.IExtension extensionObject;

        public AdditionalBearing() {
        }
        
        [ProtoMember(1, IsRequired = false, Name=@"length", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double length
        {
            get { return _length; }
            set { _length = value; }
        }
        
        [ProtoMember(2, IsRequired = false, Name=@"lengthNoWS", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double lengthNoWS
        {
            get { return _lengthNoWS; }
            set { _lengthNoWS = value; }
        }
        
        [ProtoMember(3, IsRequired = false, Name=@"lengthWithWS", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double lengthWithWS
        {
            get { return _lengthWithWS; }
            set { _lengthWithWS = value; }
        }
        
        [ProtoMember(4, IsRequired = false, Name=@"complianceType", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(ControlValueDO.ComplianceTypeEnum.CANTREINF)]
        public ControlValueDO.ComplianceTypeEnum complianceType
        {
            get { return _complianceType; }
            set { _complianceType = value; }
        }
        
        [ProtoMember(5, IsRequired = false, Name = @"bearingLengthType", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(BearingLengthTypeEnum.MINIMUMLENGTH)]
        public BearingLengthTypeEnum bearingLengthType
        {
            get { return _bearingLengthType; }
            set { _bearingLengthType = value; }
        }

        /// <summary>
        /// Keeps tags this contract does not map, so re-encoding a decoded bearing writes them back
        /// out.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
