/*
 * Declares a protobuf-net message that holds a location, a combination name, an allowable ratio
 * and a calculated ratio, an allowable amount and a deflection amount, two flags and a byte-array
 * identifier. Floats use fixed 32-bit encoding. Each field is left out on write while it equals
 * its default, so zeros, false, the empty string and null never appear on the wire.
 */
namespace RenteVio{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DeflectionResults")]
  public partial class DeflectionResults : global::ProtoBuf.IExtensible
  {
    public DeflectionResults() {}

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

    /// <summary>
    /// allowableRatio and calculatedRatio are stored independently. Nothing here computes one from
    /// the other or from deflection, and each defaults to 0.
    /// </summary>
    private float _allowableRatio = default(float);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"allowableRatio", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float allowableRatio
    {
      get { return _allowableRatio; }
      set { _allowableRatio = value; }
    }

    private float _calculatedRatio = default(float);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"calculatedRatio", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float calculatedRatio
    {
      get { return _calculatedRatio; }
      set { _calculatedRatio = value; }
    }

    /// <summary>
    /// This value is separate from allowableRatio. The setter stores whatever float it is given,
    /// including negatives, in four fixed bytes.
    /// </summary>
    private float _allowable = default(float);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"allowable", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float allowable
    {
      get { return _allowable; }
      set { _allowable = value; }
    }

    private float _deflection = default(float);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"deflection", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float deflection
    {
      get { return _deflection; }
      set { _deflection = value; }
    }

    /// <summary>
    /// isWeakAxis and isColumn are independent flags. Both default to false, and each is written
    /// only when it is true.
    /// </summary>
    private bool _isWeakAxis = default(bool);
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"isWeakAxis", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool isWeakAxis
    {
      get { return _isWeakAxis; }
      set { _isWeakAxis = value; }
    }

    private bool _isColumn = default(bool);
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"isColumn", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool isColumn
    {
      get { return _isColumn; }
      set { _isColumn = value; }
    }

    /// <summary>
    /// Null by default and not serialized while null. Tag 9 carries any assigned array with its
    /// length prefix.
    /// </summary>
    private byte[] _GUID = null;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"GUID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] GUID
    {
      get { return _GUID; }
      set { _GUID = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
