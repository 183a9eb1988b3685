/*
 * Defines a protobuf-net message that pairs an X and a Z position with a deflection value, all
 * doubles, in fields 1 to 3.
 */
using System;
namespace RenteVio
{
  using global::System.Collections.Generic;
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FloorDeflection")]
  public partial class FloorDeflection : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Each of the three doubles is omitted when it is zero. A point at (0, 0) with zero deflection
    /// therefore serializes to an empty message and still reads back as three zeros from the
    /// initializers.
    /// </summary>
    private double _pos_X = default(double);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"pos_X", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double pos_X
    {
      get { return _pos_X; }
      set { _pos_X = value; }
    }
    private double _pos_Z = default(double);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"pos_Z", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double pos_Z
    {
      get { return _pos_Z; }
      set { _pos_Z = value; }
    }
    /// <summary>
    /// No sign or range check is made, so negative deflections are kept as given.
    /// </summary>
    private double _deflection = default(double);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"deflection", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double deflection
    {
      get { return _deflection; }
      set { _deflection = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
