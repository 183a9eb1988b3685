/*
 * Defines a protobuf-net message with a description held as raw bytes, a DiagnosticCode and a GUID
 * byte array. The first two are fields 1 and 2, and the GUID is field 100.
 */
using System;
namespace RenteVio
{
  using global::System.Collections.Generic;
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FloorDiagnostic")]
  public partial class FloorDiagnostic : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Kept as bytes rather than a string, so no text encoding is applied or checked here. Null is
    /// the default and is not written.
    /// </summary>
    private byte[] _sDescription = default(byte[]);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"sDescription", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(byte[]))]
    public byte[] sDescription
    {
      get { return _sDescription; }
      set { _sDescription = value; }
    }
    /// <summary>
    /// DC_INFORMATIONAL is the default and is omitted, so a reader finds it whenever field 2 is
    /// absent.
    /// </summary>
    private DiagnosticCode _diagnosticCode = DiagnosticCode.DC_INFORMATIONAL;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"diagnosticCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(DiagnosticCode.DC_INFORMATIONAL)]
    public DiagnosticCode diagnosticCode
    {
      get { return _diagnosticCode; }
      set { _diagnosticCode = value; }
    }
    /// <summary>
    /// Field 100 leaves 3 through 99 unused in this message, so new fields can take those numbers
    /// without clashing.
    /// </summary>
    private byte[] _GUID = default(byte[]);
    [global::ProtoBuf.ProtoMember(100, IsRequired = false, Name=@"GUID", DataFormat = global::ProtoBuf.DataFormat.Default)]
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
