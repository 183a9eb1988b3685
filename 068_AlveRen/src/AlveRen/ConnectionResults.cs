/*
 * Defines a protocol buffer message holding one connection's data: description and notes as raw
 * bytes, vendor and connection type, fastener sizing, capacity and spacing, load type, pattern and
 * edge distances. Each property wraps a private field whose initializer and DefaultValue attribute
 * name the same value. protobuf-net omits a field equal to that default when writing, and a reader
 * that finds the field absent keeps the initializer, so both must change together. Fields the
 * contract does not declare are kept in the extension object, so they survive a read followed by a
 * write.
 */
namespace AlveRen
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ConnectionResults")]
  public class ConnectionResults : global::ProtoBuf.IExtensible
  {
    public ConnectionResults() {}
    
    /// <summary>
    /// The value is held as raw bytes with no text conversion here, so the writer and the reader
    /// must agree on the encoding. Null is the default, and a null value is not written.
    /// </summary>
    private byte[] _strDescription;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"strDescription", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] strDescription
    {
      get { return _strDescription; }
      set { _strDescription = value; }
    }
    /// <summary>
    /// A new instance starts on this vendor rather than on the enum's zero value. A message without
    /// tag 2 also reads back as this vendor.
    /// </summary>
    private ConnectorVendorEnum _connectorVendor = ConnectorVendorEnum.kFastenerSimpson;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"connectorVendor", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(ConnectorVendorEnum.kFastenerSimpson)]
    public ConnectorVendorEnum connectorVendor
    {
      get { return _connectorVendor; }
      set { _connectorVendor = value; }
    }
    /// <summary>
    /// The default is -1, so an object whose emfID is -1 writes nothing for tag 3, while 0 is
    /// written and reads back as 0. Code that tests for an unset ID must compare with -1, not 0.
    /// </summary>
    private int _emfID = -1;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"emfID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(-1)]
    public int emfID
    {
      get { return _emfID; }
      set { _emfID = value; }
    }
    /// <summary>
    /// The default is NOCONNECTION, and an instance left at that value sends no tag 4.
    /// </summary>
    private ConnectionTypeEnum _connectionType = ConnectionTypeEnum.NOCONNECTION;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"connectionType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(ConnectionTypeEnum.NOCONNECTION)]
    public ConnectionTypeEnum connectionType
    {
      get { return _connectionType; }
      set { _connectionType = value; }
    }
    private int _pennyWeight = default(int);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"pennyWeight", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int pennyWeight
    {
      get { return _pennyWeight; }
      set { _pennyWeight = value; }
    }
    /// <summary>
    /// Unlike the other sizes, this one defaults to 0.5. Setting 0.5 writes nothing for tag 6 and
    /// the reader restores 0.5 from this initializer, while setting 0 does write the field.
    /// </summary>
    private double _connectorDiameter = (double)0.5;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"connectorDiameter", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue((double)0.5)]
    public double connectorDiameter
    {
      get { return _connectorDiameter; }
      set { _connectorDiameter = value; }
    }
    /// <summary>
    /// Like the other double fields that default to default(double), a zero capacity is not written
    /// and an absent tag 7 reads as zero, so zero and missing look the same to a reader.
    /// </summary>
    private double _capacity = default(double);
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"capacity", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double capacity
    {
      get { return _capacity; }
      set { _capacity = value; }
    }
    private double _ocSpacing = default(double);
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"ocSpacing", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double ocSpacing
    {
      get { return _ocSpacing; }
      set { _ocSpacing = value; }
    }
    private int _numRows = default(int);
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"numRows", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int numRows
    {
      get { return _numRows; }
      set { _numRows = value; }
    }
    private double _maxSideLoad = default(double);
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"maxSideLoad", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double maxSideLoad
    {
      get { return _maxSideLoad; }
      set { _maxSideLoad = value; }
    }
    /// <summary>
    /// The default is ALL (3), not NONE (0), which is the enum's own zero. So
    /// default(LoadingTypeEnum) differs from the value in a new object, and a message without tag
    /// 11 reads as ALL.
    /// </summary>
    private ConnectionResults.LoadingTypeEnum _loadingType = ConnectionResults.LoadingTypeEnum.ALL;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"loadingType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(ConnectionResults.LoadingTypeEnum.ALL)]
    public ConnectionResults.LoadingTypeEnum loadingType
    {
      get { return _loadingType; }
      set { _loadingType = value; }
    }
    /// <summary>
    /// A new instance starts at STAGGERED, and only other pattern values put tag 12 on the wire.
    /// </summary>
    private PatternTypeEnum _patternType = PatternTypeEnum.STAGGERED;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name = @"patternType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(PatternTypeEnum.STAGGERED)]
    public PatternTypeEnum patternType
    {
      get { return _patternType; }
      set { _patternType = value; }
    }
    private double _topEdgeDistance = default(double);
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name = @"topEdgeDistance", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double topEdgeDistance
    {
      get { return _topEdgeDistance; }
      set { _topEdgeDistance = value; }
    }
    private double _bottomEdgeDistance = default(double);
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name = @"bottomEdgeDistance", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double bottomEdgeDistance
    {
      get { return _bottomEdgeDistance; }
      set { _bottomEdgeDistance = value; }
    }
    private double _endDistance = default(double);
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name = @"endDistance", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double endDistance
    {
      get { return _endDistance; }
      set { _endDistance = value; }
    }
    private double _rowSpacing = default(double);
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name = @"rowSpacing", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double rowSpacing
    {
      get { return _rowSpacing; }
      set { _rowSpacing = value; }
    }
    private double _staggerDistance = default(double);
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name = @"staggerDistance", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double staggerDistance
    {
      get { return _staggerDistance; }
      set { _staggerDistance = value; }
    }
    /// <summary>
    /// The identifier bytes are passed through as given; null is the default and omits tag 18.
    /// </summary>
    private byte[] _GUID;
    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name = @"GUID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] GUID
    {
      get { return _GUID; }
      set { _GUID = value; }
    }
    /// <summary>
    /// Tag 19 is declared after GUID (18); the tag numbers, not the order of declaration, fix the
    /// wire layout. The notes are held as bytes, like the description.
    /// </summary>
    private byte[] _strConnectorNotes;
    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name = @"strConnectorNotes", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] strConnectorNotes
    {
      get { return _strConnectorNotes; }
      set { _strConnectorNotes = value; }
    }
    private double _sideLoading = default(double);
    [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name = @"sideLoading", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double sideLoading
    {
      get { return _sideLoading; }
      set { _sideLoading = value; }
    }
    /// <summary>
    /// The extension is created lazily through protobuf-net's Extensible helper. With
    /// createIfMissing false the call can return null when nothing unknown was read; with true it
    /// stores a new extension in this field.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      /// <summary>
      /// This nested enum backs loadingType. The ProtoEnum values match the C# values 0 to 4 and
      /// that number is what goes on the wire, so renumbering a member changes how stored messages
      /// read.
      /// </summary>
      [global::ProtoBuf.ProtoContract(Name = @"LoadingTypeEnum")]
      public enum LoadingTypeEnum
      {
                [global::ProtoBuf.ProtoEnum(Name = @"NONE", Value = 0)]
                NONE = 0,
                [global::ProtoBuf.ProtoEnum(Name = @"SIDE", Value = 1)]
                SIDE = 1,
                [global::ProtoBuf.ProtoEnum(Name = @"TOP", Value = 2)]
                TOP = 2,
                [global::ProtoBuf.ProtoEnum(Name = @"ALL", Value = 3)]
                ALL = 3,
                [global::ProtoBuf.ProtoEnum(Name = @"LoadsNotSpotLocated", Value = 4)]
                LoadsNotSpotLocated = 4,
      }
  
  }
}
