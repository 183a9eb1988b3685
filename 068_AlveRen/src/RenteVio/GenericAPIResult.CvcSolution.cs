/*
 * Declares a small protobuf-net message with a fixed-size float percentage that defaults to 1, a
 * combination name and a byte-array identifier. Each field is left out while it equals its
 * default.
 */
namespace RenteVio{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CvcSolution")]
  public partial class CvcSolution : global::ProtoBuf.IExtensible
  {
    public CvcSolution() {}

    /// <summary>
    /// Both the initializer and the DefaultValue are 1F, so a percentage of 1 is not written and a
    /// missing tag 1 reads back as 1. An explicit 0, by contrast, differs from the default and is
    /// written.
    /// </summary>
    private float _percentage = 1F;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"percentage", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(1F)]
    public float percentage
    {
      get { return _percentage; }
      set { _percentage = value; }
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
    /// Null by default and omitted while null. An assigned array is written as-is under tag 3.
    /// </summary>
    private byte[] _GUID = null;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"GUID", DataFormat = global::ProtoBuf.DataFormat.Default)]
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
