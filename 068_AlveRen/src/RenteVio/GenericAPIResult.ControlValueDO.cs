namespace RenteVio{

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ControlValueDO")]
  public partial class ControlValueDO : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Data record for one compliance check. Field numbers are the wire identity: renumbering or
    /// reusing one breaks reading of data written earlier, so new members need unused numbers (3,
    /// 8, 14 and 18 are not used here).
    /// </summary>
    public ControlValueDO() {}

    /// <summary>
    /// The default is CANTREINF, not zero, because the enum has no zero member. A value equal to
    /// the DefaultValue attribute is left off the wire, so a CANTREINF check is read back through
    /// this initializer.
    /// </summary>
    private ComplianceTypeEnum _complianceType = ComplianceTypeEnum.CANTREINF;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"complianceType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(ComplianceTypeEnum.CANTREINF)]
    public ComplianceTypeEnum complianceType
    {
      get { return _complianceType; }
      set { _complianceType = value; }
    }

    /// <summary>
    /// 1.8446744073709552E+19 equals 2^64 and is the default for every double here. A value equal
    /// to it is not written, and the reader gets it back from the initializer, so this initializer
    /// and the DefaultValue attribute must stay equal.
    /// </summary>
    private double _valueSI = 1.8446744073709552E+19;
    /// <summary>
    /// TwosComplement on a double is accepted by protobuf-net; the value is still written as a
    /// fixed 64-bit field.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"valueSI", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(1.8446744073709552E+19)]
    public double valueSI
    {
      get { return _valueSI; }
      set { _valueSI = value; }
    }

    private double _adjustedValueSI = 1.8446744073709552E+19;
    /// <summary>
    /// Field number 3 is skipped between valueSI and adjustedValueSI.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"adjustedValueSI", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(1.8446744073709552E+19)]
    public double adjustedValueSI
    {
      get { return _adjustedValueSI; }
      set { _adjustedValueSI = value; }
    }

    private double _reductionValueSI = 1.8446744073709552E+19;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"reductionValueSI", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(1.8446744073709552E+19)]
    public double reductionValueSI
    {
      get { return _reductionValueSI; }
      set { _reductionValueSI = value; }
    }

    private double _percentAllowable = 1.8446744073709552E+19;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"percentAllowable", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(1.8446744073709552E+19)]
    public double percentAllowable
    {
      get { return _percentAllowable; }
      set { _percentAllowable = value; }
    }

    private double _allowableValueSI = 1.8446744073709552E+19;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"allowableValueSI", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(1.8446744073709552E+19)]
    public double allowableValueSI
    {
      get { return _allowableValueSI; }
      set { _allowableValueSI = value; }
    }

    /// <summary>
    /// Field 8 is skipped; percentUser uses 9.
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
    /// Zero is the default and is not written, so a zero duration and an unset one look the same to
    /// the reader.
    /// </summary>
    private int _duration = default(int);
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"duration", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int duration
    {
      get { return _duration; }
      set { _duration = value; }
    }

    /// <summary>
    /// Zero is not written, so a reader cannot tell index 0 from an index that was never set.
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
    /// location is number 13 but is declared before controlDesc (12). Declaration order does not
    /// matter; only the numbers do.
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
    /// Null is the default, and a null controlDesc is not written. Readers must allow null even
    /// when a check was produced.
    /// </summary>
    private ControlDescription _controlDesc = null;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"controlDesc", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public ControlDescription controlDesc
    {
      get { return _controlDesc; }
      set { _controlDesc = value; }
    }

    /// <summary>
    /// Field 14 is skipped; lOverD is 15.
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
    /// Get-only and created empty, so protobuf-net adds to this list while reading. Each entry is
    /// raw bytes with no stated encoding. An empty list writes nothing.
    /// </summary>
    private readonly global::System.Collections.Generic.List<byte[]> _noteColl = new global::System.Collections.Generic.List<byte[]>();
    [global::ProtoBuf.ProtoMember(16, Name=@"noteColl", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<byte[]> noteColl
    {
      get { return _noteColl; }
    }

    /// <summary>
    /// Built the same way as noteColl. Caution entries are also opaque bytes.
    /// </summary>
    private readonly global::System.Collections.Generic.List<byte[]> _cautionColl = new global::System.Collections.Generic.List<byte[]>();
    [global::ProtoBuf.ProtoMember(17, Name=@"cautionColl", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<byte[]> cautionColl
    {
      get { return _cautionColl; }
    }

    /// <summary>
    /// Field 18 is skipped. A zero count is not written.
    /// </summary>
    private int _numLeftCantReinf = default(int);
    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"numLeftCantReinf", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int numLeftCantReinf
    {
      get { return _numLeftCantReinf; }
      set { _numLeftCantReinf = value; }
    }

    private int _numRightCantReinf = default(int);
    [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"numRightCantReinf", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int numRightCantReinf
    {
      get { return _numRightCantReinf; }
      set { _numRightCantReinf = value; }
    }

    /// <summary>
    /// Get-only list that the deserializer fills in. The order of items is kept on the wire.
    /// </summary>
    private readonly global::System.Collections.Generic.List<FactorDO> _factorsColl = new global::System.Collections.Generic.List<FactorDO>();
    [global::ProtoBuf.ProtoMember(21, Name=@"factorsColl", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<FactorDO> factorsColl
    {
      get { return _factorsColl; }
    }

    /// <summary>
    /// Zero is the default, so a zero value is not written.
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
    /// Keeps fields with unknown numbers so that data from newer writers survives a read-then-write
    /// pass.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ControlDescription")]
    public partial class ControlDescription : global::ProtoBuf.IExtensible
    {
      /// <summary>
      /// Text pair naming the load case and the check. Empty strings are the defaults and are not
      /// written.
      /// </summary>
      public ControlDescription() {}
        
      private string _strloadCaseDescription = "";
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"strloadCaseDescription", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string strloadCaseDescription
      {
        get { return _strloadCaseDescription; }
        set { _strloadCaseDescription = value; }
      }

      private string _strName = "";
      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"strName", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string strName
      {
        get { return _strName; }
        set { _strName = value; }
      }

      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// There is no member with value 0. Unknown or unmatched numbers coming from newer data fail to
    /// map to this enum. Value 39 is not used, so it must not be reused for a new meaning.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"ComplianceTypeEnum")]
    public enum ComplianceTypeEnum
    {
      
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
            
      [global::ProtoBuf.ProtoEnum(Name=@"HOLEMOMENT", Value=38)]
      HOLEMOMENT = 38,
            
      /// <summary>
      /// Value 39 is skipped; this member is 40.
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
      [global::ProtoBuf.ProtoEnum(Name = @"HoleHT", Value = 54)]
      HoleHT = 54,
    }
  
  }

}
