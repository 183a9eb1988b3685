namespace AlveRen
{
    /// <summary>
    /// Protocol buffer message for report settings. Numbers 1, 2, 4, 5 and 6 are in use and 3 is
    /// absent; a new field must not take a number already used for other data.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReportDetails")]
  public class ReportDetails : global::ProtoBuf.IExtensible
  {
    public ReportDetails() {}

    /// <summary>
    /// The solutions that this report detail was made from; the result mining (part 056) reads
    /// the first one when it is given no solution header of its own.
    /// </summary>
    private AlveRen.SolutionHeader _solutionHeader = default(AlveRen.SolutionHeader);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"solutionHeader", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AlveRen.SolutionHeader solutionHeader
    {
      get { return _solutionHeader; }
      set { _solutionHeader = value; }
    }

        /// <summary>
        /// default of a class is null, which matches DefaultValue(null), so an absent report
        /// section reads as null and callers must handle that.
        /// </summary>
        private AlveRen.ReportInformation _reportInformation = default(AlveRen.ReportInformation);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"reportInformation", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AlveRen.ReportInformation reportInformation
    {
      get { return _reportInformation; }
      set { _reportInformation = value; }
    }
    /// <summary>
    /// PayloadGUID and GUID are separate fields 4 and 5; swapping them would swap the identifiers
    /// in every stored message.
    /// </summary>
    private byte[] _PayloadGUID;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"PayloadGUID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] PayloadGUID
    {
      get { return _PayloadGUID; }
      set { _PayloadGUID = value; }
    }
    private byte[] _GUID;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"GUID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] GUID
    {
      get { return _GUID; }
      set { _GUID = value; }
    }
    /// <summary>
    /// false is not written, so only true shows up on the wire.
    /// </summary>
    private bool _DisplayAllLoads = default(bool);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"DisplayAllLoads", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool DisplayAllLoads
    {
      get { return _DisplayAllLoads; }
      set { _DisplayAllLoads = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
