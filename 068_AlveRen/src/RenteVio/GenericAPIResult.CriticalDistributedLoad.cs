/*
 * Declares a protobuf-net message that holds a combination identifier, a duration factor, two
 * magnitudes, a start and end position, a pass flag, a byte-array identifier and a bearing index.
 * Floats use fixed 32-bit encoding. Every field is omitted on write while it equals its default,
 * and a missing field reads back as that default.
 */
namespace RenteVio{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CriticalDistributedLoad")]
  public partial class CriticalDistributedLoad : global::ProtoBuf.IExtensible
  {
    public CriticalDistributedLoad() {}

    private string _strLoadCombinationIdentifier = "";
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"strLoadCombinationIdentifier", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string strLoadCombinationIdentifier
    {
      get { return _strLoadCombinationIdentifier; }
      set { _strLoadCombinationIdentifier = value; }
    }

    private float _loadDurationFactor = default(float);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"loadDurationFactor", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float loadDurationFactor
    {
      get { return _loadDurationFactor; }
      set { _loadDurationFactor = value; }
    }

    /// <summary>
    /// Stored independently of designMagnitude. No setter compares the two or updates pass, so any
    /// relation between them has to be set by the caller.
    /// </summary>
    private float _controlMagnitude = default(float);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"controlMagnitude", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float controlMagnitude
    {
      get { return _controlMagnitude; }
      set { _controlMagnitude = value; }
    }

    private float _designMagnitude = default(float);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"designMagnitude", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float designMagnitude
    {
      get { return _designMagnitude; }
      set { _designMagnitude = value; }
    }

    /// <summary>
    /// end has tag 5 and start has tag 6. protobuf-net matches fields by tag, so this declaration
    /// order does not matter.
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
    /// Nothing enforces that start is at most end. A pair such as start 4 with end 2 is stored and
    /// serialized exactly as given.
    /// </summary>
    private float _start = default(float);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"start", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float start
    {
      get { return _start; }
      set { _start = value; }
    }

    /// <summary>
    /// Stored as given. Nothing here derives pass from the magnitudes, and false, being the
    /// default, is omitted from the output.
    /// </summary>
    private bool _pass = default(bool);
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"pass", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool pass
    {
      get { return _pass; }
      set { _pass = value; }
    }

    /// <summary>
    /// Null by default and left out while null. An assigned array of any length is written with its
    /// length prefix under tag 8.
    /// </summary>
    private byte[] _GUID = null;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"GUID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] GUID
    {
      get { return _GUID; }
      set { _GUID = value; }
    }

    /// <summary>
    /// Tag 9 is the last one here. An index of 0 is omitted and reads back as 0.
    /// </summary>
    private int _bearingIndex = default(int);
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"bearingIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int bearingIndex
    {
      get { return _bearingIndex; }
      set { _bearingIndex = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
