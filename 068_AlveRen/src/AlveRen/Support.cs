/*
 * Defines a protobuf-net message that describes one support: its kind, material, position, notch
 * and bevel measures, display flags, identifiers and attached hanger or column cap objects, plus
 * the nested enums those fields use. Each public property wraps a private field and carries a
 * ProtoMember tag, and protobuf-net reads and writes through the properties. The tag number
 * identifies a field on the wire; the property name and the declaration order do not. Every
 * field's initializer equals its DefaultValue attribute, because protobuf-net skips a value equal
 * to the declared default and, on reading, leaves an absent field at whatever construction set.
 * Tags the class does not map are kept in an extension object, so they survive a read followed by
 * a rewrite.
 */
using ProtoBuf;
using System;
using System.ComponentModel;

namespace AlveRen
{
    /// <summary>
    /// Serializable plus a protobuf-net contract. The Name is what a generated .proto schema calls
    /// this message. Implementing IExtensible lets the class keep fields it has no member for
    /// through extensionObject and the method at the end of the class.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name=@"Support")]
    public class Support : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The field initializers run as part of this parameterless constructor. The contract does
        /// not set SkipConstructor, so protobuf-net constructs the object before applying wire
        /// data. That puts the non-zero defaults (BEAM, kSprucePineFir, NONE and the true flags) in
        /// place before any tag is read.
        /// </summary>
        public Support() {}
        
        /// <summary>
        /// Defaults to BEAM (1), not the zero member WALL. BEAM equals the DefaultValue, so it is
        /// never written and reading a message with no tag 1 yields BEAM. WALL differs from the
        /// default, so it is written explicitly as tag 1 with varint 0.
        /// </summary>
        private Support.SupportTypeEnum _supportType = Support.SupportTypeEnum.BEAM;
        /// <summary>
        /// TwosComplement writes the enum's numeric value as a plain varint. Renumbering a member
        /// of SupportTypeEnum would therefore change what already stored data means.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"supportType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(Support.SupportTypeEnum.BEAM)]
        public Support.SupportTypeEnum supportType
        {
            get { return _supportType; }
            set { _supportType = value; }
        }
        /// <summary>
        /// The only double in the message. The default 0.0 is omitted on write and reads back as
        /// 0.0 from this initializer.
        /// </summary>
        private double _supportLength = default(double);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"supportLength", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double supportLength
        {
            get { return _supportLength; }
            set { _supportLength = value; }
        }
        /// <summary>
        /// The default is kSprucePineFir (4), not kMaterialNone (0). A support set to kMaterialNone
        /// is written explicitly as tag 3 with value 0. A kSprucePineFir support writes nothing for
        /// tag 3 and gets kSprucePineFir back from this initializer when read.
        /// </summary>
        private Support.BearingMaterialTypeEnum _material = Support.BearingMaterialTypeEnum.kSprucePineFir;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"material", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(Support.BearingMaterialTypeEnum.kSprucePineFir)]
        public Support.BearingMaterialTypeEnum material
        {
            get { return _material; }
            set { _material = value; }
        }
        /// <summary>
        /// A varint-encoded int whose default 0 is omitted. A negative value still round-trips, but
        /// TwosComplement sign-extends it to 64 bits, so it takes ten bytes on the wire.
        /// </summary>
        private int _dordatixSuiteProductID = default(int);
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"dordatixSuiteProductID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int dordatixSuiteProductID
        {
            get { return _dordatixSuiteProductID; }
            set { _dordatixSuiteProductID = value; }
        }
        /// <summary>
        /// FixedSize stores the float as a 4-byte fixed32 field whatever its magnitude. A value of
        /// 0f equals the default and is not written. The other float members below use the same
        /// format.
        /// </summary>
        private float _end = default(float);
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"end", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float end
        {
            get { return _end; }
            set { _end = value; }
        }
        /// <summary>
        /// Float tag 6. It is omitted at 0f and restored as 0f from the initializer when absent.
        /// </summary>
        private float _notchingHeight = default(float);
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"notchingHeight", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float notchingHeight
        {
            get { return _notchingHeight; }
            set { _notchingHeight = value; }
        }
        /// <summary>
        /// Float tag 7. Same fixed32 format and zero-default rule as end.
        /// </summary>
        private float _start = default(float);
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"start", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float start
        {
            get { return _start; }
            set { _start = value; }
        }

        /// <summary>
        /// Tag 29 is declared between tags 7 and 8. Protobuf parsers accept fields in any order, so
        /// where a property is declared has no effect on the wire. Its backing field near the end
        /// of the class has no initializer and so starts false, which matches the DefaultValue;
        /// only true is written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(29, IsRequired = false, Name = @"canApplySafetyFactor", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool canApplySafetyFactor
        {
            get { return _canApplySafetyFactor; }
            set { _canApplySafetyFactor = value; }
        }
        /// <summary>
        /// Float tag 8, fixed32, with 0f omitted.
        /// </summary>
        private float _strength = default(float);
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"strength", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float strength
        {
            get { return _strength; }
            set { _strength = value; }
        }
        /// <summary>
        /// The default is NONE (4), not the zero member NOTCH. For example, condition = NOTCH
        /// writes tag 9 with varint 0 and reads back NOTCH. Condition = NONE writes nothing, and
        /// the initializer restores NONE on read.
        /// </summary>
        private Support.ConditionEnum _condition = Support.ConditionEnum.NONE;
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"condition", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(Support.ConditionEnum.NONE)]
        public Support.ConditionEnum condition
        {
            get { return _condition; }
            set { _condition = value; }
        }
        /// <summary>
        /// configuration and notchLocation share SupportConfigurationTypeEnum and both default to
        /// BOTTOM (0). They are independent fields under tags 10 and 11, so setting one never
        /// changes the other.
        /// </summary>
        private Support.SupportConfigurationTypeEnum _configuration = Support.SupportConfigurationTypeEnum.BOTTOM;
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"configuration", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(Support.SupportConfigurationTypeEnum.BOTTOM)]
        public Support.SupportConfigurationTypeEnum configuration
        {
            get { return _configuration; }
            set { _configuration = value; }
        }
        /// <summary>
        /// Same enum and same BOTTOM default as configuration, but stored under tag 11.
        /// </summary>
        private Support.SupportConfigurationTypeEnum _notchLocation = Support.SupportConfigurationTypeEnum.BOTTOM;
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"notchLocation", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(Support.SupportConfigurationTypeEnum.BOTTOM)]
        public Support.SupportConfigurationTypeEnum notchLocation
        {
            get { return _notchLocation; }
            set { _notchLocation = value; }
        }
        /// <summary>
        /// The default is NB_NONE (0). NOTCH_BEVEL_NONE (5) is a separate member with a different
        /// number. Because it differs from the default, it is written and reads back as 5, never as
        /// NB_NONE.
        /// </summary>
        private Support.NotchBevelEnum _notchBevel = Support.NotchBevelEnum.NB_NONE;
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"notchBevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(Support.NotchBevelEnum.NB_NONE)]
        public Support.NotchBevelEnum notchBevel
        {
            get { return _notchBevel; }
            set { _notchBevel = value; }
        }
        /// <summary>
        /// Float tag 13, fixed32, with 0f omitted.
        /// </summary>
        private float _notchLength = default(float);
        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"notchLength", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float notchLength
        {
            get { return _notchLength; }
            set { _notchLength = value; }
        }
        /// <summary>
        /// Float tag 14, fixed32, with 0f omitted.
        /// </summary>
        private float _heelDepth = default(float);
        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"heelDepth", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float heelDepth
        {
            get { return _heelDepth; }
            set { _heelDepth = value; }
        }
        /// <summary>
        /// Float tag 15, fixed32, with 0f omitted.
        /// </summary>
        private float _bevelSlope = default(float);
        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"bevelSlope", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float bevelSlope
        {
            get { return _bevelSlope; }
            set { _bevelSlope = value; }
        }
        /// <summary>
        /// The backing field near the end is initialized to true, matching this DefaultValue.
        /// Setting false writes tag 30 with varint 0 and reads back false. Leaving it true writes
        /// nothing, and the initializer restores true. If the initializer and the DefaultValue ever
        /// disagreed, a stored true would come back as false.
        /// </summary>
        [global::ProtoBuf.ProtoMember(30, IsRequired = false, Name = @"isBevelSlopeIndicatorVisible", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue((bool)true)]
        public bool isBevelSlopeIndicatorVisible
        {
            get { return _isBevelSlopeIndicatorVisible; }
            set { _isBevelSlopeIndicatorVisible = value; }
        }
        /// <summary>
        /// Tag 31 follows the same true-default rule as tag 30. Only false is written, and its
        /// backing field near the end is initialized to true.
        /// </summary>
        [global::ProtoBuf.ProtoMember(31, IsRequired = false, Name = @"isNotchDimensionVisible", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue((bool)true)]
        public bool isNotchDimensionVisible
        {
            get { return _isNotchDimensionVisible; }
            set { _isNotchDimensionVisible = value; }
        }

        /// <summary>
        /// Float tag 16, fixed32, with 0f omitted.
        /// </summary>
        private float _width = default(float);
        [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"width", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float width
        {
            get { return _width; }
            set { _width = value; }
        }
        /// <summary>
        /// A byte array written as a length-delimited field. Null is the default, so it is not
        /// written and reads back as null. The getter returns the stored array itself, so changing
        /// bytes through the returned reference changes this Support's GUID without calling the
        /// setter.
        /// </summary>
        private byte[] _GUID = default(byte[]);
        [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"GUID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(byte[]))]
        public byte[] GUID
        {
            get { return _GUID; }
            set { _GUID = value; }
        }
        /// <summary>
        /// Bool tag 18, written as a varint and only when true.
        /// </summary>
        private bool _longBearingAnalysis = default(bool);
        [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"longBearingAnalysis", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool longBearingAnalysis
        {
            get { return _longBearingAnalysis; }
            set { _longBearingAnalysis = value; }
        }
        /// <summary>
        /// Bool tag 19, written only when true; false is both the initializer and the DefaultValue.
        /// </summary>
        private bool _webStiffeners = default(bool);
        [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"webStiffeners", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool webStiffeners
        {
            get { return _webStiffeners; }
            set { _webStiffeners = value; }
        }
        /// <summary>
        /// A reference-typed member that defaults to null. Null is not written, so it stays null
        /// after reading a message without tag 20. The getter hands out the held instance, so edits
        /// made through it change this support directly.
        /// </summary>
        private ConnectorInformation _hangerInformation = default(ConnectorInformation);
        [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"hangerInformation", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(ConnectorInformation))]
        public ConnectorInformation hangerInformation
        {
            get { return _hangerInformation; }
            set { _hangerInformation = value; }
        }
        /// <summary>
        /// The default is the empty string. An empty name is omitted and reads back as "" from the
        /// initializer. protobuf-net also skips null strings, so a name set to null comes back as
        /// "" after a round trip.
        /// </summary>
        private string _name = "";
        [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Tag 24 holds a reference-typed filter. Null is not written and stays null on read.
        /// </summary>
        private HangerFilter _hangerFilter = default(HangerFilter);
        [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name=@"hangerFilter", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(HangerFilter))]
        public HangerFilter hangerFilter
        {
            get { return _hangerFilter; }
            set { _hangerFilter = value; }
        }
        /// <summary>
        /// Starts true and the DefaultValue is true, so only a hidden (false) support writes tag
        /// 25. A message without tag 25 reads back as visible.
        /// </summary>
        private bool _bVisible = true;
        [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name=@"bVisible", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue((bool)true)]
        public bool bVisible
        {
            get { return _bVisible; }
            set { _bVisible = value; }
        }
        /// <summary>
        /// The default is the zero member Default. Any other reference, such as Left (1) or Start
        /// (12), is written as its number under tag 26.
        /// </summary>
        private Support.PositionReferenceEnum _positionReference = Support.PositionReferenceEnum.Default;
        [global::ProtoBuf.ProtoMember(26, IsRequired = false, Name=@"positionReference", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(Support.PositionReferenceEnum.Default)]
        public Support.PositionReferenceEnum positionReference
        {
            get { return _positionReference; }
            set { _positionReference = value; }
        }
        /// <summary>
        /// Follows the same rule as name. Empty and null values are not written, and both read back
        /// as the empty string.
        /// </summary>
        private string _customDescription = "";
        [global::ProtoBuf.ProtoMember(27, IsRequired = false, Name=@"customDescription", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string customDescription
        {
            get { return _customDescription; }
            set { _customDescription = value; }
        }
        /// <summary>
        /// The default is SBT_NONE (0). SBT_ONESIDE and SBT_TWOSIDES are written as 1 and 2 under
        /// tag 28.
        /// </summary>
        private Support.SquashBlockType _squashBlock = Support.SquashBlockType.SBT_NONE;
        [global::ProtoBuf.ProtoMember(28, IsRequired = false, Name=@"squashBlock", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(Support.SquashBlockType.SBT_NONE)]
        public Support.SquashBlockType squashBlock
        {
            get { return _squashBlock; }
            set { _squashBlock = value; }
        }

        /// <summary>
        /// Tag 40. Its backing field is declared near the end of the class and initialized to
        /// BLC_Expected, matching this DefaultValue. So BLC_Expected is omitted and is restored
        /// when tag 40 is absent.
        /// </summary>
        [global::ProtoBuf.ProtoMember(40, IsRequired = false, Name=@"bearingLengthCondition", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(Support.BearingLengthCondition.BLC_Expected)]
        public Support.BearingLengthCondition bearingLengthCondition
        {
            get { return _bearingLengthCondition; }
            set { _bearingLengthCondition = value; }
        }
        /// <summary>
        /// Tag 41 holds a reference-typed filter. Null is the default and is not written.
        /// </summary>
        private ColumnCapFilter _columnCapFilter = default(ColumnCapFilter);
        [global::ProtoBuf.ProtoMember(41, IsRequired = false, Name=@"columnCapFilter", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(ColumnCapFilter))]
        public ColumnCapFilter columnCapFilter
        {
            get { return _columnCapFilter; }
            set { _columnCapFilter = value; }
        }
        /// <summary>
        /// Tag 42 holds a reference-typed model. Like the other object members, the getter returns
        /// the held instance rather than a copy.
        /// </summary>
        private ColumnCapModel _columnCapModel = default(ColumnCapModel);
        [global::ProtoBuf.ProtoMember(42, IsRequired = false, Name=@"columnCapModel", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(ColumnCapModel))]
        public ColumnCapModel columnCapModel
        {
            get { return _columnCapModel; }
            set { _columnCapModel = value; }
        }

        /// <summary>
        /// Tag 50. The backing field _source is declared near the end of the class and initialized
        /// to SS_GENERIC_SUPPORT, so only SS_LINKED (1) is written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(50, IsRequired = false, Name=@"source", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(Support.SupportSource.SS_GENERIC_SUPPORT)]
        public Support.SupportSource source
        {
            get { return _source; }
            set { _source = value; }
        }

        /// <summary>
        /// A byte array under tag 51, handled like GUID. Null is omitted and reads back as null,
        /// and the getter exposes the stored array rather than a copy.
        /// </summary>
        private byte[] _linkGUID = default(byte[]);
        [global::ProtoBuf.ProtoMember(51, IsRequired = false, Name=@"linkGUID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(byte[]))]
        public byte[] linkGUID
        {
            get { return _linkGUID; }
            set { _linkGUID = value; }
        }

        /// <summary>
        /// Tag 100, the highest-numbered enum field here. The default is DOUBLE (0); any other
        /// plate size is written as its number.
        /// </summary>
        private Support.PlateSizeEnum _plateSize = Support.PlateSizeEnum.DOUBLE;
        [global::ProtoBuf.ProtoMember(100, IsRequired = false, Name=@"plateSize", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(Support.PlateSizeEnum.DOUBLE)]
        public Support.PlateSizeEnum plateSize
        {
            get { return _plateSize; }
            set { _plateSize = value; }
        }

        /// <summary>
        /// The suite's product number of the support's own member, set for a hanger at a member's
        /// end (part 071). Field 101, a number this contract gives it.
        /// </summary>
        private int _boiseSuiteProductID = default(int);
        /// <summary>
        /// A varint-encoded int under tag 101. A value of 0 is omitted and restored from the
        /// initializer, and negative values take ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(101, IsRequired = false, Name=@"boiseSuiteProductID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int boiseSuiteProductID
        {
            get { return _boiseSuiteProductID; }
            set { _boiseSuiteProductID = value; }
        }

        /// <summary>
        /// Stays null until protobuf-net meets a tag that no member maps, or until code asks for it
        /// with createIfMissing true. It then holds those unmapped fields, so writing the object
        /// again emits them alongside the known ones.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Values for the source property. SS_GENERIC_SUPPORT (0) is the default and is never
        /// written.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name=@"SupportSource")]
        public enum SupportSource
        {

            [global::ProtoBuf.ProtoEnum(Name=@"SS_GENERIC_SUPPORT", Value=0)]
            SS_GENERIC_SUPPORT = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"SS_LINKED", Value=1)]
            SS_LINKED = 1
        }

        /// <summary>
        /// The web stiffener that hangerInformation.webStiffener holds; kNone (0) means none.
        /// </summary>
        public enum WebStiffenerType
        {
            /// <summary>
            /// Unlike the other nested enums, this one carries no ProtoContract or ProtoEnum
            /// attributes and has a single member.
            /// </summary>
            kNone = 0,
        }

        /// <summary>
        /// Values for squashBlock, numbered 0 to 2. Stored data holds these numbers, so they must
        /// keep their values.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name=@"SquashBlockType")]
        public enum SquashBlockType
        {

            [global::ProtoBuf.ProtoEnum(Name=@"SBT_NONE", Value=0)]
            SBT_NONE = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"SBT_ONESIDE", Value=1)]
            SBT_ONESIDE = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"SBT_TWOSIDES", Value=2)]
            SBT_TWOSIDES = 2
        }

        /// <summary>
        /// Values for bearingLengthCondition, numbered 0 to 4. Each ProtoEnum Value is what goes on
        /// the wire; the Name only labels it in a schema.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name=@"BearingLengthCondition")]
        public enum BearingLengthCondition
        {

            [global::ProtoBuf.ProtoEnum(Name=@"BLC_Expected", Value=0)]
            BLC_Expected = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"BLC_UnexpectedLengthWithoutHangingPly", Value=1)]
            BLC_UnexpectedLengthWithoutHangingPly = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"BLC_UnexpectedLengthWithHangingPly", Value=2)]
            BLC_UnexpectedLengthWithHangingPly = 2,
            [global::ProtoBuf.ProtoEnum(Name = @"PartialIntermediate", Value = 3)]
            PartialIntermediate = 3,
            [global::ProtoBuf.ProtoEnum(Name = @"InCompression", Value = 4)]
            InCompression = 4,
        }
        /// <summary>
        /// There is no member numbered 5. Pairs that differ only in case, namely WALL 0 and Wall
        /// 17, BEAM 1 and Beam 10, and POST 3 and Post 12, are distinct members with distinct wire
        /// values. Treating them as one would change what gets stored.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name=@"SupportTypeEnum")]
        public enum SupportTypeEnum
        {

            [global::ProtoBuf.ProtoEnum(Name=@"WALL", Value=0)]
            WALL = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"BEAM", Value=1)]
            BEAM = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"HANGER", Value=2)]
            HANGER = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"POST", Value=3)]
            POST = 3,
            [global::ProtoBuf.ProtoEnum(Name=@"MASONRY_WALL", Value=4)]
            MASONRY_WALL = 4,
            [global::ProtoBuf.ProtoEnum(Name=@"COLUMN_CAP", Value=6)]
            COLUMN_CAP = 6,
            [global::ProtoBuf.ProtoEnum(Name=@"BEARING", Value=7)]
            BEARING = 7,
            [global::ProtoBuf.ProtoEnum(Name=@"BeamPlate", Value=8)]
            BeamPlate = 8,
            [global::ProtoBuf.ProtoEnum(Name=@"KINETIC", Value=9)]
            KINETIC = 9,
            [global::ProtoBuf.ProtoEnum(Name=@"Beam", Value=10)]
            Beam = 10,
            [global::ProtoBuf.ProtoEnum(Name=@"Flassbrace", Value=11)]
            Flassbrace = 11,
            [global::ProtoBuf.ProtoEnum(Name=@"Post", Value=12)]
            Post = 12,
            [global::ProtoBuf.ProtoEnum(Name=@"SUPPORT_TYPE_BOTH_PLIES", Value=13)]
            SUPPORT_TYPE_BOTH_PLIES = 13,
            [global::ProtoBuf.ProtoEnum(Name=@"SUPPORT_TYPE_FIRST_PLY", Value=14)]
            SUPPORT_TYPE_FIRST_PLY = 14,
            [global::ProtoBuf.ProtoEnum(Name=@"SUPPORT_TYPE_SECOND_PLY", Value=15)]
            SUPPORT_TYPE_SECOND_PLY = 15,
            [global::ProtoBuf.ProtoEnum(Name=@"SUPPORT_TYPE_STRUT", Value=16)]
            SUPPORT_TYPE_STRUT = 16,
            [global::ProtoBuf.ProtoEnum(Name=@"Wall", Value=17)]
            Wall = 17,
        }

        /// <summary>
        /// Numbering skips 17 to 20 and 29 to 30. Because material is written as a number, a new
        /// member needs a number no existing member uses, or old files would read back as the new
        /// material.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name=@"BearingMaterialTypeEnum")]
        public enum BearingMaterialTypeEnum
        {

            [global::ProtoBuf.ProtoEnum(Name=@"kMaterialNone", Value=0)]
            kMaterialNone = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"kSteel", Value=1)]
            kSteel = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"kDougFir", Value=2)]
            kDougFir = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"kSoPine", Value=3)]
            kSoPine = 3,
            [global::ProtoBuf.ProtoEnum(Name=@"kSprucePineFir", Value=4)]
            kSprucePineFir = 4,
            [global::ProtoBuf.ProtoEnum(Name=@"kRedwood", Value=5)]
            kRedwood = 5,
            [global::ProtoBuf.ProtoEnum(Name=@"kVersaLam", Value=6)]
            kVersaLam = 6,
            [global::ProtoBuf.ProtoEnum(Name=@"kGluLam24FV4", Value=7)]
            kGluLam24FV4 = 7,
            [global::ProtoBuf.ProtoEnum(Name=@"kGluLam24FV8", Value=8)]
            kGluLam24FV8 = 8,
            [global::ProtoBuf.ProtoEnum(Name=@"kVersaStud", Value=9)]
            kVersaStud = 9,
            [global::ProtoBuf.ProtoEnum(Name=@"kVersaStrand", Value=10)]
            kVersaStrand = 10,
            [global::ProtoBuf.ProtoEnum(Name=@"kHemFir", Value=11)]
            kHemFir = 11,
            [global::ProtoBuf.ProtoEnum(Name=@"kClassC16", Value=12)]
            kClassC16 = 12,
            [global::ProtoBuf.ProtoEnum(Name=@"kClassC24", Value=13)]
            kClassC24 = 13,
            [global::ProtoBuf.ProtoEnum(Name=@"kMasonry29LTE150", Value=14)]
            kMasonry29LTE150 = 14,
            [global::ProtoBuf.ProtoEnum(Name=@"kMasonry36LTE150", Value=15)]
            kMasonry36LTE150 = 15,
            [global::ProtoBuf.ProtoEnum(Name=@"kMasonry73LTE150", Value=16)]
            kMasonry73LTE150 = 16,
            [global::ProtoBuf.ProtoEnum(Name=@"kVersaLamSP", Value=21)]
            kVersaLamSP = 21,
            [global::ProtoBuf.ProtoEnum(Name=@"kVL14", Value=22)]
            kVL14 = 22,
            [global::ProtoBuf.ProtoEnum(Name=@"kVL16", Value=23)]
            kVL16 = 23,
            [global::ProtoBuf.ProtoEnum(Name=@"kVL17", Value=24)]
            kVL17 = 24,
            [global::ProtoBuf.ProtoEnum(Name=@"kVL18", Value=25)]
            kVL18 = 25,
            [global::ProtoBuf.ProtoEnum(Name=@"kVL19", Value=26)]
            kVL19 = 26,
            [global::ProtoBuf.ProtoEnum(Name=@"kVL20", Value=27)]
            kVL20 = 27,
            [global::ProtoBuf.ProtoEnum(Name=@"kNorthern", Value=28)]
            kNorthern = 28,
            [global::ProtoBuf.ProtoEnum(Name=@"kVersaStrandLSL13", Value=31)]
            kVersaStrandLSL13 = 31,
            [global::ProtoBuf.ProtoEnum(Name=@"kVersaStrandLSL13ZB", Value=32)]
            kVersaStrandLSL13ZB = 32,
            [global::ProtoBuf.ProtoEnum(Name=@"kVersaStrandLSL15", Value=33)]
            kVersaStrandLSL15 = 33,
            [global::ProtoBuf.ProtoEnum(Name=@"kVersaStrandLSL17", Value=34)]
            kVersaStrandLSL17 = 34,
            [global::ProtoBuf.ProtoEnum(Name=@"kVL15E17E", Value=35)]
            kVL15E17E = 35,
            [global::ProtoBuf.ProtoEnum(Name=@"kVL18E23E", Value=36)]
            kVL18E23E = 36,
            /// <summary>
            /// This member's ProtoEnum attribute uses spaced Name = and Value = syntax, but it
            /// means the same as the others: it writes 37.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name = @"PSL2640Fb_1_7E", Value = 37)]
            PSL2640Fb_1_7E = 37,
            [global::ProtoBuf.ProtoEnum(Name=@"DF_Sel_Struct", Value=38)]
            DF_Sel_Struct = 38,
            [global::ProtoBuf.ProtoEnum(Name=@"Glulam_24F_V4", Value=39)]
            Glulam_24F_V4 = 39,
            [global::ProtoBuf.ProtoEnum(Name=@"Glulam_24F_V8", Value=40)]
            Glulam_24F_V8 = 40,
            [global::ProtoBuf.ProtoEnum(Name=@"Hem_Fir_No1", Value=41)]
            Hem_Fir_No1 = 41,
            [global::ProtoBuf.ProtoEnum(Name=@"Northern_No1", Value=42)]
            Northern_No1 = 42,
            [global::ProtoBuf.ProtoEnum(Name=@"RW_Sel_SG_Clr", Value=43)]
            RW_Sel_SG_Clr = 43,
            [global::ProtoBuf.ProtoEnum(Name=@"SPF_Stud", Value=44)]
            SPF_Stud = 44,
            [global::ProtoBuf.ProtoEnum(Name=@"SP_No1", Value=45)]
            SP_No1 = 45,
            [global::ProtoBuf.ProtoEnum(Name=@"Structural_Steel", Value=46)]
            Structural_Steel = 46,
            [global::ProtoBuf.ProtoEnum(Name=@"VL_1_5E_to_1_7E", Value=47)]
            VL_1_5E_to_1_7E = 47,
            [global::ProtoBuf.ProtoEnum(Name=@"VL_1_8E_to_2_3E", Value=48)]
            VL_1_8E_to_2_3E = 48,
            [global::ProtoBuf.ProtoEnum(Name=@"VS_LSL_1_35E", Value=49)]
            VS_LSL_1_35E = 49,
            [global::ProtoBuf.ProtoEnum(Name=@"VS_LSL_1_35E_ZB", Value=50)]
            VS_LSL_1_35E_ZB = 50,
            [global::ProtoBuf.ProtoEnum(Name=@"VS_LSL_1_55E", Value=51)]
            VS_LSL_1_55E = 51,
            [global::ProtoBuf.ProtoEnum(Name=@"VS_LSL_1_75E", Value=52)]
            VS_LSL_1_75E = 52,
            [global::ProtoBuf.ProtoEnum(Name=@"VersaStrand", Value=53)]
            VersaStrand = 53,
            [global::ProtoBuf.ProtoEnum(Name=@"VersaStud", Value=54)]
            VersaStud = 54,
            [global::ProtoBuf.ProtoEnum(Name=@"Versa_Lam_1_4", Value=55)]
            Versa_Lam_1_4 = 55,
            [global::ProtoBuf.ProtoEnum(Name=@"Versa_Lam_1_6", Value=56)]
            Versa_Lam_1_6 = 56,
            [global::ProtoBuf.ProtoEnum(Name=@"Versa_Lam_1_7", Value=57)]
            Versa_Lam_1_7 = 57,
            [global::ProtoBuf.ProtoEnum(Name=@"Versa_Lam_1_8", Value=58)]
            Versa_Lam_1_8 = 58,
            [global::ProtoBuf.ProtoEnum(Name=@"Versa_Lam_1_9", Value=59)]
            Versa_Lam_1_9 = 59,
            [global::ProtoBuf.ProtoEnum(Name=@"Versa_Lam_2_0", Value=60)]
            Versa_Lam_2_0 = 60,
            [global::ProtoBuf.ProtoEnum(Name=@"BEARING_MATERIAL_DF_PERP", Value=61)]
            BEARING_MATERIAL_DF_PERP = 61,
            [global::ProtoBuf.ProtoEnum(Name=@"BEARING_MATERIAL_DF_SW_SP_PERP", Value=62)]
            BEARING_MATERIAL_DF_SW_SP_PERP = 62,
            [global::ProtoBuf.ProtoEnum(Name=@"BEARING_MATERIAL_HF_SPF", Value=63)]
            BEARING_MATERIAL_HF_SPF = 63,
            [global::ProtoBuf.ProtoEnum(Name=@"BEARING_MATERIAL_HF_SPF_PERP", Value=64)]
            BEARING_MATERIAL_HF_SPF_PERP = 64,
            [global::ProtoBuf.ProtoEnum(Name=@"BEARING_MATERIAL_NS_PERP", Value=65)]
            BEARING_MATERIAL_NS_PERP = 65,
            [global::ProtoBuf.ProtoEnum(Name=@"BEARING_MATERIAL_SPF", Value=66)]
            BEARING_MATERIAL_SPF = 66,
            [global::ProtoBuf.ProtoEnum(Name=@"BEARING_MATERIAL_SPF_PERP", Value=67)]
            BEARING_MATERIAL_SPF_PERP = 67,
            [global::ProtoBuf.ProtoEnum(Name=@"BEARING_MATERIAL_SW_SP_PERP", Value=68)]
            BEARING_MATERIAL_SW_SP_PERP = 68,
            [global::ProtoBuf.ProtoEnum(Name=@"BEARING_MATERIAL_UNKNOWN", Value=69)]
            BEARING_MATERIAL_UNKNOWN = 69,
            [global::ProtoBuf.ProtoEnum(Name=@"BEARING_MATERIAL_V4_DF", Value=70)]
            BEARING_MATERIAL_V4_DF = 70,
            [global::ProtoBuf.ProtoEnum(Name=@"BEARING_MATERIAL_V8_DF", Value=71)]
            BEARING_MATERIAL_V8_DF = 71,
            [global::ProtoBuf.ProtoEnum(Name=@"BEARING_MATERIAL_VERSA_LAM_1_4", Value=72)]
            BEARING_MATERIAL_VERSA_LAM_1_4 = 72,
            [global::ProtoBuf.ProtoEnum(Name=@"BEARING_MATERIAL_VERSA_LAM_1_6", Value=73)]
            BEARING_MATERIAL_VERSA_LAM_1_6 = 73,
            [global::ProtoBuf.ProtoEnum(Name=@"BEARING_MATERIAL_VERSA_LAM_1_7", Value=74)]
            BEARING_MATERIAL_VERSA_LAM_1_7 = 74,
            [global::ProtoBuf.ProtoEnum(Name=@"BEARING_MATERIAL_VERSA_LAM_1_8", Value=75)]
            BEARING_MATERIAL_VERSA_LAM_1_8 = 75,
            [global::ProtoBuf.ProtoEnum(Name=@"BEARING_MATERIAL_VERSA_LAM_1_9", Value=76)]
            BEARING_MATERIAL_VERSA_LAM_1_9 = 76,
            [global::ProtoBuf.ProtoEnum(Name=@"BEARING_MATERIAL_VERSA_LAM_2_0", Value=77)]
            BEARING_MATERIAL_VERSA_LAM_2_0 = 77,
            [global::ProtoBuf.ProtoEnum(Name=@"BEARING_MATERIAL_VSTUD_PERP", Value=78)]
            BEARING_MATERIAL_VSTUD_PERP = 78,
            [global::ProtoBuf.ProtoEnum(Name=@"BEARING_MATERIAL_VS_PERP", Value=79)]
            BEARING_MATERIAL_VS_PERP = 79,
            [global::ProtoBuf.ProtoEnum(Name=@"BEARING_MATERIAL_WRC_PERP", Value=80)]
            BEARING_MATERIAL_WRC_PERP = 80,
            /// <summary>
            /// ProprietaryStrength (81) is the highest material number in use.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"ProprietaryStrength", Value=81)]
            ProprietaryStrength = 81,
        }

        /// <summary>
        /// Values for condition. NOTCH is 0, but the property defaults to NONE (4), so NOTCH is the
        /// value that gets written explicitly.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name=@"ConditionEnum")]
        public enum ConditionEnum
        {

            [global::ProtoBuf.ProtoEnum(Name=@"NOTCH", Value=0)]
            NOTCH = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"BIRDSMOUTH", Value=1)]
            BIRDSMOUTH = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"CONNECTOR", Value=2)]
            CONNECTOR = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"BEVELED", Value=3)]
            BEVELED = 3,
            [global::ProtoBuf.ProtoEnum(Name=@"NONE", Value=4)]
            NONE = 4,
            [global::ProtoBuf.ProtoEnum(Name=@"CONDITION_CLEAR_SPAN", Value=5)]
            CONDITION_CLEAR_SPAN = 5,
            [global::ProtoBuf.ProtoEnum(Name=@"CONDITION_EFFECTIVE_AREA", Value=6)]
            CONDITION_EFFECTIVE_AREA = 6,
        }

        /// <summary>
        /// Shared by the configuration and notchLocation properties. Both default to BOTTOM (0),
        /// and each stores its own number under its own tag.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name=@"SupportConfigurationTypeEnum")]
        public enum SupportConfigurationTypeEnum
        {

            [global::ProtoBuf.ProtoEnum(Name=@"BOTTOM", Value=0)]
            BOTTOM = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"TOP", Value=1)]
            TOP = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"FLUSH", Value=2)]
            FLUSH = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"SIDE", Value=3)]
            SIDE = 3,
            [global::ProtoBuf.ProtoEnum(Name=@"BOTTOM_IN", Value=4)]
            BOTTOM_IN = 4,
            [global::ProtoBuf.ProtoEnum(Name=@"Headercap", Value=5)]
            Headercap = 5,
            [global::ProtoBuf.ProtoEnum(Name=@"Member", Value=6)]
            Member = 6,
            [global::ProtoBuf.ProtoEnum(Name=@"Studplate_corner", Value=7)]
            Studplate_corner = 7,
            /// <summary>
            /// The member named Support lives inside the class Support. Code in this class reaches
            /// it as Support.SupportConfigurationTypeEnum.Support, which has the value 8.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"Support", Value=8)]
            Support = 8,
            [global::ProtoBuf.ProtoEnum(Name=@"TOP_IN", Value=9)]
            TOP_IN = 9,
            [global::ProtoBuf.ProtoEnum(Name=@"eAssemblyBottom", Value=10)]
            eAssemblyBottom = 10,
            [global::ProtoBuf.ProtoEnum(Name=@"eAssemblyTop", Value=11)]
            eAssemblyTop = 11,
            [global::ProtoBuf.ProtoEnum(Name=@"SUPPORT_CONFIGURATION_HANGER", Value=12)]
            SUPPORT_CONFIGURATION_HANGER = 12,
            [global::ProtoBuf.ProtoEnum(Name=@"SUPPORT_CONFIGURATION_SIDE_BEARING", Value=13)]
            SUPPORT_CONFIGURATION_SIDE_BEARING = 13,
        }

        /// <summary>
        /// Values for notchBevel. NB_NONE (0) and NOTCH_BEVEL_NONE (5) are different wire values
        /// even though both names read as "none".
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name=@"NotchBevelEnum")]
        public enum NotchBevelEnum
        {

            [global::ProtoBuf.ProtoEnum(Name=@"NB_NONE", Value=0)]
            NB_NONE = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"NB_NOTCH", Value=1)]
            NB_NOTCH = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"NB_BEVEL", Value=2)]
            NB_BEVEL = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"HeelBevel", Value=3)]
            HeelBevel = 3,
            [global::ProtoBuf.ProtoEnum(Name=@"TailBevel", Value=4)]
            TailBevel = 4,
            [global::ProtoBuf.ProtoEnum(Name=@"NOTCH_BEVEL_NONE", Value=5)]
            NOTCH_BEVEL_NONE = 5,
        }

        /// <summary>
        /// Values for positionReference, numbered 0 to 12. Default (0) is the one omitted from the
        /// wire.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name=@"PositionReferenceEnum")]
        public enum PositionReferenceEnum
        {

            [global::ProtoBuf.ProtoEnum(Name=@"Default", Value=0)]
            Default = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"Left", Value=1)]
            Left = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"Center", Value=2)]
            Center = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"LeftRight", Value=3)]
            LeftRight = 3,
            [global::ProtoBuf.ProtoEnum(Name=@"Right", Value=4)]
            Right = 4,
            [global::ProtoBuf.ProtoEnum(Name=@"CENTER_OF_LEFT_EDGE", Value=5)]
            CENTER_OF_LEFT_EDGE = 5,
            [global::ProtoBuf.ProtoEnum(Name=@"CENTER_OF_RIGHT_EDGE", Value=6)]
            CENTER_OF_RIGHT_EDGE = 6,
            [global::ProtoBuf.ProtoEnum(Name=@"EndSupportCenterLine", Value=7)]
            EndSupportCenterLine = 7,
            [global::ProtoBuf.ProtoEnum(Name=@"FROM_LEFT_EDGE", Value=8)]
            FROM_LEFT_EDGE = 8,
            [global::ProtoBuf.ProtoEnum(Name=@"FROM_RIGHT_EDGE", Value=9)]
            FROM_RIGHT_EDGE = 9,
            [global::ProtoBuf.ProtoEnum(Name=@"LeftSupportCenterLine", Value=10)]
            LeftSupportCenterLine = 10,
            [global::ProtoBuf.ProtoEnum(Name=@"RightSupportCenterLine", Value=11)]
            RightSupportCenterLine = 11,
            [global::ProtoBuf.ProtoEnum(Name=@"Start", Value=12)]
            Start = 12
        }

        /// <summary>
        /// Values for plateSize. DOUBLE (0) is the default, so only the other sizes, 1 through 14,
        /// are written.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name=@"PlateSizeEnum")]
        public enum PlateSizeEnum
        {

            [global::ProtoBuf.ProtoEnum(Name=@"DOUBLE", Value=0)]
            DOUBLE = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"TRIPLE", Value=1)]
            TRIPLE = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"DOUBLE2X", Value=2)]
            DOUBLE2X = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"PLATE_2_5", Value=3)]
            PLATE_2_5 = 3,
            [global::ProtoBuf.ProtoEnum(Name=@"PLATE_3_0", Value=4)]
            PLATE_3_0 = 4,
            [global::ProtoBuf.ProtoEnum(Name=@"PLATE_DOUBLE_TWO_BY_EACH", Value=5)]
            PLATE_DOUBLE_TWO_BY_EACH = 5,
            [global::ProtoBuf.ProtoEnum(Name=@"PLATE_MINUS_1_5", Value=6)]
            PLATE_MINUS_1_5 = 6,
            [global::ProtoBuf.ProtoEnum(Name=@"PLATE_THREE_BY_EACH", Value=7)]
            PLATE_THREE_BY_EACH = 7,
            [global::ProtoBuf.ProtoEnum(Name=@"PLATE_TWO_BY_EACH", Value=8)]
            PLATE_TWO_BY_EACH = 8,
            [global::ProtoBuf.ProtoEnum(Name=@"_2X", Value=9)]
            _2X = 9,
            [global::ProtoBuf.ProtoEnum(Name=@"_DETAIL", Value=10)]
            _DETAIL = 10,
            [global::ProtoBuf.ProtoEnum(Name=@"_STRAP", Value=11)]
            _STRAP = 11,
            [global::ProtoBuf.ProtoEnum(Name=@"PLATE_SIZE_NOMINAL_4X2", Value=12)]
            PLATE_SIZE_NOMINAL_4X2 = 12,
            [global::ProtoBuf.ProtoEnum(Name=@"PLATE_SIZE_NOMINAL_6X2", Value=13)]
            PLATE_SIZE_NOMINAL_6X2 = 13,
            [global::ProtoBuf.ProtoEnum(Name=@"PLATE_SIZE_NOMINAL_8X2", Value=14)]
            PLATE_SIZE_NOMINAL_8X2 = 14,
        }

        /// <summary>
        /// Backing field for source, declared after the nested enums. Field initializers run when
        /// an instance is constructed, so where they are declared does not affect their defaults.
        /// </summary>
        private Support.SupportSource _source = Support.SupportSource.SS_GENERIC_SUPPORT;
        
        /// <summary>
        /// No initializer, so it starts false, which agrees with canApplySafetyFactor's
        /// DefaultValue.
        /// </summary>
        private bool _canApplySafetyFactor;
        /// <summary>
        /// It must stay true to match isBevelSlopeIndicatorVisible's DefaultValue, or a stored true
        /// would be lost on read.
        /// </summary>
        private bool _isBevelSlopeIndicatorVisible = true;
        /// <summary>
        /// It must stay true to match isNotchDimensionVisible's DefaultValue, for the same reason
        /// as the bevel indicator flag.
        /// </summary>
        private bool _isNotchDimensionVisible = true;

        /// <summary>
        /// It must equal the BLC_Expected DefaultValue on tag 40, so that a message without that
        /// tag reads back as BLC_Expected.
        /// </summary>
        private BearingLengthCondition _bearingLengthCondition = BearingLengthCondition.BLC_Expected;

        /// <summary>
        /// An explicit IExtensible implementation, so it is not part of Support's public surface.
        /// protobuf-net calls it when it needs storage for unmapped tags.
        /// Extensible.GetExtensionObject creates the extension into extensionObject through the ref
        /// only when createIfMissing is true; otherwise it returns whatever is already held,
        /// possibly null.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
    }

}
