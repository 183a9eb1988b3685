/*
 * Bundles setting lists into one protobuf-net message: a version number, three repeated lists of
 * AnalysisSetting messages and an optional AdvancedSettings message. Version is written only when
 * it differs from 1, and an absent Version reads back as 1. Each list element is encoded as a
 * nested AnalysisSetting, with its own defaults omitted.
 */
using System;
namespace AlveRen
{
  using global::System.Collections.Generic;
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AnalysisSettings")]
  public partial class AnalysisSettings : global::ProtoBuf.IExtensible
  {
    private int _Version = 1;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Version", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(1)]
    public int Version
    {
      get { return _Version; }
      set { _Version = value; }
    }
    /// <summary>
    /// The list is readonly and has no setter, so protobuf-net fills it by adding to the instance
    /// created here. It is never null, and an empty list writes nothing. The other two lists follow
    /// the same rule.
    /// </summary>
    private readonly List<AnalysisSetting> _GlobalDefaultColl = new List<AnalysisSetting>();
    [global::ProtoBuf.ProtoMember(2, Name=@"GlobalDefaultColl", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<AnalysisSetting> GlobalDefaultColl
    {
      get { return _GlobalDefaultColl; }
    }

    private readonly List<AnalysisSetting> _ImperialDefaultColl = new List<AnalysisSetting>();
    [global::ProtoBuf.ProtoMember(3, Name=@"ImperialDefaultColl", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<AnalysisSetting> ImperialDefaultColl
    {
      get { return _ImperialDefaultColl; }
    }

    private readonly List<AnalysisSetting> _SIDefaultColl = new List<AnalysisSetting>();
    [global::ProtoBuf.ProtoMember(4, Name=@"SIDefaultColl", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<AnalysisSetting> SIDefaultColl
    {
      get { return _SIDefaultColl; }
    }

    /// <summary>
    /// Null by default and not written while null. Callers must check for null before reading
    /// Advanced.OverrideCantileverLimit.
    /// </summary>
    private AdvancedSettings _Advanced = default(AdvancedSettings);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"Advanced", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AdvancedSettings))]
    public AdvancedSettings Advanced
    {
      get { return _Advanced; }
      set { _Advanced = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
