/*
 * Defines a protobuf-net message giving one integer material ID with a length, an area and a
 * volume as doubles. Every member is omitted at zero and reads back as zero when absent.
 */
using System;
namespace RenteVio
{
  using global::System.Collections.Generic;
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ProductQuantity")]
  public partial class ProductQuantity : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Encoded as a plain varint, so negative IDs take ten bytes. A zero ID cannot be told apart
    /// from an unset one.
    /// </summary>
    private int _materialID = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"materialID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int materialID
    {
      get { return _materialID; }
      set { _materialID = value; }
    }
    /// <summary>
    /// The three measures are independent fields. The code neither derives one from another nor
    /// checks them against each other, so any mix of zero and non-zero values round-trips
    /// unchanged.
    /// </summary>
    private double _dLength = default(double);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"dLength", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double dLength
    {
      get { return _dLength; }
      set { _dLength = value; }
    }
    private double _dArea = default(double);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"dArea", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double dArea
    {
      get { return _dArea; }
      set { _dArea = value; }
    }
    private double _dVolume = default(double);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"dVolume", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double dVolume
    {
      get { return _dVolume; }
      set { _dVolume = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
