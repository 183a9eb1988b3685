/*
 * Defines a protocol buffer message for one reaction record: load component type, bearing index
 * and location, downward and uplift values, a lateral flag and identifier bytes. Each value is
 * written only when it differs from its default. Unknown fields are kept in the extension object
 * across a read and a write.
 */
namespace AlveRen
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MaxReactionByLoad")]
  public class MaxReactionByLoad : global::ProtoBuf.IExtensible
  {
    public MaxReactionByLoad() {}
    
    /// <summary>
    /// The default is DEADLOAD, so a record of that component type sends no tag 1 and a reader
    /// fills it back in from this initializer.
    /// </summary>
    private LoadComponentTypeEnum _loadComponentType = LoadComponentTypeEnum.DEADLOAD;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"loadComponentType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(LoadComponentTypeEnum.DEADLOAD)]
    public LoadComponentTypeEnum loadComponentType
    {
      get { return _loadComponentType; }
      set { _loadComponentType = value; }
    }
    /// <summary>
    /// Index 0 is the default and is never written, so on the wire an index of 0 and a missing
    /// index read the same.
    /// </summary>
    private int _bearingIndex = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"bearingIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int bearingIndex
    {
      get { return _bearingIndex; }
      set { _bearingIndex = value; }
    }
    private double _downwardValue = default(double);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"downwardValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double downwardValue
    {
      get { return _downwardValue; }
      set { _downwardValue = value; }
    }
    /// <summary>
    /// Uplift has its own tag beside downwardValue. Each defaults to 0 and is omitted when zero.
    /// </summary>
    private double _upliftValue = default(double);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"upliftValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double upliftValue
    {
      get { return _upliftValue; }
      set { _upliftValue = value; }
    }
    private byte[] _GUID;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"GUID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] GUID
    {
      get { return _GUID; }
      set { _GUID = value; }
    }
    /// <summary>
    /// False is the default, so only true puts tag 6 on the wire.
    /// </summary>
    private bool _isLateralReaction = default(bool);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"isLateralReaction", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool isLateralReaction
    {
      get { return _isLateralReaction; }
      set { _isLateralReaction = value; }
    }
    /// <summary>
    /// Tag 7 follows the GUID's tag 5 and the flag's tag 6. Readers match fields by tag, so new
    /// fields must take unused numbers.
    /// </summary>
    private double _bearingLocation = default(double);
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"bearingLocation", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double bearingLocation
    {
      get { return _bearingLocation; }
      set { _bearingLocation = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
