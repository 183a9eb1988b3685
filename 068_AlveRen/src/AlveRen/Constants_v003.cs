/*
 * Holds one integer as a protobuf-net message, initialised to 802. A value equal to 802 is left
 * off the wire, and a reader that finds field 1 missing gets 802 back from the initializer, so
 * only other values are ever sent.
 */
using System;
namespace AlveRen
{
  using global::System.Collections.Generic;
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Constants")]
  public partial class Constants : global::ProtoBuf.IExtensible
  {
    private int _currentBRAVERIAVersion = 802;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"currentBRAVERIAVersion", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(802)]
    public int currentBRAVERIAVersion
    {
      get { return _currentBRAVERIAVersion; }
      set { _currentBRAVERIAVersion = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
