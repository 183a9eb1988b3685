/*
 * Describes one structural member as a protobuf-net message. It holds the member's product, member
 * type, load duration factors, horizontal or vertical payload, design settings such as service
 * level, importance factor, terrain and code part, user text, connection inputs, and lists of
 * construction details, loads and location analyses. The nested enums give the allowed values of
 * the enum-typed fields, each pinned to an explicit wire number by ProtoEnum. Nothing here reads
 * or checks the values. Callers fill the properties, and protobuf-net writes each member under its
 * ProtoMember number, skipping a value that equals its DefaultValue.
 */
#pragma warning disable CS1591, CS0612, CS0618, CS3021, IDE1006
namespace AlveRen
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"MemberPayload")]
    public class MemberPayload : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Has no initializer, so the field starts at 0, which is SS_USE_DB and equals the
        /// DefaultValue. The same holds for every enum field below without an initializer: each of
        /// their DefaultValues is the enum member numbered 0.
        /// </summary>
        private MemberPayload.ShearStiffnessUseEnum _shearStiffnessUseEnum;
        /// <summary>
        /// Field numbers, not declaration order, identify members on the wire. Changing a number
        /// stops data written under the old number from landing here. No member of this class uses
        /// number 2.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"shearStiffnessUseEnum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(MemberPayload.ShearStiffnessUseEnum.SS_USE_DB)]
        public MemberPayload.ShearStiffnessUseEnum shearStiffnessUseEnum
        {
            get { return _shearStiffnessUseEnum; }
            set { _shearStiffnessUseEnum = value; }
        }
        /// <summary>
        /// Message-typed members like this one are written as nested messages. A null reference
        /// writes nothing, and reading data that lacks the field leaves the property null.
        /// </summary>
        private Product _product;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"product", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public Product product
        {
            get { return _product; }
            set { _product = value; }
        }
        /// <summary>
        /// The wire carries the number from DesignEngineMemberTypeEnum, so MT_JOIST (0) is never
        /// written and is what an absent field reads back as.
        /// </summary>
        private MemberPayload.DesignEngineMemberTypeEnum _memberTypeEnum;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"memberTypeEnum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(MemberPayload.DesignEngineMemberTypeEnum.MT_JOIST)]
        public MemberPayload.DesignEngineMemberTypeEnum memberTypeEnum
        {
            get { return _memberTypeEnum; }
            set { _memberTypeEnum = value; }
        }
        /// <summary>
        /// Null unless set. Reading data without field 5 leaves it null, so readers of this
        /// property must allow for that.
        /// </summary>
        private LoadDurationFactorsInput _loadDurationFactorsInput;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"loadDurationFactorsInput", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public LoadDurationFactorsInput loadDurationFactorsInput
        {
            get { return _loadDurationFactorsInput; }
            set { _loadDurationFactorsInput = value; }
        }
        /// <summary>
        /// Paired with preferredMultiPlyFastenerVendorEnum (field 14). The two are stored
        /// independently, and nothing here ties one to the other.
        /// </summary>
        private MemberPayload.MultiPlyFastenerTypeEnum _preferredMultiPlyFastenerTypeEnum;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"preferredMultiPlyFastenerTypeEnum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(MemberPayload.MultiPlyFastenerTypeEnum.BOLTS)]
        public MemberPayload.MultiPlyFastenerTypeEnum preferredMultiPlyFastenerTypeEnum
        {
            get { return _preferredMultiPlyFastenerTypeEnum; }
            set { _preferredMultiPlyFastenerTypeEnum = value; }
        }
        /// <summary>
        /// Field 7 and field 8 (the vertical payload) are independent nested messages. This class
        /// lets both be set, or both be null, at the same time.
        /// </summary>
        private HorizontalMemberPayloadDTO _horizontalMemberPayload;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"horizontalMemberPayload", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public HorizontalMemberPayloadDTO horizontalMemberPayload
        {
            get { return _horizontalMemberPayload; }
            set { _horizontalMemberPayload = value; }
        }
        private VerticalMemberPayloadDTO _verticalMemberPayload;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"verticalMemberPayload", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public VerticalMemberPayloadDTO verticalMemberPayload
        {
            get { return _verticalMemberPayload; }
            set { _verticalMemberPayload = value; }
        }
        /// <summary>
        /// DRY_SC1 is 0, so a dry service level is never written and is also what a freshly
        /// constructed payload holds.
        /// </summary>
        private MemberPayload.ServiceLevelEnum _serviceLevelEnum;
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"serviceLevelEnum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(MemberPayload.ServiceLevelEnum.DRY_SC1)]
        public MemberPayload.ServiceLevelEnum serviceLevelEnum
        {
            get { return _serviceLevelEnum; }
            set { _serviceLevelEnum = value; }
        }
        /// <summary>
        /// USE_UNKNOWN (0) is the default, so a payload whose usage category was never assigned
        /// reads back as USE_UNKNOWN.
        /// </summary>
        private MemberPayload.UsageCategoryEnum _usageCategoryEnum;
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"usageCategoryEnum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(MemberPayload.UsageCategoryEnum.USE_UNKNOWN)]
        public MemberPayload.UsageCategoryEnum usageCategoryEnum
        {
            get { return _usageCategoryEnum; }
            set { _usageCategoryEnum = value; }
        }
        /// <summary>
        /// Written as length-delimited bytes when not null. The array's length is not checked here,
        /// so any length set by a caller is written as is.
        /// </summary>
        private byte[] _GUID;
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"GUID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public byte[] GUID
        {
            get { return _GUID; }
            set { _GUID = value; }
        }
        /// <summary>
        /// This and the other string properties share one rule: a null assigned to them writes
        /// nothing, and on read the field takes its initializer value.
        /// </summary>
        private string _strMemberDescription = "";
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name = @"strMemberDescription", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string strMemberDescription
        {
            get { return _strMemberDescription; }
            set { _strMemberDescription = value; }
        }
        /// <summary>
        /// Same byte-array handling as GUID under a separate field number, 13. The two arrays are
        /// unrelated as far as this class is concerned.
        /// </summary>
        private byte[] _entityID;
        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name = @"entityID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public byte[] entityID
        {
            get { return _entityID; }
            set { _entityID = value; }
        }
        /// <summary>
        /// The initializer and the DefaultValue must name the same member. A value equal to the
        /// DefaultValue is not written, and on read the absent field takes whatever the
        /// constructor's initializer sets.
        /// </summary>
        private ConnectorVendorEnum _preferredMultiPlyFastenerVendorEnum = ConnectorVendorEnum.kFastenerNeutral;
        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name = @"preferredMultiPlyFastenerVendorEnum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(ConnectorVendorEnum.kFastenerNeutral)]
        public ConnectorVendorEnum preferredMultiPlyFastenerVendorEnum
        {
            get { return _preferredMultiPlyFastenerVendorEnum; }
            set { _preferredMultiPlyFastenerVendorEnum = value; }
        }
        /// <summary>
        /// IF_Normal is 1, not the enum's zero value. Without this initializer, a payload written
        /// with IF_Normal would send nothing for field 15 and read back as IF_Low (0).
        /// </summary>
        private MemberPayload.ImportanceFactorEnum _importanceFactorEnum = MemberPayload.ImportanceFactorEnum.IF_Normal;
        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name = @"importanceFactorEnum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(MemberPayload.ImportanceFactorEnum.IF_Normal)]
        public MemberPayload.ImportanceFactorEnum importanceFactorEnum
        {
            get { return _importanceFactorEnum; }
            set { _importanceFactorEnum = value; }
        }
        /// <summary>
        /// PN_Part4 is 4, and the enum's zero value is PN_None. This initializer is what turns a
        /// skipped PN_Part4 back into PN_Part4 on read, instead of PN_None.
        /// </summary>
        private MemberPayload.PartNumberEnum _partNumberEnum = MemberPayload.PartNumberEnum.PN_Part4;
        [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name = @"partNumberEnum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(MemberPayload.PartNumberEnum.PN_Part4)]
        public MemberPayload.PartNumberEnum partNumberEnum
        {
            get { return _partNumberEnum; }
            set { _partNumberEnum = value; }
        }
        /// <summary>
        /// TwosComplement writes the int as a plain varint. 0 is skipped, a small positive value
        /// takes one or two bytes, and a negative value takes ten.
        /// </summary>
        private int _province;
        [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name = @"province", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int province
        {
            get { return _province; }
            set { _province = value; }
        }
        /// <summary>
        /// Same encoding and zero default as province under field 18. Nothing here relates the two
        /// numbers to each other.
        /// </summary>
        private int _ville;
        [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name = @"ville", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ville
        {
            get { return _ville; }
            set { _ville = value; }
        }
        /// <summary>
        /// Only TR_Open (0) and TR_Rough (1) are defined. TR_Open is both the default and the value
        /// an unassigned payload holds.
        /// </summary>
        private MemberPayload.TerrainEnum _terrainEnum;
        [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name = @"terrainEnum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(MemberPayload.TerrainEnum.TR_Open)]
        public MemberPayload.TerrainEnum terrainEnum
        {
            get { return _terrainEnum; }
            set { _terrainEnum = value; }
        }
        private string _strUsage = "";
        [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name = @"strUsage", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string strUsage
        {
            get { return _strUsage; }
            set { _strUsage = value; }
        }
        /// <summary>
        /// The default is en_US (0), so only fr_CA is ever written for this field.
        /// </summary>
        private MemberPayload.LanguageEnum _language;
        [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name = @"language", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(MemberPayload.LanguageEnum.en_US)]
        public MemberPayload.LanguageEnum language
        {
            get { return _language; }
            set { _language = value; }
        }
        private string _strUserNotes = "";
        [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name = @"strUserNotes", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string strUserNotes
        {
            get { return _strUserNotes; }
            set { _strUserNotes = value; }
        }
        private string _strUserNotesDescription = "";
        [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name = @"strUserNotesDescription", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string strUserNotesDescription
        {
            get { return _strUserNotesDescription; }
            set { _strUserNotesDescription = value; }
        }
        /// <summary>
        /// Get-only and created with the object. protobuf-net fills the existing list by adding
        /// items, so reading into an object that already holds entries appends to them. An empty
        /// list writes nothing and reads back empty, never null.
        /// </summary>
        private readonly global::System.Collections.Generic.List<ConstructionDetails> _constructiondetailsColl = new global::System.Collections.Generic.List<ConstructionDetails>();
        [global::ProtoBuf.ProtoMember(24, Name = @"constructiondetailsColl", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<ConstructionDetails> constructiondetailsColl
        {
            get { return _constructiondetailsColl; }
        }

        /// <summary>
        /// Null by default, like the other nested message members. Field 31, lateralConnection, is
        /// a separate member and does not replace this one.
        /// </summary>
        private ConnectionInput _connectionsInput;
        [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name = @"connectionsInput", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public ConnectionInput connectionsInput
        {
            get { return _connectionsInput; }
            set { _connectionsInput = value; }
        }
        /// <summary>
        /// memberName, memberPrefix and memberDescription are three separate strings. Field 12,
        /// strMemberDescription, is a fourth, independent one.
        /// </summary>
        private string _memberName = "";
        [global::ProtoBuf.ProtoMember(26, IsRequired = false, Name = @"memberName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string memberName
        {
            get { return _memberName; }
            set { _memberName = value; }
        }
        private string _memberPrefix = "";
        [global::ProtoBuf.ProtoMember(27, IsRequired = false, Name = @"memberPrefix", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string memberPrefix
        {
            get { return _memberPrefix; }
            set { _memberPrefix = value; }
        }
        private string _memberDescription = "";
        [global::ProtoBuf.ProtoMember(28, IsRequired = false, Name = @"memberDescription", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string memberDescription
        {
            get { return _memberDescription; }
            set { _memberDescription = value; }
        }
        /// <summary>
        /// Null unless assigned, and skipped on write while null.
        /// </summary>
        private ProductFilterSelection _productFilterSelection;
        [global::ProtoBuf.ProtoMember(29, IsRequired = false, Name = @"productFilterSelection", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public ProductFilterSelection productFilterSelection
        {
            get { return _productFilterSelection; }
            set { _productFilterSelection = value; }
        }
        /// <summary>
        /// Defaults to true, so true is the skipped value and only false is sent. A payload written
        /// with false reads back false; an absent field reads back true.
        /// </summary>
        private bool _allowBearingAnalysis = true;
        [global::ProtoBuf.ProtoMember(30, IsRequired = false, Name = @"allowBearingAnalysis", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(true)]
        public bool allowBearingAnalysis
        {
            get { return _allowBearingAnalysis; }
            set { _allowBearingAnalysis = value; }
        }
        private LateralConnection _lateralConnection;
        [global::ProtoBuf.ProtoMember(31, IsRequired = false, Name = @"lateralConnection", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public LateralConnection lateralConnection
        {
            get { return _lateralConnection; }
            set { _lateralConnection = value; }
        }
        /// <summary>
        /// Repeated field 32. The order of GenericLoad items is kept on the wire, and the same
        /// append-on-read behaviour as constructiondetailsColl applies.
        /// </summary>
        private readonly global::System.Collections.Generic.List<GenericLoad> _loadColl = new global::System.Collections.Generic.List<GenericLoad>();
        [global::ProtoBuf.ProtoMember(32, Name = @"loadColl", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<GenericLoad> loadColl
        {
            get { return _loadColl; }
        }

        /// <summary>
        /// false is the default and is not written, so only true appears on the wire.
        /// </summary>
        private bool _bIsWallComponent;
        [global::ProtoBuf.ProtoMember(33, IsRequired = false, Name = @"bIsWallComponent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool bIsWallComponent
        {
            get { return _bIsWallComponent; }
            set { _bIsWallComponent = value; }
        }
        /// <summary>
        /// Holds a ComponentAnalysisStatus. CAS_NORMAL (0) is the skipped default, and the three
        /// CAS_IGNORED values are each written explicitly.
        /// </summary>
        private MemberPayload.ComponentAnalysisStatus _ignoredComponent;
        [global::ProtoBuf.ProtoMember(34, IsRequired = false, Name = @"ignoredComponent", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(MemberPayload.ComponentAnalysisStatus.CAS_NORMAL)]
        public MemberPayload.ComponentAnalysisStatus ignoredComponent
        {
            get { return _ignoredComponent; }
            set { _ignoredComponent = value; }
        }
        /// <summary>
        /// Defaults to false and is written only when true.
        /// </summary>
        private bool _bConsiderBearingLength;
        [global::ProtoBuf.ProtoMember(35, IsRequired = false, Name = @"bConsiderBearingLength", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool bConsiderBearingLength
        {
            get { return _bConsiderBearingLength; }
            set { _bConsiderBearingLength = value; }
        }
        /// <summary>
        /// MS_OTHER is 1, and MS_IGNORE holds the zero value. This initializer is what makes an
        /// absent status read back as MS_OTHER rather than MS_IGNORE.
        /// </summary>
        private MemberPayload.MemberStatus _status = MemberPayload.MemberStatus.MS_OTHER;
        [global::ProtoBuf.ProtoMember(36, IsRequired = false, Name = @"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(MemberPayload.MemberStatus.MS_OTHER)]
        public MemberPayload.MemberStatus status
        {
            get { return _status; }
            set { _status = value; }
        }
        /// <summary>
        /// Nested message, null by default.
        /// </summary>
        private TagVisibility _tagVisibility;
        [global::ProtoBuf.ProtoMember(37, IsRequired = false, Name = @"tagVisibility", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public TagVisibility tagVisibility
        {
            get { return _tagVisibility; }
            set { _tagVisibility = value; }
        }
        /// <summary>
        /// Repeated field 38 of nested LocationAnalysisInput messages, read back in the order
        /// written. Each element carries its own fields and extension store.
        /// </summary>
        private readonly global::System.Collections.Generic.List<LocationAnalysisInput> _locationAnalysesInput = new global::System.Collections.Generic.List<LocationAnalysisInput>();
        [global::ProtoBuf.ProtoMember(38, Name = @"locationAnalysesInput", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<LocationAnalysisInput> locationAnalysesInput
        {
            get { return _locationAnalysesInput; }
        }

        /// <summary>
        /// HideAll (0) is the default, so only the other four views are written.
        /// </summary>
        private MemberPayload.LoadsTabViewEnum _loadsTabViewEnum;
        [global::ProtoBuf.ProtoMember(39, IsRequired = false, Name = @"loadsTabViewEnum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(MemberPayload.LoadsTabViewEnum.HideAll)]
        public MemberPayload.LoadsTabViewEnum loadsTabViewEnum
        {
            get { return _loadsTabViewEnum; }
            set { _loadsTabViewEnum = value; }
        }
        /// <summary>
        /// Hip (0) is the default, so Valley and Inner_Raft are the only values written for field
        /// 40.
        /// </summary>
        private MemberPayload.SimpleHipInputTypeEnum _simpleHipInputTypeEnum;
        [global::ProtoBuf.ProtoMember(40, IsRequired = false, Name = @"simpleHipInputTypeEnum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(MemberPayload.SimpleHipInputTypeEnum.Hip)]
        public MemberPayload.SimpleHipInputTypeEnum simpleHipInputTypeEnum
        {
            get { return _simpleHipInputTypeEnum; }
            set { _simpleHipInputTypeEnum = value; }
        }
        /// <summary>
        /// Backing store for fields in incoming data that this class does not declare. It lets the
        /// payload re-emit them unchanged, and it stays null until protobuf-net or a caller asks
        /// for it with createIfMissing true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        /// <summary>
        /// The number in each ProtoEnum Value is what travels on the wire, for this and every
        /// nested enum below. Renaming a member keeps old data readable as long as its Value stays;
        /// changing a Value does not.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"ShearStiffnessUseEnum")]
        public enum ShearStiffnessUseEnum
        {
            [global::ProtoBuf.ProtoEnum(Name = @"SS_USE_DB", Value = 0)]
            SS_USE_DB = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"SS_ON", Value = 1)]
            SS_ON = 1,
            [global::ProtoBuf.ProtoEnum(Name = @"SS_OFF", Value = 2)]
            SS_OFF = 2,
        }

        /// <summary>
        /// Values run from 0 to 47 with no gaps. Members from 12 onward include names close to
        /// earlier ones, such as Joist (40) beside MT_JOIST (0) and RIM (41) beside MT_RIM (8).
        /// They are distinct numbers, so a comparison against one never matches the other.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"DesignEngineMemberTypeEnum")]
        public enum DesignEngineMemberTypeEnum
        {
            [global::ProtoBuf.ProtoEnum(Name = @"MT_JOIST", Value = 0)]
            MT_JOIST = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"MT_DROPPEDFLOORBEAM", Value = 1)]
            MT_DROPPEDFLOORBEAM = 1,
            [global::ProtoBuf.ProtoEnum(Name = @"MT_ROOFBEAM", Value = 2)]
            MT_ROOFBEAM = 2,
            [global::ProtoBuf.ProtoEnum(Name = @"MT_RAFTER", Value = 3)]
            MT_RAFTER = 3,
            [global::ProtoBuf.ProtoEnum(Name = @"MT_SIMPLEHIP", Value = 4)]
            MT_SIMPLEHIP = 4,
            [global::ProtoBuf.ProtoEnum(Name = @"MT_COLUMN", Value = 5)]
            MT_COLUMN = 5,
            [global::ProtoBuf.ProtoEnum(Name = @"MT_TRIMMER", Value = 6)]
            MT_TRIMMER = 6,
            [global::ProtoBuf.ProtoEnum(Name = @"MT_HEADER", Value = 7)]
            MT_HEADER = 7,
            [global::ProtoBuf.ProtoEnum(Name = @"MT_RIM", Value = 8)]
            MT_RIM = 8,
            [global::ProtoBuf.ProtoEnum(Name = @"MT_WALLHEADER", Value = 9)]
            MT_WALLHEADER = 9,
            [global::ProtoBuf.ProtoEnum(Name = @"MT_BLOCKING", Value = 10)]
            MT_BLOCKING = 10,
            [global::ProtoBuf.ProtoEnum(Name = @"MT_FLUSHFLOORBEAM", Value = 11)]
            MT_FLUSHFLOORBEAM = 11,
            [global::ProtoBuf.ProtoEnum(Name = @"Horizontal", Value = 12)]
            Horizontal = 12,
            [global::ProtoBuf.ProtoEnum(Name = @"Beam", Value = 13)]
            Beam = 13,
            [global::ProtoBuf.ProtoEnum(Name = @"Major", Value = 14)]
            Major = 14,
            [global::ProtoBuf.ProtoEnum(Name = @"Backspan_of_a_cantilever_unfactored_loads", Value = 15)]
            Backspan_of_a_cantilever_unfactored_loads = 15,
            [global::ProtoBuf.ProtoEnum(Name = @"CANTILIVER", Value = 16)]
            CANTILIVER = 16,
            [global::ProtoBuf.ProtoEnum(Name = @"CompoundHip", Value = 17)]
            CompoundHip = 17,
            [global::ProtoBuf.ProtoEnum(Name = @"FloorBeam", Value = 18)]
            FloorBeam = 18,
            [global::ProtoBuf.ProtoEnum(Name = @"FloorJoistServiceNormal", Value = 19)]
            FloorJoistServiceNormal = 19,
            [global::ProtoBuf.ProtoEnum(Name = @"Girder", Value = 20)]
            Girder = 20,
            [global::ProtoBuf.ProtoEnum(Name = @"Hip_Valley", Value = 21)]
            Hip_Valley = 21,
            [global::ProtoBuf.ProtoEnum(Name = @"INTERIORJOIST", Value = 22)]
            INTERIORJOIST = 22,
            [global::ProtoBuf.ProtoEnum(Name = @"JOISTGIRDER", Value = 23)]
            JOISTGIRDER = 23,
            [global::ProtoBuf.ProtoEnum(Name = @"JackTruss", Value = 24)]
            JackTruss = 24,
            [global::ProtoBuf.ProtoEnum(Name = @"KingTruss", Value = 25)]
            KingTruss = 25,
            [global::ProtoBuf.ProtoEnum(Name = @"ShearWall", Value = 26)]
            ShearWall = 26,
            [global::ProtoBuf.ProtoEnum(Name = @"SimpleValley", Value = 27)]
            SimpleValley = 27,
            [global::ProtoBuf.ProtoEnum(Name = @"SlopedMember", Value = 28)]
            SlopedMember = 28,
            [global::ProtoBuf.ProtoEnum(Name = @"TruTrus", Value = 29)]
            TruTrus = 29,
            [global::ProtoBuf.ProtoEnum(Name = @"VaultedHip", Value = 30)]
            VaultedHip = 30,
            [global::ProtoBuf.ProtoEnum(Name = @"_BC_lateral", Value = 31)]
            _BC_lateral = 31,
            [global::ProtoBuf.ProtoEnum(Name = @"kSolidColumn", Value = 32)]
            kSolidColumn = 32,
            [global::ProtoBuf.ProtoEnum(Name = @"kUnknown", Value = 33)]
            kUnknown = 33,
            [global::ProtoBuf.ProtoEnum(Name = @"masonry_column", Value = 34)]
            masonry_column = 34,
            [global::ProtoBuf.ProtoEnum(Name=@"Blocking", Value=35)]
            Blocking = 35,
            [global::ProtoBuf.ProtoEnum(Name=@"Columns", Value=36)]
            Columns = 36,
            [global::ProtoBuf.ProtoEnum(Name=@"DroppedBeam", Value=37)]
            DroppedBeam = 37,
            [global::ProtoBuf.ProtoEnum(Name=@"FloorBeams", Value=38)]
            FloorBeams = 38,
            [global::ProtoBuf.ProtoEnum(Name=@"Headers", Value=39)]
            Headers = 39,
            [global::ProtoBuf.ProtoEnum(Name=@"Joist", Value=40)]
            Joist = 40,
            [global::ProtoBuf.ProtoEnum(Name=@"RIM", Value=41)]
            RIM = 41,
            [global::ProtoBuf.ProtoEnum(Name=@"Rafters", Value=42)]
            Rafters = 42,
            [global::ProtoBuf.ProtoEnum(Name=@"Rims", Value=43)]
            Rims = 43,
            [global::ProtoBuf.ProtoEnum(Name=@"RoofBeam", Value=44)]
            RoofBeam = 44,
            [global::ProtoBuf.ProtoEnum(Name=@"SimpleHips", Value=45)]
            SimpleHips = 45,
            [global::ProtoBuf.ProtoEnum(Name=@"Trimmers", Value=46)]
            Trimmers = 46,
            [global::ProtoBuf.ProtoEnum(Name=@"WallHeaders", Value=47)]
            WallHeaders = 47,
        }

        /// <summary>
        /// Three values, 0 to 2. BOLTS (0) is the field default.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"MultiPlyFastenerTypeEnum")]
        public enum MultiPlyFastenerTypeEnum
        {
            [global::ProtoBuf.ProtoEnum(Name = @"BOLTS", Value = 0)]
            BOLTS = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"NAILS", Value = 1)]
            NAILS = 1,
            [global::ProtoBuf.ProtoEnum(Name = @"SCREWS", Value = 2)]
            SCREWS = 2,
        }

        /// <summary>
        /// MOIST (3) and WET (4) are numbers separate from MOIST_SC2 (1) and WET_SC3 (2). Code that
        /// switches on this enum has to list each number it handles.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"ServiceLevelEnum")]
        public enum ServiceLevelEnum
        {
            [global::ProtoBuf.ProtoEnum(Name = @"DRY_SC1", Value = 0)]
            DRY_SC1 = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"MOIST_SC2", Value = 1)]
            MOIST_SC2 = 1,
            [global::ProtoBuf.ProtoEnum(Name = @"WET_SC3", Value = 2)]
            WET_SC3 = 2,
            [global::ProtoBuf.ProtoEnum(Name = @"MOIST", Value = 3)]
            MOIST = 3,
            [global::ProtoBuf.ProtoEnum(Name = @"WET", Value = 4)]
            WET = 4
        }

        /// <summary>
        /// Values 0 to 12 with no gaps. USE_UNKNOWN (0) is the field default.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"UsageCategoryEnum")]
        public enum UsageCategoryEnum
        {
            [global::ProtoBuf.ProtoEnum(Name = @"USE_UNKNOWN", Value = 0)]
            USE_UNKNOWN = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"USE_A", Value = 1)]
            USE_A = 1,
            [global::ProtoBuf.ProtoEnum(Name = @"USE_B", Value = 2)]
            USE_B = 2,
            [global::ProtoBuf.ProtoEnum(Name = @"USE_C", Value = 3)]
            USE_C = 3,
            [global::ProtoBuf.ProtoEnum(Name = @"USE_D", Value = 4)]
            USE_D = 4,
            [global::ProtoBuf.ProtoEnum(Name = @"USE_E", Value = 5)]
            USE_E = 5,
            [global::ProtoBuf.ProtoEnum(Name = @"USE_F", Value = 6)]
            USE_F = 6,
            [global::ProtoBuf.ProtoEnum(Name = @"USE_G", Value = 7)]
            USE_G = 7,
            [global::ProtoBuf.ProtoEnum(Name = @"USE_H", Value = 8)]
            USE_H = 8,
            [global::ProtoBuf.ProtoEnum(Name = @"USE_SNOW_LESS_THAN_1000", Value = 9)]
            USE_SNOW_LESS_THAN_1000 = 9,
            [global::ProtoBuf.ProtoEnum(Name = @"USE_SNOW_GTR_THAN_1000", Value = 10)]
            USE_SNOW_GTR_THAN_1000 = 10,
            [global::ProtoBuf.ProtoEnum(Name = @"USE_WIND", Value = 11)]
            USE_WIND = 11,
            [global::ProtoBuf.ProtoEnum(Name = @"USE_EARTHQUAKE", Value = 12)]
            USE_EARTHQUAKE = 12,
        }

        /// <summary>
        /// Values 0 to 4. The field's default, IF_Normal, is 1 rather than the zero value, which is
        /// why the field carries an initializer.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"ImportanceFactorEnum")]
        public enum ImportanceFactorEnum
        {
            [global::ProtoBuf.ProtoEnum(Name = @"IF_Low", Value = 0)]
            IF_Low = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"IF_Normal", Value = 1)]
            IF_Normal = 1,
            [global::ProtoBuf.ProtoEnum(Name = @"IF_High", Value = 2)]
            IF_High = 2,
            [global::ProtoBuf.ProtoEnum(Name = @"IF_Post_disaster", Value = 3)]
            IF_Post_disaster = 3,
            [global::ProtoBuf.ProtoEnum(Name=@"OS__STANDARD_OCCUPANCY", Value=4)]
            OS__STANDARD_OCCUPANCY = 4,
        }

        /// <summary>
        /// The numbers are not contiguous: 0, 4, 9, 10, 11. (int)PartNumberEnum.PN_Part9 gives 9,
        /// while casting 5 back to this enum gives a value with no named member.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"PartNumberEnum")]
        public enum PartNumberEnum
        {
            [global::ProtoBuf.ProtoEnum(Name = @"PN_None", Value = 0)]
            PN_None = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"PN_Part4", Value = 4)]
            PN_Part4 = 4,
            [global::ProtoBuf.ProtoEnum(Name = @"PN_Part9", Value = 9)]
            PN_Part9 = 9,
            [global::ProtoBuf.ProtoEnum(Name=@"HD210", Value=10)]
            HD210 = 10,
            [global::ProtoBuf.ProtoEnum(Name=@"HD28", Value=11)]
            HD28 = 11,
        }

        /// <summary>
        /// Two values. TR_Open (0) is the field default.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"TerrainEnum")]
        public enum TerrainEnum
        {
            [global::ProtoBuf.ProtoEnum(Name = @"TR_Open", Value = 0)]
            TR_Open = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"TR_Rough", Value = 1)]
            TR_Rough = 1,
        }

        /// <summary>
        /// Two values. en_US (0) is the field default.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"LanguageEnum")]
        public enum LanguageEnum
        {
            [global::ProtoBuf.ProtoEnum(Name = @"en_US", Value = 0)]
            en_US = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"fr_CA", Value = 1)]
            fr_CA = 1,
        }

        /// <summary>
        /// Values 0 to 3. CAS_NORMAL (0) is the only value not written for the ignoredComponent
        /// field.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"ComponentAnalysisStatus")]
        public enum ComponentAnalysisStatus
        {
            [global::ProtoBuf.ProtoEnum(Name = @"CAS_NORMAL", Value = 0)]
            CAS_NORMAL = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"CAS_IGNORED_SHORT", Value = 1)]
            CAS_IGNORED_SHORT = 1,
            [global::ProtoBuf.ProtoEnum(Name = @"CAS_IGNORED_COPY", Value = 2)]
            CAS_IGNORED_COPY = 2,
            [global::ProtoBuf.ProtoEnum(Name = @"CAS_IGNORED_SHORT_COPY", Value = 3)]
            CAS_IGNORED_SHORT_COPY = 3,
        }

        /// <summary>
        /// Values 0 to 12. MS_IGNORE is 0, while the status field starts at MS_OTHER (1), so a
        /// payload reads back MS_IGNORE only if that value was explicitly assigned and written.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"MemberStatus")]
        public enum MemberStatus
        {
            [global::ProtoBuf.ProtoEnum(Name = @"MS_IGNORE", Value = 0)]
            MS_IGNORE = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"MS_OTHER", Value = 1)]
            MS_OTHER = 1,
            [global::ProtoBuf.ProtoEnum(Name = @"MS_SAVE", Value = 2)]
            MS_SAVE = 2,
            [global::ProtoBuf.ProtoEnum(Name = @"MS_ANALYSIS", Value = 3)]
            MS_ANALYSIS = 3,
            [global::ProtoBuf.ProtoEnum(Name = @"MS_REPORT", Value = 4)]
            MS_REPORT = 4,
            [global::ProtoBuf.ProtoEnum(Name = @"MS_ANALYSIS_AND_REPORT", Value = 5)]
            MS_ANALYSIS_AND_REPORT = 5,
            [global::ProtoBuf.ProtoEnum(Name = @"MS_ERROR", Value = 6)]
            MS_ERROR = 6,
            [global::ProtoBuf.ProtoEnum(Name = @"BCStatus_ModelingError", Value = 7)]
            BCStatus_ModelingError = 7,
            [global::ProtoBuf.ProtoEnum(Name = @"CriticalCalculatedMember", Value = 8)]
            CriticalCalculatedMember = 8,
            [global::ProtoBuf.ProtoEnum(Name = @"NOT_OPTIMIZED", Value = 9)]
            NOT_OPTIMIZED = 9,
            [global::ProtoBuf.ProtoEnum(Name = @"OPTIMISED", Value = 10)]
            OPTIMISED = 10,
            [global::ProtoBuf.ProtoEnum(Name = @"VALID", Value = 11)]
            VALID = 11,
            [global::ProtoBuf.ProtoEnum(Name=@"Failed", Value=12)]
            Failed = 12,
        }

        /// <summary>
        /// Values 0 to 4. HideAll (0) is the field default.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"LoadsTabViewEnum")]
        public enum LoadsTabViewEnum
        {
            [global::ProtoBuf.ProtoEnum(Name = @"HideAll", Value = 0)]
            HideAll = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"ConsolidatedLoads", Value = 1)]
            ConsolidatedLoads = 1,
            [global::ProtoBuf.ProtoEnum(Name = @"DisplayAllLoads", Value = 2)]
            DisplayAllLoads = 2,
            [global::ProtoBuf.ProtoEnum(Name = @"DifferedLoadsCombinationsTable", Value = 3)]
            DifferedLoadsCombinationsTable = 3,
            [global::ProtoBuf.ProtoEnum(Name = @"FinalLoadsTable", Value = 4)]
            FinalLoadsTable = 4
        }

        /// <summary>
        /// Values 0 to 2. Hip (0) is the field default.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"SimpleHipInputTypeEnum")]
        public enum SimpleHipInputTypeEnum
        {
            [global::ProtoBuf.ProtoEnum(Name = @"Hip", Value = 0)]
            Hip = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"Valley", Value = 1)]
            Valley = 1,
            [global::ProtoBuf.ProtoEnum(Name = @"Inner_Raft", Value = 2)]
            Inner_Raft = 2
        }

    }

}

#pragma warning restore CS1591, CS0612, CS0618, CS3021, IDE1006
