/*
 * Declares a protobuf-net message that holds a location, a combination name, a duration factor,
 * allowed and load amounts, a pass flag, a byte-array identifier and a bearing index. The floats
 * use fixed 32-bit encoding. Each field is left out on write while it equals its default of zero,
 * empty string, false or null, and a missing field reads back as that default.
 */
namespace RenteVio{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CriticalConcentratedLoad")]
  public partial class CriticalConcentratedLoad : global::ProtoBuf.IExtensible
  {
    public CriticalConcentratedLoad() {}

    /// <summary>
    /// With FixedSize, every float that differs from 0 is written as four bytes, so small and large
    /// values cost the same. A location of exactly 0 is omitted.
    /// </summary>
    private float _location = default(float);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"location", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float location
    {
      get { return _location; }
      set { _location = value; }
    }

    private string _strControllingCombination = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"strControllingCombination", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string strControllingCombination
    {
      get { return _strControllingCombination; }
      set { _strControllingCombination = value; }
    }

    private float _loadDurationFactor = default(float);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"loadDurationFactor", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float loadDurationFactor
    {
      get { return _loadDurationFactor; }
      set { _loadDurationFactor = value; }
    }

    private float _allowed = default(float);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"allowed", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float allowed
    {
      get { return _allowed; }
      set { _allowed = value; }
    }

    private float _load = default(float);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"load", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float load
    {
      get { return _load; }
      set { _load = value; }
    }

    /// <summary>
    /// The flag is stored exactly as set. Nothing here compares load with allowed, so any pairing
    /// of the three values is accepted.
    /// </summary>
    private bool _pass = default(bool);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"pass", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool pass
    {
      get { return _pass; }
      set { _pass = value; }
    }

    /// <summary>
    /// Null by default and not written while null. Any array assigned is serialized with its length
    /// prefix, and nothing here checks its size.
    /// </summary>
    private byte[] _GUID = null;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"GUID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] GUID
    {
      get { return _GUID; }
      set { _GUID = value; }
    }

    /// <summary>
    /// Varint-encoded under tag 8. An index of 0 is omitted and reads back as 0.
    /// </summary>
    private int _bearingIndex = default(int);
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"bearingIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
