/*
 * Declares a protobuf-net message that carries one result record. The record holds a type code
 * from the nested enum, several doubles that all start at the same large initial value, integer
 * counts and indexes, an optional nested description message and three repeated collections. Every
 * scalar member is optional on the wire and has a DefaultValue equal to its initializer.
 * protobuf-net therefore leaves out any field still equal to that default, and a reader that finds
 * the field missing keeps the initializer. Fields read from the wire that match no tag here go
 * into a per-instance extension store, so a read-then-write cycle keeps them.
 */
namespace RenteVio{

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ControlValueDO")]
  public partial class ControlValueDO : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// protobuf-net builds an instance through this parameterless constructor before it applies the
    /// fields it reads. The field initializers run here, so each member starts at its declared
    /// value and only the tags present in the message overwrite it.
    /// </summary>
    public ControlValueDO() {}

    /// <summary>
    /// Starts at CANTREINF (1) rather than the C# default of 0, because no enum member has the
    /// value 0. The DefaultValue attribute matches this value, so an instance left at CANTREINF
    /// writes no tag 1, and a message without tag 1 reads back as CANTREINF.
    /// </summary>
    private ComplianceTypeEnum _complianceType = ComplianceTypeEnum.CANTREINF;
    /// <summary>
    /// Tag 1 identifies this field on the wire. The enum goes out as the numeric Value from its
    /// ProtoEnum attribute, so MOMENT, for example, is sent as 11, encoded as a varint.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"complianceType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(ComplianceTypeEnum.CANTREINF)]
    public ComplianceTypeEnum complianceType
    {
      get { return _complianceType; }
      // The accessor stores whatever it is given with no check, so any number the caller casts to
      // the enum is kept in the field.
      set { _complianceType = value; }
    }

    /// <summary>
    /// The large initializer is repeated in the DefaultValue attribute. A valueSI that still holds
    /// it is not serialized, and a missing tag 2 restores it. A real 0.0 differs from the default,
    /// so it is written and survives the round trip.
    /// </summary>
    private double _valueSI = 1.8446744073709552E+19;
    /// <summary>
    /// Tag 2 is the wire identity. The other double members below follow the same rule, so after a
    /// round trip a caller can tell a never-set double from zero by comparing it with the shared
    /// initial value.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"valueSI", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(1.8446744073709552E+19)]
    public double valueSI
    {
      get { return _valueSI; }
      set { _valueSI = value; }
    }

    /// <summary>
    /// Tag 4 follows tag 2 with nothing in between. No member here uses tag 3, so a field 3 that
    /// arrives from the wire is not mapped to any property and lands in the extension object.
    /// </summary>
    private double _adjustedValueSI = 1.8446744073709552E+19;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"adjustedValueSI", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(1.8446744073709552E+19)]
    public double adjustedValueSI
    {
      get { return _adjustedValueSI; }
      set { _adjustedValueSI = value; }
    }

    /// <summary>
    /// The comparison with the default is an exact double equality. A value produced by arithmetic
    /// that only comes close to the initializer counts as set and is written under tag 5.
    /// </summary>
    private double _reductionValueSI = 1.8446744073709552E+19;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"reductionValueSI", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(1.8446744073709552E+19)]
    public double reductionValueSI
    {
      get { return _reductionValueSI; }
      set { _reductionValueSI = value; }
    }

    /// <summary>
    /// Tag 6. Nothing in this class derives this value from allowableValueSI or percentUser, or
    /// checks it against them. Each setter stores its number on its own, so keeping the values
    /// consistent is up to whoever fills the object.
    /// </summary>
    private double _percentAllowable = 1.8446744073709552E+19;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"percentAllowable", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(1.8446744073709552E+19)]
    public double percentAllowable
    {
      get { return _percentAllowable; }
      set { _percentAllowable = value; }
    }

    /// <summary>
    /// Tag 7. The next member uses tag 9, and no member of this class uses tag 8.
    /// </summary>
    private double _allowableValueSI = 1.8446744073709552E+19;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"allowableValueSI", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(1.8446744073709552E+19)]
    public double allowableValueSI
    {
      get { return _allowableValueSI; }
      set { _allowableValueSI = value; }
    }

    /// <summary>
    /// Tag 9. Like the other doubles, it stays at the large initial value until assigned, and it is
    /// omitted from the output while unchanged.
    /// </summary>
    private double _percentUser = 1.8446744073709552E+19;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"percentUser", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(1.8446744073709552E+19)]
    public double percentUser
    {
      get { return _percentUser; }
      set { _percentUser = value; }
    }

    /// <summary>
    /// Both the initializer and the DefaultValue are 0, so a zero duration is never written. A
    /// missing tag 10 and an explicit 0 read back the same.
    /// </summary>
    private int _duration = default(int);
    /// <summary>
    /// Integers marked TwosComplement use ordinary protobuf varint encoding. Small non-negative
    /// values take one or two bytes, and a negative int takes ten bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"duration", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int duration
    {
      get { return _duration; }
      set { _duration = value; }
    }

    /// <summary>
    /// Index 0 is also the omitted value. After a round trip, index 0 can't be told apart from an
    /// index that was never set.
    /// </summary>
    private int _loadCaseIndex = default(int);
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"loadCaseIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int loadCaseIndex
    {
      get { return _loadCaseIndex; }
      set { _loadCaseIndex = value; }
    }

    /// <summary>
    /// Declared before controlDesc even though its tag 13 is higher than controlDesc's tag 12.
    /// protobuf-net matches fields by tag number, so the order of these declarations has no effect
    /// on the wire.
    /// </summary>
    private double _location = 1.8446744073709552E+19;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"location", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(1.8446744073709552E+19)]
    public double location
    {
      get { return _location; }
      set { _location = value; }
    }

    /// <summary>
    /// Null by default, and a null reference is not written. When tag 12 arrives, protobuf-net
    /// creates a ControlDescription and fills it from the embedded message.
    /// </summary>
    private ControlDescription _controlDesc = null;
    /// <summary>
    /// DataFormat.Default here means a length-prefixed sub-message that carries
    /// ControlDescription's own tags 1 and 2.
    /// </summary>
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"controlDesc", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public ControlDescription controlDesc
    {
      // Can return null whenever no description was assigned or received, so callers must check
      // before reading strName or strloadCaseDescription.
      get { return _controlDesc; }
      set { _controlDesc = value; }
    }

    /// <summary>
    /// Tag 15 comes after tags 13 and 12. No member of this class uses tag 14.
    /// </summary>
    private double _lOverD = 1.8446744073709552E+19;
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"lOverD", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(1.8446744073709552E+19)]
    public double lOverD
    {
      get { return _lOverD; }
      set { _lOverD = value; }
    }

    /// <summary>
    /// The list is readonly and created along with the instance, so it is never null and the
    /// property needs no setter. protobuf-net fills repeated tag 16 by adding to this existing
    /// list.
    /// </summary>
    private readonly global::System.Collections.Generic.List<byte[]> _noteColl = new global::System.Collections.Generic.List<byte[]>();
    /// <summary>
    /// Each byte[] element is written as its own length-delimited tag 16 entry, in list order. An
    /// empty list writes nothing.
    /// </summary>
    [global::ProtoBuf.ProtoMember(16, Name=@"noteColl", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<byte[]> noteColl
    {
      // Every call returns the same list object. Entries added or removed through it are exactly
      // what the next serialization writes.
      get { return _noteColl; }
    }

    /// <summary>
    /// Works like noteColl, but under tag 17. Deserializing into an instance whose list already has
    /// entries appends the new ones after them rather than replacing them.
    /// </summary>
    private readonly global::System.Collections.Generic.List<byte[]> _cautionColl = new global::System.Collections.Generic.List<byte[]>();
    [global::ProtoBuf.ProtoMember(17, Name=@"cautionColl", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<byte[]> cautionColl
    {
      get { return _cautionColl; }
    }

    /// <summary>
    /// Tag 19. No member of this class uses tag 18. The count starts at 0 and is omitted while it
    /// stays 0.
    /// </summary>
    private int _numLeftCantReinf = default(int);
    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"numLeftCantReinf", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int numLeftCantReinf
    {
      get { return _numLeftCantReinf; }
      set { _numLeftCantReinf = value; }
    }

    /// <summary>
    /// Tag 20 follows tag 19. Nothing here ties this count to numLeftCantReinf or to the
    /// collections above.
    /// </summary>
    private int _numRightCantReinf = default(int);
    [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"numRightCantReinf", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int numRightCantReinf
    {
      get { return _numRightCantReinf; }
      set { _numRightCantReinf = value; }
    }

    /// <summary>
    /// Each FactorDO goes out as a separate embedded message under tag 21, in list order, and is
    /// read back in the same order into this never-null list.
    /// </summary>
    private readonly global::System.Collections.Generic.List<FactorDO> _factorsColl = new global::System.Collections.Generic.List<FactorDO>();
    [global::ProtoBuf.ProtoMember(21, Name=@"factorsColl", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<FactorDO> factorsColl
    {
      get { return _factorsColl; }
    }

    /// <summary>
    /// Tag 22 is the highest tag in this class. A value of 0 is omitted like the other integer
    /// defaults.
    /// </summary>
    private int _iSpanLocation = default(int);
    [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"iSpanLocation", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int iSpanLocation
    {
      get { return _iSpanLocation; }
      set { _iSpanLocation = value; }
    }

    /// <summary>
    /// Holds fields read from the wire whose tags match no ProtoMember here. It stays null until
    /// protobuf-net or a caller requests it with createIfMissing set to true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Implemented explicitly, so it can be reached only through an IExtensible reference.
    /// Extensible.GetExtensionObject creates the store in the field the first time it is needed and
    /// otherwise returns the existing one.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ControlDescription")]
    public partial class ControlDescription : global::ProtoBuf.IExtensible
    {
      /// <summary>
      /// Parameterless constructor that protobuf-net calls when tag 12 of the outer message is
      /// present. Both strings start empty.
      /// </summary>
      public ControlDescription() {}
        
      /// <summary>
      /// Starts as an empty string whose DefaultValue matches. An empty description is not written,
      /// and a missing tag 1 reads back as "" rather than null.
      /// </summary>
      private string _strloadCaseDescription = "";
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"strloadCaseDescription", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string strloadCaseDescription
      {
        get { return _strloadCaseDescription; }
        set { _strloadCaseDescription = value; }
      }

      /// <summary>
      /// Tag 2 of the sub-message follows the same empty-string default rule as tag 1.
      /// </summary>
      private string _strName = "";
      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"strName", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string strName
      {
        get { return _strName; }
        set { _strName = value; }
      }

      /// <summary>
      /// Each ControlDescription keeps its own extension store, separate from the outer
      /// ControlValueDO's, for unknown fields inside the sub-message.
      /// </summary>
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// The values used for complianceType. Each ProtoEnum Value equals the C# constant beside it,
    /// and that number, not the member name, is what goes on the wire.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"ComplianceTypeEnum")]
    public enum ComplianceTypeEnum
    {
      
      /// <summary>
      /// Numbering starts at 1, and no member is 0. This is why complianceType needs an explicit
      /// initial value instead of default(ComplianceTypeEnum).
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name=@"CANTREINF", Value=1)]
      CANTREINF = 1,
            
      [global::ProtoBuf.ProtoEnum(Name=@"CONTSHEAR", Value=2)]
      CONTSHEAR = 2,
            
      [global::ProtoBuf.ProtoEnum(Name=@"ENDREACTION", Value=3)]
      ENDREACTION = 3,
            
      [global::ProtoBuf.ProtoEnum(Name=@"ENDSHEAR", Value=4)]
      ENDSHEAR = 4,
            
      [global::ProtoBuf.ProtoEnum(Name=@"HOLESHEAR", Value=5)]
      HOLESHEAR = 5,
            
      [global::ProtoBuf.ProtoEnum(Name=@"UKHOLESHEAR", Value=6)]
      UKHOLESHEAR = 6,
            
      [global::ProtoBuf.ProtoEnum(Name=@"INTREACTION", Value=7)]
      INTREACTION = 7,
            
      [global::ProtoBuf.ProtoEnum(Name=@"LIVEDEFLECTION", Value=8)]
      LIVEDEFLECTION = 8,
            
      /// <summary>
      /// This is only a type code with its own number, 9. It is unrelated to the lOverD double
      /// field above, which holds its own value.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name=@"LOVERD", Value=9)]
      LOVERD = 9,
            
      [global::ProtoBuf.ProtoEnum(Name=@"MAXDEFLECTION", Value=10)]
      MAXDEFLECTION = 10,
            
      [global::ProtoBuf.ProtoEnum(Name=@"MOMENT", Value=11)]
      MOMENT = 11,
            
      [global::ProtoBuf.ProtoEnum(Name=@"TOTALDEFLECTION", Value=12)]
      TOTALDEFLECTION = 12,
            
      [global::ProtoBuf.ProtoEnum(Name=@"TOTALNEGDEFLECTION", Value=13)]
      TOTALNEGDEFLECTION = 13,
            
      [global::ProtoBuf.ProtoEnum(Name=@"UPLIFT", Value=14)]
      UPLIFT = 14,
            
      [global::ProtoBuf.ProtoEnum(Name=@"BEARING", Value=15)]
      BEARING = 15,
            
      [global::ProtoBuf.ProtoEnum(Name=@"NOTCHSTRESS", Value=16)]
      NOTCHSTRESS = 16,
            
      [global::ProtoBuf.ProtoEnum(Name=@"NEGATIVEMOMENT", Value=17)]
      NEGATIVEMOMENT = 17,
            
      [global::ProtoBuf.ProtoEnum(Name=@"HOLEVALIDATION", Value=18)]
      HOLEVALIDATION = 18,
            
      [global::ProtoBuf.ProtoEnum(Name=@"COLUMNCOMPRESSION", Value=19)]
      COLUMNCOMPRESSION = 19,
            
      [global::ProtoBuf.ProtoEnum(Name=@"COLUMNCOMPRESSIONANDBENDING", Value=20)]
      COLUMNCOMPRESSIONANDBENDING = 20,
            
      [global::ProtoBuf.ProtoEnum(Name=@"COLUMNCOMPRESSIONANDBENDINGEX", Value=21)]
      COLUMNCOMPRESSIONANDBENDINGEX = 21,
            
      [global::ProtoBuf.ProtoEnum(Name=@"COLUMNCOMPRESSIONANDBENDINGEY", Value=22)]
      COLUMNCOMPRESSIONANDBENDINGEY = 22,
            
      [global::ProtoBuf.ProtoEnum(Name=@"COLUMNSLENDERNESSRATIO", Value=23)]
      COLUMNSLENDERNESSRATIO = 23,
            
      [global::ProtoBuf.ProtoEnum(Name=@"COLUMNTENSION", Value=24)]
      COLUMNTENSION = 24,
            
      [global::ProtoBuf.ProtoEnum(Name=@"COLUMNTENSIONANDBENDINGEX", Value=25)]
      COLUMNTENSIONANDBENDINGEX = 25,
            
      [global::ProtoBuf.ProtoEnum(Name=@"COLUMNTENSIONANDBENDINGEY", Value=26)]
      COLUMNTENSIONANDBENDINGEY = 26,
            
      [global::ProtoBuf.ProtoEnum(Name=@"COLUMNTENSIONANDBENDING", Value=27)]
      COLUMNTENSIONANDBENDING = 27,
            
      [global::ProtoBuf.ProtoEnum(Name=@"VIBRATION", Value=28)]
      VIBRATION = 28,
            
      [global::ProtoBuf.ProtoEnum(Name=@"TOTALDEFLECTION2NDPLANE", Value=29)]
      TOTALDEFLECTION2NDPLANE = 29,
            
      [global::ProtoBuf.ProtoEnum(Name=@"MEMBERBEARING", Value=30)]
      MEMBERBEARING = 30,
            
      [global::ProtoBuf.ProtoEnum(Name=@"FREQUENCY", Value=31)]
      FREQUENCY = 31,
            
      [global::ProtoBuf.ProtoEnum(Name=@"SUPPORTBEARING", Value=32)]
      SUPPORTBEARING = 32,
            
      [global::ProtoBuf.ProtoEnum(Name=@"SUPPORTBEARINGUPLIFT", Value=33)]
      SUPPORTBEARINGUPLIFT = 33,
            
      [global::ProtoBuf.ProtoEnum(Name=@"MAXLIVEDEFLECTION", Value=34)]
      MAXLIVEDEFLECTION = 34,
            
      [global::ProtoBuf.ProtoEnum(Name=@"FULLYSUPDISTRIBUTEDLOAD", Value=35)]
      FULLYSUPDISTRIBUTEDLOAD = 35,
            
      [global::ProtoBuf.ProtoEnum(Name=@"FULLYSUPCONCENTRATEDLOAD", Value=36)]
      FULLYSUPCONCENTRATEDLOAD = 36,
            
      [global::ProtoBuf.ProtoEnum(Name=@"MINBEARINGLENGTH", Value=37)]
      MINBEARINGLENGTH = 37,
            
      /// <summary>
      /// The last value before the gap. No member is assigned 39.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name=@"HOLEMOMENT", Value=38)]
      HOLEMOMENT = 38,
            
      /// <summary>
      /// Numbering resumes at 40 and from here runs without gaps up to 295.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name=@"MINBEARINGLENGTHWITHSTIFFENERS", Value=40)]
      MINBEARINGLENGTHWITHSTIFFENERS = 40,
            
      [global::ProtoBuf.ProtoEnum(Name=@"CANTMAXDEFLECTION", Value=41)]
      CANTMAXDEFLECTION = 41,
            
      [global::ProtoBuf.ProtoEnum(Name=@"COLUMNSHEAR", Value=42)]
      COLUMNSHEAR = 42,
            
      [global::ProtoBuf.ProtoEnum(Name=@"SHEAR2NDPLANE", Value=43)]
      SHEAR2NDPLANE = 43,
            
      [global::ProtoBuf.ProtoEnum(Name=@"MOMENT2NDPLANE", Value=44)]
      MOMENT2NDPLANE = 44,
            
      [global::ProtoBuf.ProtoEnum(Name=@"MOMENTBIAXIAL", Value=45)]
      MOMENTBIAXIAL = 45,
            
      [global::ProtoBuf.ProtoEnum(Name=@"NEGATIVEMOMENT2NDPLANE", Value=46)]
      NEGATIVEMOMENT2NDPLANE = 46,
            
      [global::ProtoBuf.ProtoEnum(Name=@"MAXDEFLECTION2NDPLANE", Value=47)]
      MAXDEFLECTION2NDPLANE = 47,
            
      [global::ProtoBuf.ProtoEnum(Name=@"CANTILEVERVALIDATION", Value=48)]
      CANTILEVERVALIDATION = 48,
            
      [global::ProtoBuf.ProtoEnum(Name=@"SQUASHBLOCKVALIDATION", Value=49)]
      SQUASHBLOCKVALIDATION = 49,
            
      [global::ProtoBuf.ProtoEnum(Name=@"HANGERREACTIONDOWN", Value=50)]
      HANGERREACTIONDOWN = 50,
            
      [global::ProtoBuf.ProtoEnum(Name=@"HANGERREACTIONUPLIFT", Value=51)]
      HANGERREACTIONUPLIFT = 51,
            
      [global::ProtoBuf.ProtoEnum(Name=@"NOTCHREPAIR", Value=52)]
      NOTCHREPAIR = 52,
            
      [global::ProtoBuf.ProtoEnum(Name=@"HOLEREPAIR", Value=53)]
      HOLEREPAIR = 53,
      /// <summary>
      /// From here on, the names mix letter-case styles. Each ProtoEnum Name repeats its C#
      /// identifier exactly, including case and underscores, so the protobuf name and the C# name
      /// stay identical.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name = @"HoleHT", Value = 54)]
      HoleHT = 54,
      [global::ProtoBuf.ProtoEnum(Name=@"ASD_LL_LOAD_RATIO", Value=55)]
      ASD_LL_LOAD_RATIO = 55,
      [global::ProtoBuf.ProtoEnum(Name=@"ASD_TEMP_LOAD_RATIO", Value=56)]
      ASD_TEMP_LOAD_RATIO = 56,
      [global::ProtoBuf.ProtoEnum(Name=@"AXIALCOMPRESSION", Value=57)]
      AXIALCOMPRESSION = 57,
      [global::ProtoBuf.ProtoEnum(Name=@"AXIALCOMPRESSION_BENDING", Value=58)]
      AXIALCOMPRESSION_BENDING = 58,
      [global::ProtoBuf.ProtoEnum(Name=@"AXIALCOMPRESSION_BENDING_X", Value=59)]
      AXIALCOMPRESSION_BENDING_X = 59,
      [global::ProtoBuf.ProtoEnum(Name=@"AXIALCOMPRESSION_BENDING_Y", Value=60)]
      AXIALCOMPRESSION_BENDING_Y = 60,
      [global::ProtoBuf.ProtoEnum(Name=@"AbsDeflection", Value=61)]
      AbsDeflection = 61,
      [global::ProtoBuf.ProtoEnum(Name=@"ActualAxialCompressiveStress", Value=62)]
      ActualAxialCompressiveStress = 62,
      [global::ProtoBuf.ProtoEnum(Name=@"ActualShearStress", Value=63)]
      ActualShearStress = 63,
      [global::ProtoBuf.ProtoEnum(Name=@"AxialCompressiveBending", Value=64)]
      AxialCompressiveBending = 64,
      [global::ProtoBuf.ProtoEnum(Name=@"AxialCompressiveBendingFrontBack", Value=65)]
      AxialCompressiveBendingFrontBack = 65,
      [global::ProtoBuf.ProtoEnum(Name=@"AxialCompressiveBendingLeftRight", Value=66)]
      AxialCompressiveBendingLeftRight = 66,
      [global::ProtoBuf.ProtoEnum(Name=@"AxialTension", Value=67)]
      AxialTension = 67,
      [global::ProtoBuf.ProtoEnum(Name=@"AxialTensionBendingFrontBack", Value=68)]
      AxialTensionBendingFrontBack = 68,
      [global::ProtoBuf.ProtoEnum(Name=@"AxialTensionBendingLeftRight", Value=69)]
      AxialTensionBendingLeftRight = 69,
      [global::ProtoBuf.ProtoEnum(Name=@"AxialTensionTotal", Value=70)]
      AxialTensionTotal = 70,
      [global::ProtoBuf.ProtoEnum(Name=@"BEARING_LOAD", Value=71)]
      BEARING_LOAD = 71,
      [global::ProtoBuf.ProtoEnum(Name=@"BEARING_RATIO", Value=72)]
      BEARING_RATIO = 72,
      [global::ProtoBuf.ProtoEnum(Name=@"BEND", Value=73)]
      BEND = 73,
      [global::ProtoBuf.ProtoEnum(Name=@"BENDING", Value=74)]
      BENDING = 74,
      [global::ProtoBuf.ProtoEnum(Name=@"BEND_NEG", Value=75)]
      BEND_NEG = 75,
      [global::ProtoBuf.ProtoEnum(Name=@"BEND_POS", Value=76)]
      BEND_POS = 76,
      [global::ProtoBuf.ProtoEnum(Name=@"BUCKLING", Value=77)]
      BUCKLING = 77,
      [global::ProtoBuf.ProtoEnum(Name=@"BearingFbperp", Value=78)]
      BearingFbperp = 78,
      [global::ProtoBuf.ProtoEnum(Name=@"BiAxialBendingAndTension", Value=79)]
      BiAxialBendingAndTension = 79,
      [global::ProtoBuf.ProtoEnum(Name=@"BiAxialBendingStress", Value=80)]
      BiAxialBendingStress = 80,
      [global::ProtoBuf.ProtoEnum(Name=@"CMB_BENDING", Value=81)]
      CMB_BENDING = 81,
      [global::ProtoBuf.ProtoEnum(Name=@"CMB_COMPRESSION", Value=82)]
      CMB_COMPRESSION = 82,
      [global::ProtoBuf.ProtoEnum(Name=@"CMB_COMP_BEND_BEARING", Value=83)]
      CMB_COMP_BEND_BEARING = 83,
      [global::ProtoBuf.ProtoEnum(Name=@"CMB_COMP_BEND_LATBUCKLING", Value=84)]
      CMB_COMP_BEND_LATBUCKLING = 84,
      [global::ProtoBuf.ProtoEnum(Name=@"CMB_COMP_BEND_STIFFNESS", Value=85)]
      CMB_COMP_BEND_STIFFNESS = 85,
      [global::ProtoBuf.ProtoEnum(Name=@"CMB_DEFLECTION", Value=86)]
      CMB_DEFLECTION = 86,
      [global::ProtoBuf.ProtoEnum(Name=@"CMB_LOAD_RATIO", Value=87)]
      CMB_LOAD_RATIO = 87,
      [global::ProtoBuf.ProtoEnum(Name=@"CMB_REACTION", Value=88)]
      CMB_REACTION = 88,
      [global::ProtoBuf.ProtoEnum(Name=@"CMB_TENSION", Value=89)]
      CMB_TENSION = 89,
      [global::ProtoBuf.ProtoEnum(Name=@"CMB_TENS_BEND", Value=90)]
      CMB_TENS_BEND = 90,
      [global::ProtoBuf.ProtoEnum(Name=@"CMB_ULTIMATE_BENDING", Value=91)]
      CMB_ULTIMATE_BENDING = 91,
      [global::ProtoBuf.ProtoEnum(Name=@"CMB_ULTIMATE_DEFLECTION", Value=92)]
      CMB_ULTIMATE_DEFLECTION = 92,
      [global::ProtoBuf.ProtoEnum(Name=@"COMBINED", Value=93)]
      COMBINED = 93,
      [global::ProtoBuf.ProtoEnum(Name=@"COMBINED_BENDING_COMPRESSION", Value=94)]
      COMBINED_BENDING_COMPRESSION = 94,
      [global::ProtoBuf.ProtoEnum(Name=@"COMBINED_VERT_DIFFERENTIAL", Value=95)]
      COMBINED_VERT_DIFFERENTIAL = 95,
      [global::ProtoBuf.ProtoEnum(Name=@"COMPLIANCETYPE_MemberBearing_Prod", Value=96)]
      COMPLIANCETYPE_MemberBearing_Prod = 96,
      [global::ProtoBuf.ProtoEnum(Name=@"COMPLIANCETYPE_SupportBearing_Prod", Value=97)]
      COMPLIANCETYPE_SupportBearing_Prod = 97,
      /// <summary>
      /// A separate member from UPLIFT (14). The two names lead to different numbers on the wire.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name=@"COMPLIANCETYPE_UPLIFT", Value=98)]
      COMPLIANCETYPE_UPLIFT = 98,
      [global::ProtoBuf.ProtoEnum(Name=@"COMPRESSION", Value=99)]
      COMPRESSION = 99,
      [global::ProtoBuf.ProtoEnum(Name=@"CTO_MIN_BEARING", Value=100)]
      CTO_MIN_BEARING = 100,
      [global::ProtoBuf.ProtoEnum(Name=@"C_AILE_INTERPOSEE", Value=101)]
      C_AILE_INTERPOSEE = 101,
      [global::ProtoBuf.ProtoEnum(Name=@"C_CONNEXION_AME_PATIN", Value=102)]
      C_CONNEXION_AME_PATIN = 102,
      [global::ProtoBuf.ProtoEnum(Name=@"C_DIST_MIN_PERCEMENT_CONNEXION", Value=103)]
      C_DIST_MIN_PERCEMENT_CONNEXION = 103,
      [global::ProtoBuf.ProtoEnum(Name=@"C_DIST_MIN_PERCEMENT_DOUBLE_100mm", Value=104)]
      C_DIST_MIN_PERCEMENT_DOUBLE_100mm = 104,
      [global::ProtoBuf.ProtoEnum(Name=@"C_ENTRAXE_MIN_ENT_OUV", Value=105)]
      C_ENTRAXE_MIN_ENT_OUV = 105,
      [global::ProtoBuf.ProtoEnum(Name=@"C_INTERSECTION_X_EN_U", Value=106)]
      C_INTERSECTION_X_EN_U = 106,
      [global::ProtoBuf.ProtoEnum(Name=@"C_PERCEMENT_AME", Value=107)]
      C_PERCEMENT_AME = 107,
      [global::ProtoBuf.ProtoEnum(Name=@"C_RAIDEUR", Value=108)]
      C_RAIDEUR = 108,
      [global::ProtoBuf.ProtoEnum(Name=@"C_X_AILE_INF", Value=109)]
      C_X_AILE_INF = 109,
      [global::ProtoBuf.ProtoEnum(Name=@"C_X_AILE_SUP", Value=110)]
      C_X_AILE_SUP = 110,
      [global::ProtoBuf.ProtoEnum(Name=@"C_X_AME_INF", Value=111)]
      C_X_AME_INF = 111,
      [global::ProtoBuf.ProtoEnum(Name=@"C_X_AME_SUP", Value=112)]
      C_X_AME_SUP = 112,
      [global::ProtoBuf.ProtoEnum(Name=@"C_X_BASE", Value=113)]
      C_X_BASE = 113,
      [global::ProtoBuf.ProtoEnum(Name=@"C_X_CONNECTION_EXCENTREE", Value=114)]
      C_X_CONNECTION_EXCENTREE = 114,
      [global::ProtoBuf.ProtoEnum(Name=@"C_X_DIST_MIN_PERCEMENT", Value=115)]
      C_X_DIST_MIN_PERCEMENT = 115,
      [global::ProtoBuf.ProtoEnum(Name=@"C_X_DIST_MIN_PERCEMENT_APPUI", Value=116)]
      C_X_DIST_MIN_PERCEMENT_APPUI = 116,
      [global::ProtoBuf.ProtoEnum(Name=@"C_X_DIST_MIN_PERCEMENT_DOUBLE", Value=117)]
      C_X_DIST_MIN_PERCEMENT_DOUBLE = 117,
      [global::ProtoBuf.ProtoEnum(Name=@"C_X_DIST_MIN_PERCEMENT_LAT", Value=118)]
      C_X_DIST_MIN_PERCEMENT_LAT = 118,
      [global::ProtoBuf.ProtoEnum(Name=@"C_X_DIST_MIN_PERCEMENT_UPN", Value=119)]
      C_X_DIST_MIN_PERCEMENT_UPN = 119,
      [global::ProtoBuf.ProtoEnum(Name=@"C_X_DIST_MIN_PERCEMENT_X", Value=120)]
      C_X_DIST_MIN_PERCEMENT_X = 120,
      [global::ProtoBuf.ProtoEnum(Name=@"C_X_DIST_PERCEMENT_APPUI_GUIDAGE", Value=121)]
      C_X_DIST_PERCEMENT_APPUI_GUIDAGE = 121,
      [global::ProtoBuf.ProtoEnum(Name=@"C_X_DIST_PERCEMENT_EXTREMITE_INF", Value=122)]
      C_X_DIST_PERCEMENT_EXTREMITE_INF = 122,
      [global::ProtoBuf.ProtoEnum(Name=@"C_X_DIST_PERCEMENT_EXTREMITE_SUP", Value=123)]
      C_X_DIST_PERCEMENT_EXTREMITE_SUP = 123,
      [global::ProtoBuf.ProtoEnum(Name=@"C_X_EXTREMITE_COMPRIMEE", Value=124)]
      C_X_EXTREMITE_COMPRIMEE = 124,
      [global::ProtoBuf.ProtoEnum(Name=@"C_X_EXTREMITE_CONN_CENTREE", Value=125)]
      C_X_EXTREMITE_CONN_CENTREE = 125,
      [global::ProtoBuf.ProtoEnum(Name=@"C_X_EXTREMITE_CONN_EXCENTREE", Value=126)]
      C_X_EXTREMITE_CONN_EXCENTREE = 126,
      [global::ProtoBuf.ProtoEnum(Name=@"C_X_EXTREMITE_NO_CONN", Value=127)]
      C_X_EXTREMITE_NO_CONN = 127,
      [global::ProtoBuf.ProtoEnum(Name=@"C_X_INTERRUPTION_PATIN", Value=128)]
      C_X_INTERRUPTION_PATIN = 128,
      [global::ProtoBuf.ProtoEnum(Name=@"C_X_INTERRUPTION_TOP", Value=129)]
      C_X_INTERRUPTION_TOP = 129,
      [global::ProtoBuf.ProtoEnum(Name=@"C_X_PERCEMENT_DIAMETRE_MAX", Value=130)]
      C_X_PERCEMENT_DIAMETRE_MAX = 130,
      [global::ProtoBuf.ProtoEnum(Name=@"C_X_PERCEMENT_HAUTEUR_MAX", Value=131)]
      C_X_PERCEMENT_HAUTEUR_MAX = 131,
      [global::ProtoBuf.ProtoEnum(Name=@"C_X_PERCEMENT_LONGUEUR_MAX", Value=132)]
      C_X_PERCEMENT_LONGUEUR_MAX = 132,
      [global::ProtoBuf.ProtoEnum(Name=@"C_X_PERCEMENT_ZONE_INTERDITE", Value=133)]
      C_X_PERCEMENT_ZONE_INTERDITE = 133,
      [global::ProtoBuf.ProtoEnum(Name=@"C_X_RACCOURCI_AME_EXT", Value=134)]
      C_X_RACCOURCI_AME_EXT = 134,
      [global::ProtoBuf.ProtoEnum(Name=@"C_X_RACCOURCI_AME_INC", Value=135)]
      C_X_RACCOURCI_AME_INC = 135,
      [global::ProtoBuf.ProtoEnum(Name=@"C_X_RACCOURCI_AME_INT", Value=136)]
      C_X_RACCOURCI_AME_INT = 136,
      [global::ProtoBuf.ProtoEnum(Name=@"C_X_RACCOURCI_CONN_EXT", Value=137)]
      C_X_RACCOURCI_CONN_EXT = 137,
      [global::ProtoBuf.ProtoEnum(Name=@"C_X_RACCOURCI_CONN_INC", Value=138)]
      C_X_RACCOURCI_CONN_INC = 138,
      [global::ProtoBuf.ProtoEnum(Name=@"C_X_RACCOURCI_CONN_INT", Value=139)]
      C_X_RACCOURCI_CONN_INT = 139,
      [global::ProtoBuf.ProtoEnum(Name=@"C_Z_RENFORT_CUMUL", Value=140)]
      C_Z_RENFORT_CUMUL = 140,
      [global::ProtoBuf.ProtoEnum(Name=@"C_Z_RENFORT_PLAQUE_SEULE", Value=141)]
      C_Z_RENFORT_PLAQUE_SEULE = 141,
      [global::ProtoBuf.ProtoEnum(Name=@"C_Z_RENFORT_PROF_FAIBLE", Value=142)]
      C_Z_RENFORT_PROF_FAIBLE = 142,
      [global::ProtoBuf.ProtoEnum(Name=@"C_Z_RENFORT_PROF_PLEIN", Value=143)]
      C_Z_RENFORT_PROF_PLEIN = 143,
      [global::ProtoBuf.ProtoEnum(Name=@"C_Z_REPARTITION", Value=144)]
      C_Z_REPARTITION = 144,
      [global::ProtoBuf.ProtoEnum(Name=@"CantileverNetDeflection", Value=145)]
      CantileverNetDeflection = 145,
      [global::ProtoBuf.ProtoEnum(Name=@"Cantilever_Max_Delfection", Value=146)]
      Cantilever_Max_Delfection = 146,
      [global::ProtoBuf.ProtoEnum(Name=@"ComplianceTypeBearingLWCinty", Value=147)]
      ComplianceTypeBearingLWCinty = 147,
      [global::ProtoBuf.ProtoEnum(Name=@"ComplianceTypeCShearLedgerMultRatio", Value=148)]
      ComplianceTypeCShearLedgerMultRatio = 148,
      [global::ProtoBuf.ProtoEnum(Name=@"ComplianceTypeCantileverDownsweep", Value=149)]
      ComplianceTypeCantileverDownsweep = 149,
      [global::ProtoBuf.ProtoEnum(Name=@"ComplianceTypeCantileverUpsweep", Value=150)]
      ComplianceTypeCantileverUpsweep = 150,
      [global::ProtoBuf.ProtoEnum(Name=@"ComplianceTypeCbeam_a", Value=151)]
      ComplianceTypeCbeam_a = 151,
      [global::ProtoBuf.ProtoEnum(Name=@"ComplianceTypeCbeam_h", Value=152)]
      ComplianceTypeCbeam_h = 152,
      [global::ProtoBuf.ProtoEnum(Name=@"ComplianceTypeCbeam_w", Value=153)]
      ComplianceTypeCbeam_w = 153,
      /// <summary>
      /// This is an ordinary value, 154, not the field's default. complianceType starts at
      /// CANTREINF, so a message that omits tag 1 never reads back as ComplianceTypeDefault.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name=@"ComplianceTypeDefault", Value=154)]
      ComplianceTypeDefault = 154,
      [global::ProtoBuf.ProtoEnum(Name=@"ComplianceTypeDeflAbsolute", Value=155)]
      ComplianceTypeDeflAbsolute = 155,
      [global::ProtoBuf.ProtoEnum(Name=@"ComplianceTypeEndBearingLWC", Value=156)]
      ComplianceTypeEndBearingLWC = 156,
      [global::ProtoBuf.ProtoEnum(Name=@"ComplianceTypeEndBearingNLWC", Value=157)]
      ComplianceTypeEndBearingNLWC = 157,
      [global::ProtoBuf.ProtoEnum(Name=@"ComplianceTypeHoleSupport", Value=158)]
      ComplianceTypeHoleSupport = 158,
      [global::ProtoBuf.ProtoEnum(Name=@"ComplianceTypeNailBoltLag", Value=159)]
      ComplianceTypeNailBoltLag = 159,
      [global::ProtoBuf.ProtoEnum(Name=@"ComplianceTypeShearAllInty", Value=160)]
      ComplianceTypeShearAllInty = 160,
      [global::ProtoBuf.ProtoEnum(Name=@"ComplianceTypeShearAllRatio", Value=161)]
      ComplianceTypeShearAllRatio = 161,
      [global::ProtoBuf.ProtoEnum(Name=@"ComplianceTypeShearConnectedInty", Value=162)]
      ComplianceTypeShearConnectedInty = 162,
      [global::ProtoBuf.ProtoEnum(Name=@"ComplianceTypeShearConnectedRatio", Value=163)]
      ComplianceTypeShearConnectedRatio = 163,
      [global::ProtoBuf.ProtoEnum(Name=@"ComplianceTypeShearFireInty", Value=164)]
      ComplianceTypeShearFireInty = 164,
      [global::ProtoBuf.ProtoEnum(Name=@"ComplianceTypeShearFireRatio", Value=165)]
      ComplianceTypeShearFireRatio = 165,
      [global::ProtoBuf.ProtoEnum(Name=@"ComplianceTypeSingleNotchRepair", Value=166)]
      ComplianceTypeSingleNotchRepair = 166,
      [global::ProtoBuf.ProtoEnum(Name=@"ComplianceTypeTorsion", Value=167)]
      ComplianceTypeTorsion = 167,
      [global::ProtoBuf.ProtoEnum(Name=@"ComplianceTypeVimp", Value=168)]
      ComplianceTypeVimp = 168,
      [global::ProtoBuf.ProtoEnum(Name=@"ComplianceTypeVper", Value=169)]
      ComplianceTypeVper = 169,
      [global::ProtoBuf.ProtoEnum(Name=@"ComplianceTypeVpsl", Value=170)]
      ComplianceTypeVpsl = 170,
      [global::ProtoBuf.ProtoEnum(Name=@"ConcentratedLoad", Value=171)]
      ConcentratedLoad = 171,
      [global::ProtoBuf.ProtoEnum(Name=@"ContinuousSpanActualShearStress", Value=172)]
      ContinuousSpanActualShearStress = 172,
      /// <summary>
      /// DEFLECTION (173) and eDeflection (277) are distinct members with distinct wire values,
      /// even though their names are close.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name=@"DEFLECTION", Value=173)]
      DEFLECTION = 173,
      [global::ProtoBuf.ProtoEnum(Name=@"DEFL_ABSOLUTE", Value=174)]
      DEFL_ABSOLUTE = 174,
      [global::ProtoBuf.ProtoEnum(Name=@"DEFL_DIFFERENTIAL", Value=175)]
      DEFL_DIFFERENTIAL = 175,
      [global::ProtoBuf.ProtoEnum(Name=@"DEFL_LIVE", Value=176)]
      DEFL_LIVE = 176,
      [global::ProtoBuf.ProtoEnum(Name=@"DEFL_TOTAL", Value=177)]
      DEFL_TOTAL = 177,
      [global::ProtoBuf.ProtoEnum(Name=@"DLDeflection", Value=178)]
      DLDeflection = 178,
      [global::ProtoBuf.ProtoEnum(Name=@"DLLimitExceeded", Value=179)]
      DLLimitExceeded = 179,
      [global::ProtoBuf.ProtoEnum(Name=@"DistributedLoad", Value=180)]
      DistributedLoad = 180,
      [global::ProtoBuf.ProtoEnum(Name=@"ExcessiveCantileverLength", Value=181)]
      ExcessiveCantileverLength = 181,
      [global::ProtoBuf.ProtoEnum(Name=@"FACTOR", Value=182)]
      FACTOR = 182,
      [global::ProtoBuf.ProtoEnum(Name=@"FLEXURE_SERVICE", Value=183)]
      FLEXURE_SERVICE = 183,
      [global::ProtoBuf.ProtoEnum(Name=@"FLOORJOIST", Value=184)]
      FLOORJOIST = 184,
      [global::ProtoBuf.ProtoEnum(Name=@"FLOORTRUSS", Value=185)]
      FLOORTRUSS = 185,
      [global::ProtoBuf.ProtoEnum(Name=@"FWALL_SDS_SHEAR_FACTOR_ADJACENT_TO_WALL_SECTION", Value=186)]
      FWALL_SDS_SHEAR_FACTOR_ADJACENT_TO_WALL_SECTION = 186,
      [global::ProtoBuf.ProtoEnum(Name=@"FWALL_SDS_SHEAR_FACTOR_AT_END_OF_WALL_SECTION", Value=187)]
      FWALL_SDS_SHEAR_FACTOR_AT_END_OF_WALL_SECTION = 187,
      [global::ProtoBuf.ProtoEnum(Name=@"FactoredDemand", Value=188)]
      FactoredDemand = 188,
      [global::ProtoBuf.ProtoEnum(Name=@"FlowMark", Value=189)]
      FlowMark = 189,
      [global::ProtoBuf.ProtoEnum(Name=@"HOLE", Value=190)]
      HOLE = 190,
      [global::ProtoBuf.ProtoEnum(Name=@"HoleLocation", Value=191)]
      HoleLocation = 191,
      [global::ProtoBuf.ProtoEnum(Name=@"HoleRepairBearing", Value=192)]
      HoleRepairBearing = 192,
      [global::ProtoBuf.ProtoEnum(Name=@"Hole_Induced_ActualBendingStress", Value=193)]
      Hole_Induced_ActualBendingStress = 193,
      [global::ProtoBuf.ProtoEnum(Name=@"Hole_Induced_ActualShearStress", Value=194)]
      Hole_Induced_ActualShearStress = 194,
      [global::ProtoBuf.ProtoEnum(Name=@"IRO_Capacity", Value=195)]
      IRO_Capacity = 195,
      [global::ProtoBuf.ProtoEnum(Name=@"IntermediateReaction", Value=196)]
      IntermediateReaction = 196,
      [global::ProtoBuf.ProtoEnum(Name=@"KmyM", Value=197)]
      KmyM = 197,
      [global::ProtoBuf.ProtoEnum(Name=@"KmyMneg", Value=198)]
      KmyMneg = 198,
      [global::ProtoBuf.ProtoEnum(Name=@"KmyMpos", Value=199)]
      KmyMpos = 199,
      [global::ProtoBuf.ProtoEnum(Name=@"KmyMposLimitExceeded", Value=200)]
      KmyMposLimitExceeded = 200,
      [global::ProtoBuf.ProtoEnum(Name=@"LATERALDEFLECTION", Value=201)]
      LATERALDEFLECTION = 201,
      [global::ProtoBuf.ProtoEnum(Name=@"LATERAL_TENSION", Value=202)]
      LATERAL_TENSION = 202,
      [global::ProtoBuf.ProtoEnum(Name=@"LLDeflection", Value=203)]
      LLDeflection = 203,
      [global::ProtoBuf.ProtoEnum(Name=@"LiveLoaddeflection", Value=204)]
      LiveLoaddeflection = 204,
      [global::ProtoBuf.ProtoEnum(Name=@"Loaddeflection", Value=205)]
      Loaddeflection = 205,
      [global::ProtoBuf.ProtoEnum(Name=@"LoaddeflectionLeftRight", Value=206)]
      LoaddeflectionLeftRight = 206,
      [global::ProtoBuf.ProtoEnum(Name=@"MAXIMUMALLOWABLESPANBASEDONVIBRATION", Value=207)]
      MAXIMUMALLOWABLESPANBASEDONVIBRATION = 207,
      [global::ProtoBuf.ProtoEnum(Name=@"MaxDeflectionFrontBack", Value=208)]
      MaxDeflectionFrontBack = 208,
      [global::ProtoBuf.ProtoEnum(Name=@"MemberBearingLength_OnSUpport", Value=209)]
      MemberBearingLength_OnSUpport = 209,
      [global::ProtoBuf.ProtoEnum(Name=@"MemberBearingLength_Total", Value=210)]
      MemberBearingLength_Total = 210,
      [global::ProtoBuf.ProtoEnum(Name=@"NBCCVibration", Value=211)]
      NBCCVibration = 211,
      [global::ProtoBuf.ProtoEnum(Name=@"NLRS", Value=212)]
      NLRS = 212,
      [global::ProtoBuf.ProtoEnum(Name=@"NOTCH", Value=213)]
      NOTCH = 213,
      [global::ProtoBuf.ProtoEnum(Name=@"NegativeActualBendingStress", Value=214)]
      NegativeActualBendingStress = 214,
      /// <summary>
      /// Despite its name, None is the nonzero value 215. It is written to the wire like any other
      /// member, because only the field's DefaultValue, CANTREINF, is left out.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name=@"None", Value=215)]
      None = 215,
      [global::ProtoBuf.ProtoEnum(Name=@"NotchRepairBearingStress", Value=216)]
      NotchRepairBearingStress = 216,
      [global::ProtoBuf.ProtoEnum(Name=@"OVERHANG_MOMENT", Value=217)]
      OVERHANG_MOMENT = 217,
      [global::ProtoBuf.ProtoEnum(Name=@"OVERHANG_SHEAR_LOAD", Value=218)]
      OVERHANG_SHEAR_LOAD = 218,
      [global::ProtoBuf.ProtoEnum(Name=@"PositiveActualBendingStress", Value=219)]
      PositiveActualBendingStress = 219,
      [global::ProtoBuf.ProtoEnum(Name=@"REACTION", Value=220)]
      REACTION = 220,
      [global::ProtoBuf.ProtoEnum(Name=@"RED_SHEAR", Value=221)]
      RED_SHEAR = 221,
      [global::ProtoBuf.ProtoEnum(Name=@"ROOF_CEILING_BREAK_PERCENT", Value=222)]
      ROOF_CEILING_BREAK_PERCENT = 222,
      /// <summary>
      /// Differs from REACTION (220) only by letter case. C# treats the two as separate members,
      /// and they travel as different numbers.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name=@"Reaction", Value=223)]
      Reaction = 223,
      [global::ProtoBuf.ProtoEnum(Name=@"Rearl", Value=224)]
      Rearl = 224,
      [global::ProtoBuf.ProtoEnum(Name=@"Rerli", Value=225)]
      Rerli = 225,
      /// <summary>
      /// SHEAR (226) is a separate member from eShear (285) and from RED_SHEAR and SHEARRED just
      /// above it. Each has its own number.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name=@"SHEAR", Value=226)]
      SHEAR = 226,
      [global::ProtoBuf.ProtoEnum(Name=@"SHEARRED", Value=227)]
      SHEARRED = 227,
      [global::ProtoBuf.ProtoEnum(Name=@"SHEAR_LOAD", Value=228)]
      SHEAR_LOAD = 228,
      [global::ProtoBuf.ProtoEnum(Name=@"SLENDERNESS", Value=229)]
      SLENDERNESS = 229,
      [global::ProtoBuf.ProtoEnum(Name=@"SPAN", Value=230)]
      SPAN = 230,
      [global::ProtoBuf.ProtoEnum(Name=@"STANDARD_MOMENT", Value=231)]
      STANDARD_MOMENT = 231,
      [global::ProtoBuf.ProtoEnum(Name=@"STANDARD_SHEAR_LOAD", Value=232)]
      STANDARD_SHEAR_LOAD = 232,
      [global::ProtoBuf.ProtoEnum(Name=@"ShearWall", Value=233)]
      ShearWall = 233,
      [global::ProtoBuf.ProtoEnum(Name=@"ShearWallPlaneShear", Value=234)]
      ShearWallPlaneShear = 234,
      [global::ProtoBuf.ProtoEnum(Name=@"SheartestlWithoutCz", Value=235)]
      SheartestlWithoutCz = 235,
      [global::ProtoBuf.ProtoEnum(Name=@"SheartestrWithoutCz", Value=236)]
      SheartestrWithoutCz = 236,
      [global::ProtoBuf.ProtoEnum(Name=@"SlendernessRatio", Value=237)]
      SlendernessRatio = 237,
      [global::ProtoBuf.ProtoEnum(Name=@"SpanDepthRatio", Value=238)]
      SpanDepthRatio = 238,
      [global::ProtoBuf.ProtoEnum(Name=@"SquashBlockSpacing", Value=239)]
      SquashBlockSpacing = 239,
      [global::ProtoBuf.ProtoEnum(Name=@"SupportBearingLength", Value=240)]
      SupportBearingLength = 240,
      [global::ProtoBuf.ProtoEnum(Name=@"TENSION", Value=241)]
      TENSION = 241,
      [global::ProtoBuf.ProtoEnum(Name=@"TNDeflection", Value=242)]
      TNDeflection = 242,
      [global::ProtoBuf.ProtoEnum(Name=@"TOTALENDREACTION", Value=243)]
      TOTALENDREACTION = 243,
      [global::ProtoBuf.ProtoEnum(Name=@"TOTALINTERMEDIATEREACTION", Value=244)]
      TOTALINTERMEDIATEREACTION = 244,
      [global::ProtoBuf.ProtoEnum(Name=@"ULTIMATE_BEARING_PERP", Value=245)]
      ULTIMATE_BEARING_PERP = 245,
      [global::ProtoBuf.ProtoEnum(Name=@"ULTIMATE_BEARING_REINFORCED", Value=246)]
      ULTIMATE_BEARING_REINFORCED = 246,
      [global::ProtoBuf.ProtoEnum(Name=@"ULTIMATE_BENDING", Value=247)]
      ULTIMATE_BENDING = 247,
      [global::ProtoBuf.ProtoEnum(Name=@"ULTIMATE_DEFLECTION", Value=248)]
      ULTIMATE_DEFLECTION = 248,
      [global::ProtoBuf.ProtoEnum(Name=@"UpliftBearingLength", Value=249)]
      UpliftBearingLength = 249,
      [global::ProtoBuf.ProtoEnum(Name=@"UpliftPanel", Value=250)]
      UpliftPanel = 250,
      [global::ProtoBuf.ProtoEnum(Name=@"VvHD", Value=251)]
      VvHD = 251,
      [global::ProtoBuf.ProtoEnum(Name=@"VvHDLimitExceeded", Value=252)]
      VvHDLimitExceeded = 252,
      [global::ProtoBuf.ProtoEnum(Name=@"Weight", Value=253)]
      Weight = 253,
      /// <summary>
      /// The leading and trailing underscores are part of both the C# identifier and its ProtoEnum
      /// Name.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name=@"_BC_ct_ASD_pl_Yielding_Limit_", Value=254)]
      _BC_ct_ASD_pl_Yielding_Limit_ = 254,
      [global::ProtoBuf.ProtoEnum(Name=@"_BC_ct_GBR_compression", Value=255)]
      _BC_ct_GBR_compression = 255,
      [global::ProtoBuf.ProtoEnum(Name=@"_BC_ct_SP_", Value=256)]
      _BC_ct_SP_ = 256,
      [global::ProtoBuf.ProtoEnum(Name=@"_BC_ct_plate_bottom_bearing", Value=257)]
      _BC_ct_plate_bottom_bearing = 257,
      [global::ProtoBuf.ProtoEnum(Name=@"_BC_ct_plate_top_bearing", Value=258)]
      _BC_ct_plate_top_bearing = 258,
      [global::ProtoBuf.ProtoEnum(Name=@"_BC_ct_plate_washer", Value=259)]
      _BC_ct_plate_washer = 259,
      [global::ProtoBuf.ProtoEnum(Name=@"_BC_ct_stud_spacing_", Value=260)]
      _BC_ct_stud_spacing_ = 260,
      [global::ProtoBuf.ProtoEnum(Name=@"_BC_ct_val_stud_depth_comp", Value=261)]
      _BC_ct_val_stud_depth_comp = 261,
      [global::ProtoBuf.ProtoEnum(Name=@"eComplianceStrength", Value=262)]
      eComplianceStrength = 262,
      [global::ProtoBuf.ProtoEnum(Name=@"y_out_negative", Value=263)]
      y_out_negative = 263,
      [global::ProtoBuf.ProtoEnum(Name=@"eAverageUFOverSolution", Value=264)]
      eAverageUFOverSolution = 264,
      [global::ProtoBuf.ProtoEnum(Name=@"eBearingWidthAtSupportCapacity", Value=265)]
      eBearingWidthAtSupportCapacity = 265,
      [global::ProtoBuf.ProtoEnum(Name=@"eBearingWidthAtSupportCapacityNoCoefficients", Value=266)]
      eBearingWidthAtSupportCapacityNoCoefficients = 266,
      [global::ProtoBuf.ProtoEnum(Name=@"eBiaxialBending", Value=267)]
      eBiaxialBending = 267,
      [global::ProtoBuf.ProtoEnum(Name=@"eBuildUpBearingStrengthPassFail", Value=268)]
      eBuildUpBearingStrengthPassFail = 268,
      [global::ProtoBuf.ProtoEnum(Name=@"eCombinedBending", Value=269)]
      eCombinedBending = 269,
      [global::ProtoBuf.ProtoEnum(Name=@"eCombinedLateralAxialStrengthChanged", Value=270)]
      eCombinedLateralAxialStrengthChanged = 270,
      [global::ProtoBuf.ProtoEnum(Name=@"eCombinedLocalDiaphBttmBendStiffeners", Value=271)]
      eCombinedLocalDiaphBttmBendStiffeners = 271,
      [global::ProtoBuf.ProtoEnum(Name=@"eCombinedLocalDiaphBttmBendStiffenersBttm", Value=272)]
      eCombinedLocalDiaphBttmBendStiffenersBttm = 272,
      [global::ProtoBuf.ProtoEnum(Name=@"eCombinedLocalDiaphBttmBendStiffenersTop", Value=273)]
      eCombinedLocalDiaphBttmBendStiffenersTop = 273,
      [global::ProtoBuf.ProtoEnum(Name=@"eCripplingYieldBending", Value=274)]
      eCripplingYieldBending = 274,
      [global::ProtoBuf.ProtoEnum(Name=@"eCripplingYieldCompression", Value=275)]
      eCripplingYieldCompression = 275,
      [global::ProtoBuf.ProtoEnum(Name=@"eCripplingYieldTension", Value=276)]
      eCripplingYieldTension = 276,
      [global::ProtoBuf.ProtoEnum(Name=@"eDeflection", Value=277)]
      eDeflection = 277,
      [global::ProtoBuf.ProtoEnum(Name=@"eLocalBucklingStress", Value=278)]
      eLocalBucklingStress = 278,
      [global::ProtoBuf.ProtoEnum(Name=@"eM2KmL", Value=279)]
      eM2KmL = 279,
      [global::ProtoBuf.ProtoEnum(Name=@"eMinWebDepth", Value=280)]
      eMinWebDepth = 280,
      [global::ProtoBuf.ProtoEnum(Name=@"ePointLoadCoefficientVerticalMbrPass", Value=281)]
      ePointLoadCoefficientVerticalMbrPass = 281,
      [global::ProtoBuf.ProtoEnum(Name=@"ePointLoadRatio", Value=282)]
      ePointLoadRatio = 282,
      [global::ProtoBuf.ProtoEnum(Name=@"eRelativeDiaphDeflection", Value=283)]
      eRelativeDiaphDeflection = 283,
      [global::ProtoBuf.ProtoEnum(Name=@"eRoofedPitchAllowable", Value=284)]
      eRoofedPitchAllowable = 284,
      [global::ProtoBuf.ProtoEnum(Name=@"eShear", Value=285)]
      eShear = 285,
      [global::ProtoBuf.ProtoEnum(Name=@"eStaticDiaphragmBendingStrength", Value=286)]
      eStaticDiaphragmBendingStrength = 286,
      [global::ProtoBuf.ProtoEnum(Name=@"eStaticDiaphragmDeflection", Value=287)]
      eStaticDiaphragmDeflection = 287,
      [global::ProtoBuf.ProtoEnum(Name=@"eStrengthGivenDeflection", Value=288)]
      eStrengthGivenDeflection = 288,
      [global::ProtoBuf.ProtoEnum(Name=@"eWebBearingBuildUpCapacityWASimple", Value=289)]
      eWebBearingBuildUpCapacityWASimple = 289,
      [global::ProtoBuf.ProtoEnum(Name=@"eWebBearingLength", Value=290)]
      eWebBearingLength = 290,
      [global::ProtoBuf.ProtoEnum(Name=@"eWebBearingLengthForExterior", Value=291)]
      eWebBearingLengthForExterior = 291,
      [global::ProtoBuf.ProtoEnum(Name=@"eWebBearingLengthForInterior", Value=292)]
      eWebBearingLengthForInterior = 292,
      [global::ProtoBuf.ProtoEnum(Name=@"eWebBearingLengthUniform", Value=293)]
      eWebBearingLengthUniform = 293,
      [global::ProtoBuf.ProtoEnum(Name=@"TYPE_TOTAL_BEARING_LENGTH", Value=294)]
      TYPE_TOTAL_BEARING_LENGTH = 294,
      /// <summary>
      /// 295 is the highest value. The trailing comma after it is allowed by C# and adds no member.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name=@"TYPE_VIBRATION_SPAN", Value=295)]
      TYPE_VIBRATION_SPAN = 295,
    }
  
  }

}
