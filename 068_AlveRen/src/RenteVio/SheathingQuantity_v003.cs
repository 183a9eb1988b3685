/*
 * Defines a protobuf-net message with a thickness, an area and a volume. Each is a double that is
 * omitted at zero.
 */
using System;
namespace RenteVio
{
  using global::System.Collections.Generic;
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SheathingQuantity")]
  public partial class SheathingQuantity : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Nothing here checks that dVolume equals dThickness times dArea; each value is stored as set.
    /// For example, thickness 0.02, area 10 and volume 0 sends only fields 1 and 2.
    /// </summary>
    private double _dThickness = default(double);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"dThickness", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double dThickness
    {
      get { return _dThickness; }
      set { _dThickness = value; }
    }
    private double _dArea = default(double);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"dArea", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double dArea
    {
      get { return _dArea; }
      set { _dArea = value; }
    }
    private double _dVolume = default(double);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"dVolume", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double dVolume
    {
      get { return _dVolume; }
      set { _dVolume = value; }
    }
    /// <summary>
    /// Holds fields this class does not declare, so they are written back out on the next
    /// serialization.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
