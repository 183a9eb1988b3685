/*
 * Defines a protocol buffer message with a product's depth and width after a cut, as two doubles
 * tagged 1 and 2 that default to zero. A zero value is not written and reads back as zero.
 */
namespace AlveRen
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ModifiedProductData")]
  public class ModifiedProductData : global::ProtoBuf.IExtensible
  {
    public ModifiedProductData() {}
    
    private double _depthAfterCut = default(double);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"depthAfterCut", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double depthAfterCut
    {
      get { return _depthAfterCut; }
      set { _depthAfterCut = value; }
    }
    private double _widthAfterCut = default(double);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"widthAfterCut", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double widthAfterCut
    {
      get { return _widthAfterCut; }
      set { _widthAfterCut = value; }
    }
    /// <summary>
    /// This field keeps any fields read from a stream that are not declared here, so they are
    /// written again when the object is serialized.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
