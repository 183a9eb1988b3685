/*
 * Wraps a repeated list of Solution messages, a version number and a GUID byte array in one
 * protobuf-net message. Version and GUID are omitted at 1 and null.
 */
using System;
namespace AlveRen
{
  using global::System.Collections.Generic;
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SolutionHeader")]
  public partial class SolutionHeader : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Readonly and never null. protobuf-net appends decoded elements to this list, so
    /// deserializing into an instance that already holds items merges rather than replaces them.
    /// </summary>
    private readonly List<Solution> _solutionColl = new List<Solution>();
    [global::ProtoBuf.ProtoMember(1, Name=@"solutionColl", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<Solution> solutionColl
    {
      get { return _solutionColl; }
    }

    /// <summary>
    /// Defaults to 1 and is omitted at 1, the same convention as the other version fields here.
    /// </summary>
    private int _version = 1;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"version", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(1)]
    public int version
    {
      get { return _version; }
      set { _version = value; }
    }
    private byte[] _GUID = default(byte[]);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"GUID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(byte[]))]
    public byte[] GUID
    {
      get { return _GUID; }
      set { _GUID = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
