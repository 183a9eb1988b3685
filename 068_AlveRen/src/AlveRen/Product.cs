/*
 * Defines a protocol buffer message for a product: section width and depth, on-center spacing,
 * rotation, ply count, material ID, identifier bytes and cost. The System import supplies the
 * Double name used for width and depth.
 */
using System;

namespace AlveRen
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"Product")]
  public class Product : global::ProtoBuf.IExtensible
  {
    public Product() {}

        /// <summary>
        /// Width and depth take tags 21 and 22, while the rest use 1 to 6, so new fields should
        /// take numbers not already in use. Their non-zero defaults mean that writing exactly these
        /// values omits the tags, and a reader restores them from the initializers.
        /// </summary>
        private Double _productWidth = 0.0381;
    [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"productWidth", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue((double)0.0381)]
    public Double productWidth
    {
      get { return _productWidth; }
      set { _productWidth = value; }
    }
    private Double _productDepth = 0.0889;
    [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"productDepth", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue((double)0.0889)]
    public Double productDepth
    {
      get { return _productDepth; }
      set { _productDepth = value; }
    }
    /// <summary>
    /// Floats marked FixedSize are written as 4-byte fixed32 values. Zero, the default, is not
    /// written.
    /// </summary>
    private float _onCenterSpacing = default(float);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"onCenterSpacing", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float onCenterSpacing
    {
      get { return _onCenterSpacing; }
      set { _onCenterSpacing = value; }
    }
    private bool _isRotated = default(bool);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"isRotated", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool isRotated
    {
      get { return _isRotated; }
      set { _isRotated = value; }
    }
    /// <summary>
    /// One ply is the default, so a single-ply product sends no tag 3, and an absent tag reads as
    /// 1, not 0.
    /// </summary>
    private int _plies = 1;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"plies", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(1)]
    public int plies
    {
      get { return _plies; }
      set { _plies = value; }
    }
    /// <summary>
    /// Material 0 is the default and is omitted, so a reader cannot tell it apart from a missing
    /// ID.
    /// </summary>
    private int _materialID = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"materialID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int materialID
    {
      get { return _materialID; }
      set { _materialID = value; }
    }
    private byte[] _GUID;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"GUID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] GUID
    {
      get { return _GUID; }
      set { _GUID = value; }
    }
    private float _cost = default(float);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"cost", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float cost
    {
      get { return _cost; }
      set { _cost = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
