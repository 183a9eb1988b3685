/*
 * Defines a protobuf-net header message carrying a logging level, an AnalysisProblems message, a
 * version number, a GUID byte array and an AnalysisSettings message. Each member is optional and
 * is omitted while equal to its default: LI_NONE, null, 1, null and null respectively. Nested
 * messages are written inside this one, so when analysisSettings is set the header carries the
 * whole AnalysisSettings tree, including its three setting lists.
 */
using System;
namespace AlveRen
{
  using global::System.Collections.Generic;
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PayloadHeader")]
  public partial class PayloadHeader : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Defines two levels. LI_NONE is zero and matches the default of logInfoEnum, so only LI_TRACE
    /// makes field 1 appear on the wire.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"LogInfoEnum")]
    public enum LogInfoEnum
    {
            
      [global::ProtoBuf.ProtoEnum(Name=@"LI_NONE", Value=0)]
      LI_NONE = 0,
            
      [global::ProtoBuf.ProtoEnum(Name=@"LI_TRACE", Value=1)]
      LI_TRACE = 1
    }

    private LogInfoEnum _logInfoEnum = LogInfoEnum.LI_NONE;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"logInfoEnum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(PayloadHeader.LogInfoEnum.LI_NONE)]
    public LogInfoEnum logInfoEnum
    {
      get { return _logInfoEnum; }
      set { _logInfoEnum = value; }
    }
    private AnalysisProblems _analysisProblem = default(AnalysisProblems);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"analysisProblem", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AnalysisProblems))]
    public AnalysisProblems analysisProblem
    {
      get { return _analysisProblem; }
      set { _analysisProblem = value; }
    }
    private int _version = 1;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"version", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(1)]
    public int version
    {
      get { return _version; }
      set { _version = value; }
    }
    /// <summary>
    /// Stored as raw bytes with no length check. Nothing here turns it into a System.Guid, so the
    /// bytes keep whatever order the writer gave them.
    /// </summary>
    private byte[] _GUID = default(byte[]);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"GUID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(byte[]))]
    public byte[] GUID
    {
      get { return _GUID; }
      set { _GUID = value; }
    }
    private AnalysisSettings _analysisSettings = default(AnalysisSettings);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"analysisSettings", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AnalysisSettings))]
    public AnalysisSettings analysisSettings
    {
      get { return _analysisSettings; }
      set { _analysisSettings = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
