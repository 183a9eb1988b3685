/*
 * Holds one flag as a protobuf-net message. The flag is written as field 1 only when it is true,
 * because false matches its DefaultValue. An absent field reads back as false. Fields this class
 * does not declare are kept through the IExtensible hook and written out again.
 */
using System;
namespace AlveRen
{
  using global::System.Collections.Generic;
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AdvancedSettings")]
  public partial class AdvancedSettings : global::ProtoBuf.IExtensible
  {
    private bool _OverrideCantileverLimit = default(bool);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"OverrideCantileverLimit", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool OverrideCantileverLimit
    {
      get { return _OverrideCantileverLimit; }
      set { _OverrideCantileverLimit = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
