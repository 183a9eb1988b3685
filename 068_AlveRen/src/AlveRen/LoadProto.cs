/*
 * Defines protobuf-net message contracts for structural loads so they can be written to and read
 * from the protocol buffer wire format. Load is the shared core: it holds a start and end, a list
 * of LoadComponent values and optional LinkedLoadInfo and LoadCalculation sub-messages, and both
 * AxialLoad and GenericLoad embed one through their load member. GenericLoad also embeds Tributary
 * and Eccentricity and can nest further GenericLoad instances in its own list, forming a tree.
 * Every class keeps unrecognised fields in an extension object, so data carrying tags unknown here
 * survives a read-and-write round trip.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace AlveRen
{
    /// <summary>
    /// One typed portion of a load, with a value at its start and one at its end; Load keeps any
    /// number of these in loadComponentColl. The wire identifies each member only by its
    /// ProtoMember tag, so tags must stay unchanged when properties are renamed or reordered, while
    /// the Name strings only affect generated schema text.
    /// </summary>
    [Serializable, ProtoContract(Name = @"LoadComponent")]
    public class LoadComponent : IExtensible
    {
        public LoadComponent() { }

        /// <summary>
        /// The initializer and the DefaultValue attribute must agree. protobuf-net skips writing a
        /// non-required member whose value equals its DefaultValue, and on reading a message
        /// without that member the property keeps whatever the initializer set. If the two
        /// differed, a DEADLOAD value would be dropped on write and come back as the initializer's
        /// value.
        /// </summary>
        private LoadComponentTypeEnum _loadComponentTypeEnum = LoadComponentTypeEnum.DEADLOAD;
        [ProtoMember(1, IsRequired = false, Name = @"loadComponentTypeEnum", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(LoadComponentTypeEnum.DEADLOAD)]
        public LoadComponentTypeEnum loadComponentTypeEnum
        {
            get { return _loadComponentTypeEnum; }
            set { _loadComponentTypeEnum = value; }
        }

        /// <summary>
        /// FixedSize stores the float as four bytes regardless of magnitude; a value of 0 matches
        /// the default and is not written at all, so an absent startValue reads back as 0.
        /// </summary>
        private float _startValue = default(float);
        [ProtoMember(2, IsRequired = false, Name = @"startValue", DataFormat = DataFormat.FixedSize)]
        [DefaultValue(default(float))]
        public float startValue
        {
            get { return _startValue; }
            set { _startValue = value; }
        }

        private float _endValue = default(float);
        [ProtoMember(3, IsRequired = false, Name = @"endValue", DataFormat = DataFormat.FixedSize)]
        [DefaultValue(default(float))]
        public float endValue
        {
            get { return _endValue; }
            set { _endValue = value; }
        }

        /// <summary>
        /// A null array equals the declared default and is omitted from the output; after reading a
        /// message without this field the property stays null, so callers must handle a null GUID.
        /// </summary>
        private byte[] _GUID = null;
        [ProtoMember(4, IsRequired = false, Name = @"GUID", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public byte[] GUID
        {
            get { return _GUID; }
            set { _GUID = value; }
        }

        /// <summary>
        /// Holds fields whose tags this class does not declare, so they can be written back
        /// unchanged; protobuf-net reaches it through the explicit IExtensible implementation
        /// below, creating the store only when createIfMissing is true.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// The common load record embedded by AxialLoad and GenericLoad. Its LinkedLoadInfo and
    /// LoadCalculation sub-messages stay null and are not written unless assigned, so code reading
    /// a Load must check both before use.
    /// </summary>
    [Serializable, ProtoContract(Name = @"Load")]
    public class Load : IExtensible
    {
        public Load() { }

        private LoadTypeEnum _loadTypeEnum = LoadTypeEnum.POINTLOAD;
        [ProtoMember(1, IsRequired = false, Name = @"loadTypeEnum", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(LoadTypeEnum.POINTLOAD)]
        public LoadTypeEnum loadTypeEnum
        {
            get { return _loadTypeEnum; }
            set { _loadTypeEnum = value; }
        }

        /// <summary>
        /// start and end are stored as given with no ordering check, so a span whose end lies
        /// before its start survives a round trip unchanged.
        /// </summary>
        private double _start = default(double);
        [ProtoMember(2, IsRequired = false, Name = @"start", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double start
        {
            get { return _start; }
            set { _start = value; }
        }

        private double _end = default(double);
        [ProtoMember(3, IsRequired = false, Name = @"end", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double end
        {
            get { return _end; }
            set { _end = value; }
        }

        /// <summary>
        /// Repeated member with a getter only: protobuf-net adds decoded items into this list
        /// instance rather than replacing it, so the list must be created here and kept readonly.
        /// An empty list writes nothing, and there is no DefaultValue because repeated fields have
        /// none; merging data into an existing Load appends to the items already present.
        /// </summary>
        private readonly System.Collections.Generic.List<LoadComponent> _loadComponentColl = new System.Collections.Generic.List<LoadComponent>();
        [ProtoMember(4, Name = @"loadComponentColl", DataFormat = DataFormat.Default)]
        public System.Collections.Generic.List<LoadComponent> loadComponentColl
        {
            get { return _loadComponentColl; }
        }

        /// <summary>
        /// Encoded as a plain varint: a negative ID is sign-extended and takes ten bytes on the
        /// wire, while 0 equals the default and is not written.
        /// </summary>
        private int _loadID = default(int);
        [ProtoMember(5, IsRequired = false, Name = @"loadID", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int loadID
        {
            get { return _loadID; }
            set { _loadID = value; }
        }

        /// <summary>
        /// NONE is both initializer and DefaultValue, so it is omitted on write and an absent field
        /// reads back as NONE.
        /// </summary>
        private SideLoadTypeEnum _sideLoadTypeEnum = SideLoadTypeEnum.NONE;
        [ProtoMember(6, IsRequired = false, Name = @"sideLoadTypeEnum", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(SideLoadTypeEnum.NONE)]
        public SideLoadTypeEnum sideLoadTypeEnum
        {
            get { return _sideLoadTypeEnum; }
            set { _sideLoadTypeEnum = value; }
        }

        /// <summary>
        /// Defaults to the empty string, which is not written; a null description is also skipped
        /// on write, so after a round trip it reads back as the empty string from this initializer
        /// rather than null.
        /// </summary>
        private string _description = @"";
        [ProtoMember(7, IsRequired = false, Name = @"description", DataFormat = DataFormat.Default)]
        [DefaultValue(@"")]
        public string description
        {
            get { return _description; }
            set { _description = value; }
        }

        private bool _bReferenceRight = default(bool);
        [ProtoMember(8, IsRequired = false, Name = @"bReferenceRight", DataFormat = DataFormat.Default)]
        [DefaultValue(default(bool))]
        public bool bReferenceRight
        {
            get { return _bReferenceRight; }
            set { _bReferenceRight = value; }
        }

        /// <summary>
        /// The property and wire Name say history while the type is LoadSourceTypeEnum; only tag 9
        /// matters for compatibility with stored data.
        /// </summary>
        private LoadSourceTypeEnum _loadHistoryEnum = LoadSourceTypeEnum.ORIGINALY_APPLIED;
        [ProtoMember(9, IsRequired = false, Name = @"loadHistoryEnum", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(LoadSourceTypeEnum.ORIGINALY_APPLIED)]
        public LoadSourceTypeEnum loadHistoryEnum
        {
            get { return _loadHistoryEnum; }
            set { _loadHistoryEnum = value; }
        }

        private byte[] _GUID = null;
        [ProtoMember(10, IsRequired = false, Name = @"GUID", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public byte[] GUID
        {
            get { return _GUID; }
            set { _GUID = value; }
        }

        /// <summary>
        /// Nested message left null unless assigned; a null value is omitted, and reading a message
        /// that carries tag 11 creates a new LinkedLoadInfo and fills it from the embedded bytes.
        /// </summary>
        private LinkedLoadInfo _linkedLoadInfo = null;
        [ProtoMember(11, IsRequired = false, Name = @"linkedLoadInfo", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public LinkedLoadInfo linkedLoadInfo
        {
            get { return _linkedLoadInfo; }
            set { _linkedLoadInfo = value; }
        }

        private LoadCalculation _loadCalculation = null;
        [ProtoMember(12, IsRequired = false, Name = @"loadCalculation", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public LoadCalculation loadCalculation
        {
            get { return _loadCalculation; }
            set { _loadCalculation = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Wraps a Load with weak- and strong-axis eccentricity values and an EccentricityEnum. These
    /// three members repeat the fields of Eccentricity but under tags 2 to 4 instead of 1 to 3, so
    /// the two messages are not interchangeable on the wire and each must be read with its own
    /// type.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AxialLoad")]
    public class AxialLoad : IExtensible
    {
        public AxialLoad() { }

        /// <summary>
        /// A null load is skipped on write and stays null after reading, so consumers must check it
        /// before reaching the span or components.
        /// </summary>
        private Load _load = null;
        [ProtoMember(1, IsRequired = false, Name = @"load", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public Load load
        {
            get { return _load; }
            set { _load = value; }
        }

        private double _eWeakAxis = default(double);
        [ProtoMember(2, IsRequired = false, Name = @"eWeakAxis", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double eWeakAxis
        {
            get { return _eWeakAxis; }
            set { _eWeakAxis = value; }
        }

        private double _eStrongAxis = default(double);
        [ProtoMember(3, IsRequired = false, Name = @"eStrongAxis", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double eStrongAxis
        {
            get { return _eStrongAxis; }
            set { _eStrongAxis = value; }
        }

        private EccentricityEnum _eccentricity = EccentricityEnum.KCONCENTRIC;
        [ProtoMember(4, IsRequired = false, Name = @"eccentricity", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(EccentricityEnum.KCONCENTRIC)]
        public EccentricityEnum eccentricity
        {
            get { return _eccentricity; }
            set { _eccentricity = value; }
        }

        private byte[] _GUID = null;
        [ProtoMember(5, IsRequired = false, Name = @"GUID", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public byte[] GUID
        {
            get { return _GUID; }
            set { _GUID = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Carries three byte-array identifiers and a bearing number, plus a direction held in the
    /// nested LoadDirection enum; each identifier is null and omitted until assigned.
    /// </summary>
    [Serializable, ProtoContract(Name = @"LinkedLoadInfo")]
    public class LinkedLoadInfo : IExtensible
    {
        public LinkedLoadInfo() { }

        private byte[] _sourceMemberGUID = null;
        [ProtoMember(1, IsRequired = false, Name = @"sourceMemberGUID", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public byte[] sourceMemberGUID
        {
            get { return _sourceMemberGUID; }
            set { _sourceMemberGUID = value; }
        }

        /// <summary>
        /// Same varint rule as Load.loadID: 0 is omitted and a negative number takes ten bytes.
        /// </summary>
        private int _sourceBearingID = default(int);
        [ProtoMember(2, IsRequired = false, Name = @"sourceBearingID", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int sourceBearingID
        {
            get { return _sourceBearingID; }
            set { _sourceBearingID = value; }
        }

        private LoadDirection _loadDirection = LoadDirection.Downward;
        [ProtoMember(3, IsRequired = false, Name = @"loadDirection", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(LoadDirection.Downward)]
        public LoadDirection loadDirection
        {
            get { return _loadDirection; }
            set { _loadDirection = value; }
        }

        private byte[] _pocketGUID = null;
        [ProtoMember(4, IsRequired = false, Name = @"pocketGUID", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public byte[] pocketGUID
        {
            get { return _pocketGUID; }
            set { _pocketGUID = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        /// <summary>
        /// The ProtoEnum values fix the numbers written on the wire, so existing members must keep
        /// them. Downward is 0 and also the default for loadDirection, so a message without tag 3
        /// reads back as Downward.
        /// </summary>
        [ProtoContract(Name = @"LoadDirection")]
        public enum LoadDirection
        {
            [ProtoEnum(Name = @"Downward", Value = 0)]
            Downward = 0,
            [ProtoEnum(Name = @"Uplift", Value = 1)]
            Uplift = 1
        }
    }

    /// <summary>
    /// Combines a core Load with Tributary and Eccentricity sub-messages, a type, a category and a
    /// standard flag. Child GenericLoad objects in loadColl make a serialized GenericLoad a tree
    /// whose depth is bounded only by the data.
    /// </summary>
    [Serializable, ProtoContract(Name = @"GenericLoad")]
    public class GenericLoad : IExtensible
    {
        public GenericLoad() { }

        private Load _load = null;
        [ProtoMember(1, IsRequired = false, Name = @"load", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public Load load
        {
            get { return _load; }
            set { _load = value; }
        }

        /// <summary>
        /// Like load and eccentricity, this sub-message is null unless assigned and is then neither
        /// written nor recreated on read.
        /// </summary>
        private Tributary _tributary = null;
        [ProtoMember(2, IsRequired = false, Name = @"tributary", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public Tributary tributary
        {
            get { return _tributary; }
            set { _tributary = value; }
        }

        private Eccentricity _eccentricity = null;
        [ProtoMember(3, IsRequired = false, Name = @"eccentricity", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public Eccentricity eccentricity
        {
            get { return _eccentricity; }
            set { _eccentricity = value; }
        }

        /// <summary>
        /// LT_AreaLoad is the default, so it is omitted from the output and an absent loadType
        /// reads back as LT_AreaLoad; enums are written as a varint of their numeric value.
        /// </summary>
        private GenericLoadType _loadType = GenericLoadType.LT_AreaLoad;
        [ProtoMember(4, IsRequired = false, Name = @"loadType", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(GenericLoadType.LT_AreaLoad)]
        public GenericLoadType loadType
        {
            get { return _loadType; }
            set { _loadType = value; }
        }

        private bool _bStandardLoad = default(bool);
        [ProtoMember(5, IsRequired = false, Name = @"bStandardLoad", DataFormat = DataFormat.Default)]
        [DefaultValue(default(bool))]
        public bool bStandardLoad
        {
            get { return _bStandardLoad; }
            set { _bStandardLoad = value; }
        }

        /// <summary>
        /// LC_Analysis follows the same rule: never written, and restored by the initializer when
        /// the field is absent.
        /// </summary>
        private GenericLoadCategory _category = GenericLoadCategory.LC_Analysis;
        [ProtoMember(6, IsRequired = false, Name = @"category", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(GenericLoadCategory.LC_Analysis)]
        public GenericLoadCategory category
        {
            get { return _category; }
            set { _category = value; }
        }

        /// <summary>
        /// Each child is written as a nested length-prefixed message, recursively including its own
        /// loadColl. Tags jump from 6 to 50 and then to 100 for GUID, so any new member needs a tag
        /// that does not clash with these.
        /// </summary>
        private readonly System.Collections.Generic.List<GenericLoad> _loadColl = new System.Collections.Generic.List<GenericLoad>();
        [ProtoMember(50, Name = @"loadColl", DataFormat = DataFormat.Default)]
        public System.Collections.Generic.List<GenericLoad> loadColl
        {
            get { return _loadColl; }
        }

        private byte[] _GUID = null;
        [ProtoMember(100, IsRequired = false, Name = @"GUID", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public byte[] GUID
        {
            get { return _GUID; }
            set { _GUID = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Holds numeric results attached to a Load through its loadCalculation member: an ocs value, a
    /// component type, a total and two ratios. Nothing in this class ties the ratios to each other
    /// or to the total, so any consistency between them depends on whoever sets them.
    /// </summary>
    [Serializable, ProtoContract(Name = @"LoadCalculation")]
    public class LoadCalculation : IExtensible
    {
        public LoadCalculation() { }

        private double _ocs = default(double);
        [ProtoMember(1, IsRequired = false, Name = @"ocs", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double ocs
        {
            get { return _ocs; }
            set { _ocs = value; }
        }

        private LoadComponentTypeEnum _loadComponentType = LoadComponentTypeEnum.DEADLOAD;
        [ProtoMember(2, IsRequired = false, Name = @"loadComponentType", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(LoadComponentTypeEnum.DEADLOAD)]
        public LoadComponentTypeEnum loadComponentType
        {
            get { return _loadComponentType; }
            set { _loadComponentType = value; }
        }

        private double _totalLoad = default(double);
        [ProtoMember(3, IsRequired = false, Name = @"totalLoad", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double totalLoad
        {
            get { return _totalLoad; }
            set { _totalLoad = value; }
        }

        private double _liveLoadRatio = default(double);
        [ProtoMember(4, IsRequired = false, Name = @"liveLoadRatio", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double liveLoadRatio
        {
            get { return _liveLoadRatio; }
            set { _liveLoadRatio = value; }
        }

        private double _deadLoadRatio = default(double);
        [ProtoMember(5, IsRequired = false, Name = @"deadLoadRatio", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double deadLoadRatio
        {
            get { return _deadLoadRatio; }
            set { _deadLoadRatio = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Holds an overall tributary value and separate left and right values, with bSetTributary as a
    /// flag stored alongside them; the three values are floats written as four-byte fixed fields
    /// and 0 is omitted.
    /// </summary>
    [Serializable, ProtoContract(Name = @"Tributary")]
    public class Tributary : IExtensible
    {
        public Tributary() { }

        private bool _bSetTributary = default(bool);
        [ProtoMember(1, IsRequired = false, Name = @"bSetTributary", DataFormat = DataFormat.Default)]
        [DefaultValue(default(bool))]
        public bool bSetTributary
        {
            get { return _bSetTributary; }
            set { _bSetTributary = value; }
        }

        private float _tributary = default(float);
        [ProtoMember(2, IsRequired = false, Name = @"tributary", DataFormat = DataFormat.FixedSize)]
        [DefaultValue(default(float))]
        public float tributary
        {
            get { return _tributary; }
            set { _tributary = value; }
        }
        /// <summary>
        /// The backing field sits above the blank line, but the attributes below still apply to the
        /// tributaryLeft property, not to this field.
        /// </summary>
        private float _tributaryLeft = default(float);

        [ProtoMember(3, IsRequired = false, Name = @"tributaryLeft", DataFormat = DataFormat.FixedSize)]
        [DefaultValue(default(float))]
        public float tributaryLeft
        {
            get { return _tributaryLeft; }
            set { _tributaryLeft = value; }
        }

        private float _tributaryRight = default(float);
        [ProtoMember(4, IsRequired = false, Name = @"tributaryRight", DataFormat = DataFormat.FixedSize)]
        [DefaultValue(default(float))]
        public float tributaryRight
        {
            get { return _tributaryRight; }
            set { _tributaryRight = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Weak- and strong-axis eccentricity values with a kind, embedded in GenericLoad under tag 3;
    /// tags here start at 1, unlike the matching members of AxialLoad.
    /// </summary>
    [Serializable, ProtoContract(Name = @"Eccentricity")]
    public class Eccentricity : IExtensible
    {
        public Eccentricity() { }

        private double _eWeakAxis = default(double);
        [ProtoMember(1, IsRequired = false, Name = @"eWeakAxis", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double eWeakAxis
        {
            get { return _eWeakAxis; }
            set { _eWeakAxis = value; }
        }

        private double _eStrongAxis = default(double);
        [ProtoMember(2, IsRequired = false, Name = @"eStrongAxis", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(double))]
        public double eStrongAxis
        {
            get { return _eStrongAxis; }
            set { _eStrongAxis = value; }
        }

        /// <summary>
        /// KCONCENTRIC is both initializer and DefaultValue, so it is never written and an absent
        /// field reads back as KCONCENTRIC.
        /// </summary>
        private EccentricityEnum _eccentricity = EccentricityEnum.KCONCENTRIC;
        [ProtoMember(3, IsRequired = false, Name = @"eccentricity", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(EccentricityEnum.KCONCENTRIC)]
        public EccentricityEnum eccentricity
        {
            get { return _eccentricity; }
            set { _eccentricity = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
