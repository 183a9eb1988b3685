#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace RenteVio
{

    /// <summary>
    /// Groups optional reinforcements for the two ends with any number of web stiffeners. Each
    /// nested object goes on the wire as a length-delimited sub-message under tags 1, 2 and 3.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"AccessoryDetails")]
    [global::System.Serializable]
    public class AccessoryDetails : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Starts null. A null reference is not written, and a message without tag 1 leaves the
        /// property null after reading, so callers must test for null before using the end
        /// reinforcement.
        /// </summary>
        private global::RenteVio.CantileverReinforcement _reinforcementAtEnd = default;
        /// <summary>
        /// The number 1 is the wire tag; the Name is not stored. Renumbering or reusing a tag
        /// breaks reading of data written earlier, while renaming the property does not.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"reinforcementAtEnd", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue((string)null)]
        public global::RenteVio.CantileverReinforcement reinforcementAtEnd
        {
            get { return _reinforcementAtEnd; }
            set { _reinforcementAtEnd = value; }
        }

        /// <summary>
        /// Follows the same rules as the end reinforcement, under tag 2. The two are independent,
        /// so either, both or neither may be present.
        /// </summary>
        private global::RenteVio.CantileverReinforcement _reinforcementAtStart = default;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"reinforcementAtStart", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue((string)null)]
        public global::RenteVio.CantileverReinforcement reinforcementAtStart
        {
            get { return _reinforcementAtStart; }
            set { _reinforcementAtStart = value; }
        }

        /// <summary>
        /// Readonly and created with the object, so the list is never null. With no setter, the
        /// serializer fills it by adding items, and reading into an object that already holds
        /// stiffeners appends to them rather than replacing them.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::RenteVio.WebStiffener> _webStiffenerColl = new global::System.Collections.Generic.List<global::RenteVio.WebStiffener>();
        /// <summary>
        /// Repeated field: each stiffener is written as its own tag-3 entry in list order. An empty
        /// list writes nothing and reads back as an empty list.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name = @"webStiffenerColl", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::RenteVio.WebStiffener> webStiffenerColl
        {
            get { return _webStiffenerColl; }
        }

        /// <summary>
        /// Kept as raw bytes with no conversion. A null identifier is left off the wire, and a
        /// message without tag 4 reads back with null here.
        /// </summary>
        private byte[] _GUID = default;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"GUID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue((string)null)]
        public byte[] GUID
        {
            get { return _GUID; }
            set { _GUID = value; }
        }
        /// <summary>
        /// Holds fields read under tags this class does not declare, so they survive a
        /// read-then-write cycle. Stays null until the first such field appears.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Explicit interface member called by protobuf-net. With createIfMissing true, the library
        /// helper allocates the store through the ref argument; with false it returns whatever is
        /// held, which may be null.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Pairs a design value and a control value with the text of a controlling combination. Unlike
    /// the float fields of Moment and Shear, both numbers here are doubles.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"AnalysisResultDO")]
    [global::System.Serializable]
    public class AnalysisResultDO : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Zero is the DefaultValue, so a value of exactly 0 is not written and an absent field
        /// reads back as the 0 initializer. Any other value, negative ones included, is written.
        /// </summary>
        private double _designValue = default;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"designValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double designValue
        {
            get { return _designValue; }
            set { _designValue = value; }
        }

        private double _controlValue = default;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"controlValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double controlValue
        {
            get { return _controlValue; }
            set { _controlValue = value; }
        }

        /// <summary>
        /// The initializer matches DefaultValue(""), so an empty string is omitted. Because a null
        /// string is omitted too, setting null and then round-tripping yields the empty initializer
        /// rather than null.
        /// </summary>
        private string _strControllingCombination = "";
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"strControllingCombination", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string strControllingCombination
        {
            get { return _strControllingCombination; }
            set { _strControllingCombination = value; }
        }

        /// <summary>
        /// Uses the same raw-byte identifier as the other records, here under tag 4 after the three
        /// result fields.
        /// </summary>
        private byte[] _GUID = default;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"GUID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue((string)null)]
        public byte[] GUID
        {
            get { return _GUID; }
            set { _GUID = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Describes one reinforcement by name bytes, kind and length plus an identifier.
    /// AccessoryDetails refers to it once for each end.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"CantileverReinforcement")]
    [global::System.Serializable]
    public class CantileverReinforcement : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The name travels as bytes, not as a string. No text conversion happens here, so whoever
        /// fills the field and whoever reads it must agree on the encoding.
        /// </summary>
        private byte[] _strName = default;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"strName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue((string)null)]
        public byte[] strName
        {
            get { return _strName; }
            set { _strName = value; }
        }

        /// <summary>
        /// Defaults to NONE (0), which also matches the DefaultValue. A reinforcement of kind NONE
        /// writes no tag 2 and reads back as NONE; a TWOSIDES value is written as the varint 2.
        /// </summary>
        private global::RenteVio.CantileverReinforcement.CantileverReinforcementTypeEnum _cantileverReinforcementType = global::RenteVio.CantileverReinforcement.CantileverReinforcementTypeEnum.NONE;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"cantileverReinforcementType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(global::RenteVio.CantileverReinforcement.CantileverReinforcementTypeEnum.NONE)]
        public global::RenteVio.CantileverReinforcement.CantileverReinforcementTypeEnum cantileverReinforcementType
        {
            get { return _cantileverReinforcementType; }
            set { _cantileverReinforcementType = value; }
        }

        /// <summary>
        /// FixedSize makes every non-zero length take four bytes on the wire, whatever its
        /// magnitude. A length of 0 equals the default and is skipped.
        /// </summary>
        private float _length = default;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"length", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float length
        {
            get { return _length; }
            set { _length = value; }
        }

        private byte[] _GUID = default;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"GUID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue((string)null)]
        public byte[] GUID
        {
            get { return _GUID; }
            set { _GUID = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// The integer Value in each ProtoEnum is what gets stored, so the numbers, not the member
        /// names, must stay stable for existing data to keep its meaning.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"CantileverReinforcementTypeEnum")]
        public enum CantileverReinforcementTypeEnum
        {
            [global::ProtoBuf.ProtoEnum(Name = @"NONE", Value = 0)]
            NONE = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"ONESIDE", Value = 1)]
            ONESIDE = 1,
            [global::ProtoBuf.ProtoEnum(Name = @"TWOSIDES", Value = 2)]
            TWOSIDES = 2,
            [global::ProtoBuf.ProtoEnum(Name = @"Normal", Value = 3)]
            Normal = 3,
            [global::ProtoBuf.ProtoEnum(Name = @"Type1", Value = 4)]
            Type1 = 4,
            [global::ProtoBuf.ProtoEnum(Name = @"Type2", Value = 5)]
            Type2 = 5,
            [global::ProtoBuf.ProtoEnum(Name=@"Overhang", Value=6)]
            Overhang = 6,
            [global::ProtoBuf.ProtoEnum(Name=@"Tailspan", Value=7)]
            Tailspan = 7,
        }

    }

    /// <summary>
    /// Records one stiffener by name bytes, position, identifier and kind. AccessoryDetails holds
    /// these in webStiffenerColl.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"WebStiffener")]
    [global::System.Serializable]
    public class WebStiffener : global::ProtoBuf.IExtensible
    {
        private byte[] _strName = default;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"strName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue((string)null)]
        public byte[] strName
        {
            get { return _strName; }
            set { _strName = value; }
        }

        /// <summary>
        /// Position as a four-byte float. A stiffener at exactly 0 writes no tag 2, which on the
        /// wire looks the same as a location that was never set.
        /// </summary>
        private float _location = default;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"location", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float location
        {
            get { return _location; }
            set { _location = value; }
        }

        private byte[] _GUID = default;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"GUID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue((string)null)]
        public byte[] GUID
        {
            get { return _GUID; }
            set { _GUID = value; }
        }

        /// <summary>
        /// Defaults to WS_BEARING (0), so a bearing stiffener carries no tag-4 entry at all. Any
        /// other kind, such as WS_LOAD, writes its number as a varint.
        /// </summary>
        private global::RenteVio.WebStiffener.WebStiffenerTypeEnum _wsType = global::RenteVio.WebStiffener.WebStiffenerTypeEnum.WS_BEARING;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"wsType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(global::RenteVio.WebStiffener.WebStiffenerTypeEnum.WS_BEARING)]
        public global::RenteVio.WebStiffener.WebStiffenerTypeEnum wsType
        {
            get { return _wsType; }
            set { _wsType = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// Values run from 0 to 10 with no gaps. In stored data a stiffener kind is identified by
        /// its number, so existing members must keep their values.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"WebStiffenerTypeEnum")]
        public enum WebStiffenerTypeEnum
        {
            [global::ProtoBuf.ProtoEnum(Name = @"WS_BEARING", Value = 0)]
            WS_BEARING = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"WS_LOAD", Value = 1)]
            WS_LOAD = 1,
            [global::ProtoBuf.ProtoEnum(Name = @"WS_CANTILEVER", Value = 2)]
            WS_CANTILEVER = 2,
            [global::ProtoBuf.ProtoEnum(Name = @"SB_BEARING", Value = 3)]
            SB_BEARING = 3,
            [global::ProtoBuf.ProtoEnum(Name = @"FullVerticalWSFullHeight", Value = 4)]
            FullVerticalWSFullHeight = 4,
            [global::ProtoBuf.ProtoEnum(Name = @"FullVerticalWSHalfHeight", Value = 5)]
            FullVerticalWSHalfHeight = 5,
            [global::ProtoBuf.ProtoEnum(Name = @"HalfVerticalWSFullHeight", Value = 6)]
            HalfVerticalWSFullHeight = 6,
            [global::ProtoBuf.ProtoEnum(Name = @"HorizontalWS", Value = 7)]
            HorizontalWS = 7,
            [global::ProtoBuf.ProtoEnum(Name = @"LX", Value = 8)]
            LX = 8,
            [global::ProtoBuf.ProtoEnum(Name = @"SquashBlocking", Value = 9)]
            SquashBlocking = 9,
            [global::ProtoBuf.ProtoEnum(Name = @"StandardWSStiffener", Value = 10)]
            StandardWSStiffener = 10
        }

    }

    /// <summary>
    /// Holds one moment check at a location: the controlling combination text, control and design
    /// moments, a load duration factor, a percent allowable and an identifier. All are optional and
    /// tagged 1 to 7.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"Moment")]
    [global::System.Serializable]
    public class Moment : global::ProtoBuf.IExtensible
    {
        private float _location = default;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"location", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float location
        {
            get { return _location; }
            set { _location = value; }
        }

        /// <summary>
        /// Follows the same empty-string default as the other combination fields, so a null value
        /// round-trips as the empty initializer.
        /// </summary>
        private string _strControllingCombination = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"strControllingCombination", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string strControllingCombination
        {
            get { return _strControllingCombination; }
            set { _strControllingCombination = value; }
        }

        /// <summary>
        /// Control and design moments are separate four-byte floats under tags 3 and 4. Nothing
        /// here relates them to each other or to percentAllowable; each is stored exactly as
        /// supplied.
        /// </summary>
        private float _controlMoment = default;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"controlMoment", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float controlMoment
        {
            get { return _controlMoment; }
            set { _controlMoment = value; }
        }

        private float _designMoment = default;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"designMoment", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float designMoment
        {
            get { return _designMoment; }
            set { _designMoment = value; }
        }

        /// <summary>
        /// A factor of 0 equals the default and is not written. A reader therefore cannot tell a
        /// zero factor from one that was never set.
        /// </summary>
        private float _loadDurationFactor = default;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"loadDurationFactor", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float loadDurationFactor
        {
            get { return _loadDurationFactor; }
            set { _loadDurationFactor = value; }
        }

        /// <summary>
        /// Stored as supplied. A value of 0 is skipped on write, so a zero percentage and a missing
        /// one read back the same.
        /// </summary>
        private float _percentAllowable = default;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"percentAllowable", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float percentAllowable
        {
            get { return _percentAllowable; }
            set { _percentAllowable = value; }
        }

        private byte[] _GUID = default;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"GUID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue((string)null)]
        public byte[] GUID
        {
            get { return _GUID; }
            set { _GUID = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Mirrors Moment field for field, with controlShear and designShear in place of the moment
    /// values under the same tags. The two share one wire layout but remain separate types.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"Shear")]
    [global::System.Serializable]
    public class Shear : global::ProtoBuf.IExtensible
    {
        private float _location = default;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"location", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float location
        {
            get { return _location; }
            set { _location = value; }
        }

        private string _strControllingCombination = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"strControllingCombination", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string strControllingCombination
        {
            get { return _strControllingCombination; }
            set { _strControllingCombination = value; }
        }

        private float _controlShear = default;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"controlShear", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float controlShear
        {
            get { return _controlShear; }
            set { _controlShear = value; }
        }

        private float _designShear = default;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"designShear", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float designShear
        {
            get { return _designShear; }
            set { _designShear = value; }
        }

        private float _loadDurationFactor = default;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"loadDurationFactor", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float loadDurationFactor
        {
            get { return _loadDurationFactor; }
            set { _loadDurationFactor = value; }
        }

        private float _percentAllowable = default;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"percentAllowable", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float percentAllowable
        {
            get { return _percentAllowable; }
            set { _percentAllowable = value; }
        }

        private byte[] _GUID = default;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"GUID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue((string)null)]
        public byte[] GUID
        {
            get { return _GUID; }
            set { _GUID = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Holds the result for one hole: nested moment, shear and combined-interaction checks, a
    /// geometry flag, a location, and an identifier under tag 6.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"HoleSolution")]
    [global::System.Serializable]
    public class HoleSolution : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Null until set. A null sub-result is not written and reads back as null, so each of the
        /// three nested checks may be missing independently of the others.
        /// </summary>
        private global::RenteVio.Moment _moment = null;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"moment", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue((string)null)]
        public global::RenteVio.Moment moment
        {
            get { return _moment; }
            set { _moment = value; }
        }

        private global::RenteVio.Shear _shear = null;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"shear", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue((string)null)]
        public global::RenteVio.Shear shear
        {
            get { return _shear; }
            set { _shear = value; }
        }

        private global::RenteVio.CombinedInteraction _combinedInteraction = null;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"combinedInteraction", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue((string)null)]
        public global::RenteVio.CombinedInteraction combinedInteraction
        {
            get { return _combinedInteraction; }
            set { _combinedInteraction = value; }
        }

        /// <summary>
        /// False is the default and is not written. Only a passed geometry check adds a tag-4
        /// varint of 1.
        /// </summary>
        private bool _passedGeometryValidation = default;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"passedGeometryValidation", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool passedGeometryValidation
        {
            get { return _passedGeometryValidation; }
            set { _passedGeometryValidation = value; }
        }

        /// <summary>
        /// Location as a four-byte float. A value of 0 is omitted, like every other zero-default
        /// float in these records.
        /// </summary>
        private float _location = default;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"location", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float location
        {
            get { return _location; }
            set { _location = value; }
        }

        private byte[] _GUID = default;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"GUID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue((string)null)]
        public byte[] GUID
        {
            get { return _GUID; }
            set { _GUID = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Holds the control and design values of the interaction equation as four-byte floats, plus an
    /// identifier. HoleSolution embeds it under tag 3.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"CombinedInteraction")]
    [global::System.Serializable]
    public class CombinedInteraction : global::ProtoBuf.IExtensible
    {
        private float _controlInteractionEquation = default;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"controlInteractionEquation", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float controlInteractionEquation
        {
            get { return _controlInteractionEquation; }
            set { _controlInteractionEquation = value; }
        }

        private float _designInteractionEquation = default;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"designInteractionEquation", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float designInteractionEquation
        {
            get { return _designInteractionEquation; }
            set { _designInteractionEquation = value; }
        }

        private byte[] _GUID = default;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"GUID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue((string)null)]
        public byte[] GUID
        {
            get { return _GUID; }
            set { _GUID = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Holds a note's text bytes, a message type and two visibility flags. Both flags start true
    /// rather than at the type default.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"Note")]
    [global::System.Serializable]
    public class Note : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The initializer and DefaultValue must agree. Here true is the default, so true is left
        /// off the wire and false is written; a note read without tag 1 keeps true. If the
        /// initializer became false while DefaultValue stayed true, a note set to true would be
        /// written without the field and read back as false.
        /// </summary>
        private bool _includeInDesignSummary = true;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"includeInDesignSummary", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(true)]
        public bool includeInDesignSummary
        {
            get { return _includeInDesignSummary; }
            set { _includeInDesignSummary = value; }
        }

        /// <summary>
        /// Follows the same true-default rule under tag 2, independent of the design-summary flag.
        /// </summary>
        private bool _includeInMemberReportDesignNotes = true;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"includeInMemberReportDesignNotes", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(true)]
        public bool includeInMemberReportDesignNotes
        {
            get { return _includeInMemberReportDesignNotes; }
            set { _includeInMemberReportDesignNotes = value; }
        }

        /// <summary>
        /// The note text is kept as raw bytes, not as a string. A null value is omitted and reads
        /// back as null.
        /// </summary>
        private byte[] _strText = default;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"strText", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue((string)null)]
        public byte[] strText
        {
            get { return _strText; }
            set { _strText = value; }
        }

        /// <summary>
        /// The default is INFORMATIONAL_LEVEL (1), not the zero member. An informational note
        /// writes no tag 4, while an ERROR_LEVEL note writes a varint 0, because only the value
        /// equal to the default is skipped.
        /// </summary>
        private global::RenteVio.Note.DesignNoteMessageTypeEnum _messageType = global::RenteVio.Note.DesignNoteMessageTypeEnum.INFORMATIONAL_LEVEL;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"messageType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(global::RenteVio.Note.DesignNoteMessageTypeEnum.INFORMATIONAL_LEVEL)]
        public global::RenteVio.Note.DesignNoteMessageTypeEnum messageType
        {
            get { return _messageType; }
            set { _messageType = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// Numbering starts at ERROR_LEVEL = 0 and ends with a none value at 5. As with the other
        /// enums, the stored integers must not change.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"DesignNoteMessageTypeEnum")]
        public enum DesignNoteMessageTypeEnum
        {
            [global::ProtoBuf.ProtoEnum(Name = @"ERROR_LEVEL", Value = 0)]
            ERROR_LEVEL = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"INFORMATIONAL_LEVEL", Value = 1)]
            INFORMATIONAL_LEVEL = 1,
            [global::ProtoBuf.ProtoEnum(Name = @"WARNING_LEVEL", Value = 2)]
            WARNING_LEVEL = 2,
            [global::ProtoBuf.ProtoEnum(Name = @"Page_Level_3", Value = 3)]
            Page_Level_3 = 3,
            [global::ProtoBuf.ProtoEnum(Name = @"USER", Value = 4)]
            USER = 4,
            [global::ProtoBuf.ProtoEnum(Name=@"DESIGN_NOTE_MESSAGE_TYPE_NONE", Value=5)]
            DESIGN_NOTE_MESSAGE_TYPE_NONE = 5,
        }

    }

    /// <summary>
    /// Identifies a load case by a long and a short description plus an integer index. VMDDiagram
    /// attaches one to each diagram.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"LoadCase")]
    [global::System.Serializable]
    public class LoadCase : global::ProtoBuf.IExtensible
    {
        private string _description = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"description", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// Follows the same empty-string rule as description, under tag 2, so either text may be
        /// absent on its own.
        /// </summary>
        private string _shortDescription = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"shortDescription", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string shortDescription
        {
            get { return _shortDescription; }
            set { _shortDescription = value; }
        }

        /// <summary>
        /// TwosComplement writes a plain varint. An index of 3 takes one byte, but -1 takes ten,
        /// because a negative int is widened to 64 bits before encoding. An index of 0 equals the
        /// default and is omitted.
        /// </summary>
        private int _index = default;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int index
        {
            get { return _index; }
            set { _index = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Holds one sample row of position, moment, shear and deflection, all doubles with a 0
    /// default. VMDDiagram collects these rows in vmdColl.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"VMDData")]
    [global::System.Serializable]
    public class VMDData : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// A value of exactly 0 in any of the four doubles is skipped on write and restored from
        /// the initializer on read. A row at position 0 with all results zero therefore writes no
        /// fields, yet it still appears as an empty list entry.
        /// </summary>
        private double _position = default;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"position", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double position
        {
            get { return _position; }
            set { _position = value; }
        }

        private double _moment = default;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"moment", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double moment
        {
            get { return _moment; }
            set { _moment = value; }
        }

        private double _shear = default;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"shear", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double shear
        {
            get { return _shear; }
            set { _shear = value; }
        }

        private double _deflection = default;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"deflection", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double deflection
        {
            get { return _deflection; }
            set { _deflection = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Couples one load case with its ordered sample rows. The load case is a nested message and
    /// the rows are a repeated one.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"VMDDiagram")]
    [global::System.Serializable]
    public class VMDDiagram : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Null unless set. A diagram may be read without a load case, so consumers must allow for
        /// null here.
        /// </summary>
        private global::RenteVio.LoadCase _loadCase = default;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"loadCase", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue((string)null)]
        public global::RenteVio.LoadCase loadCase
        {
            get { return _loadCase; }
            set { _loadCase = value; }
        }

        /// <summary>
        /// Readonly and never null. Rows are written and read back in list order, each as its own
        /// tag-2 entry, and reading into an existing diagram appends rows rather than replacing
        /// them.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::RenteVio.VMDData> _vmdColl = new global::System.Collections.Generic.List<global::RenteVio.VMDData>();
        [global::ProtoBuf.ProtoMember(2, Name = @"vmdColl", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::RenteVio.VMDData> vmdColl
        {
            get { return _vmdColl; }
        }
        /// <summary>
        /// Serves as the unknown-field store, as in the other classes, and is allocated only when
        /// an undeclared tag is read.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
