/*
 * Declares protobuf-net message contracts for report requests and results and for a tree of
 * analysis problems, so these objects can be written to and read back from the protobuf binary
 * format. A ReportGeneratedHeader carries a PDF byte array, a solution header and a nested
 * ReportDescriptionHeader. ReportDescriptionHeader holds report options plus a list of report
 * details. AnalysisProblems roots a Project record, a design methodology and a list of Folder
 * trees, and each Folder holds payload lists and can nest further Folders. All six classes keep
 * unrecognised wire fields through IExtensible, and they hold only data, with no logic beyond
 * storing fields.
 */
namespace AlveRen
{
  /// <summary>
  /// Serializable also allows the type to be used with the .NET runtime serializers, while
  /// ProtoContract's Name sets the message name protobuf-net uses for schema output. Every member
  /// below is identified on the wire only by its ProtoMember tag number, so tags must stay fixed
  /// once data has been stored.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReportDescriptionHeader")]
  public class ReportDescriptionHeader : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Readonly and without a setter, so the list is never null; protobuf-net fills the instance
    /// created by the constructor by adding decoded items to it. An empty list writes nothing and
    /// reads back as an empty list.
    /// </summary>
    private readonly global::System.Collections.Generic.List<ReportDetails> _reportDetailColl = new global::System.Collections.Generic.List<ReportDetails>();
    /// <summary>
    /// A repeated field: each element is written as its own tag-1 entry, in list order, and read
    /// back in that same order.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, Name=@"reportDetailColl")]
    public global::System.Collections.Generic.List<ReportDetails> reportDetailColl
    {
      get { return _reportDetailColl; }
    }

    private PayloadHeader _payloadHeader = null;
    /// <summary>
    /// Null is the default and is not written, so a missing tag 2 reads back as null and callers
    /// must check before use.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"payloadHeader", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public PayloadHeader payloadHeader
    {
      get { return _payloadHeader; }
      set { _payloadHeader = value; }
    }

    /// <summary>
    /// The initializer and DefaultValue must agree. A value equal to DefaultValue is skipped on
    /// write, and the reader then relies on this initializer. Example: version 8 writes nothing and
    /// reads back as 8, while version 9 writes tag 3 with value 9.
    /// </summary>
    private int _version = (int)8;
    /// <summary>
    /// TwosComplement writes the int as a plain varint, so small positive values take one or two
    /// bytes and any negative value takes ten.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"version", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue((int)8)]
    public int version
    {
      get { return _version; }
      set { _version = value; }
    }

    /// <summary>
    /// Defaults to true, so only a false value is written. A message without tag 4 yields true, not
    /// false.
    /// </summary>
    private bool _printDesignReport = true;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"printDesignReport", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(true)]
    public bool printDesignReport
    {
      get { return _printDesignReport; }
      set { _printDesignReport = value; }
    }

    /// <summary>
    /// Defaults to false, so only true is written to the wire.
    /// </summary>
    private bool _summaryReportIsEnable = false;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"summaryReportIsEnable", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(false)]
    public bool summaryReportIsEnable
    {
      get { return _summaryReportIsEnable; }
      set { _summaryReportIsEnable = value; }
    }

    /// <summary>
    /// Tag 15 sits among tags 5 and 7 in declaration order, but only the tag number counts on the
    /// wire. The default noReport (0) is not written.
    /// </summary>
    private EngineeringReportOption _engineeringReport = EngineeringReportOption.noReport;
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"engineeringReport", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(EngineeringReportOption.noReport)]
    public EngineeringReportOption engineeringReport
    {
      get { return _engineeringReport; }
      set { _engineeringReport = value; }
    }

    /// <summary>
    /// Same pattern as the other flags: only true is written.
    /// </summary>
    private bool _printMetricReport = false;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"printMetricReport", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(false)]
    public bool printMetricReport
    {
      get { return _printMetricReport; }
      set { _printMetricReport = value; }
    }

    /// <summary>
    /// Follows the same initializer and DefaultValue pairing as version. Only a value other than
    /// 753 is emitted under tag 8.
    /// </summary>
    private int _braveriaVersion = (int)753;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"braveriaVersion", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue((int)753)]
    public int braveriaVersion
    {
      get { return _braveriaVersion; }
      set { _braveriaVersion = value; }
    }

    /// <summary>
    /// Enum fields are written as the varint of their underlying number, so the numbers declared in
    /// CultureEnum matter here, not the member names.
    /// </summary>
    private CultureEnum _culture = CultureEnum.English;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"culture", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(CultureEnum.English)]
    public CultureEnum culture
    {
      get { return _culture; }
      set { _culture = value; }
    }

    /// <summary>
    /// Only true is written. An absent tag 10 leaves the false initializer in place.
    /// </summary>
    private bool _generateDiagramData = false;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"generateDiagramData", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(false)]
    public bool generateDiagramData
    {
      get { return _generateDiagramData; }
      set { _generateDiagramData = value; }
    }

    /// <summary>
    /// The default SourceEnum.Other is skipped on write and restored by the initializer when tag 11
    /// is absent.
    /// </summary>
    private SourceEnum _source = SourceEnum.Other;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"source", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(SourceEnum.Other)]
    public SourceEnum source
    {
      get { return _source; }
      set { _source = value; }
    }

    /// <summary>
    /// Only true is written under tag 12.
    /// </summary>
    private bool _bCoverPage = false;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"bCoverPage", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(false)]
    public bool bCoverPage
    {
      get { return _bCoverPage; }
      set { _bCoverPage = value; }
    }

    /// <summary>
    /// The default wrp_Summary is not written. Any other WallReportPrintTypeEnum member is written
    /// as its number under tag 13.
    /// </summary>
    private WallReportPrintTypeEnum _wallReportType = WallReportPrintTypeEnum.wrp_Summary;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"wallReportType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(WallReportPrintTypeEnum.wrp_Summary)]
    public WallReportPrintTypeEnum wallReportType
    {
      get { return _wallReportType; }
      set { _wallReportType = value; }
    }

    /// <summary>
    /// hideAll (0) is the default and is skipped on write. The other two ReportLoadEnum values are
    /// written under tag 14.
    /// </summary>
    private ReportLoadEnum _framerLoadReport = ReportLoadEnum.hideAll;
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"framerLoadReport", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(ReportLoadEnum.hideAll)]
    public ReportLoadEnum framerLoadReport
    {
      get { return _framerLoadReport; }
      set { _framerLoadReport = value; }
    }

    /// <summary>
    /// Raw bytes carried as one length-delimited field under tag 99. Null is skipped, and the
    /// content is not checked or parsed here.
    /// </summary>
    private byte[] _GUID = null;
    [global::ProtoBuf.ProtoMember(99, IsRequired = false, Name=@"GUID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] GUID
    {
      get { return _GUID; }
      set { _GUID = value; }
    }

    /// <summary>
    /// In each ProtoEnum, Value must equal the C# constant, since the number is what is stored.
    /// Renumbering a member would change how data already stored is read back.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"EngineeringReportOption")]
    public enum EngineeringReportOption
    {
      [global::ProtoBuf.ProtoEnum(Name=@"noReport", Value=0)]
      noReport = 0,
      [global::ProtoBuf.ProtoEnum(Name=@"criticalCombinations", Value=1)]
      criticalCombinations = 1,
      [global::ProtoBuf.ProtoEnum(Name=@"specialCombinations", Value=2)]
      specialCombinations = 2,
      [global::ProtoBuf.ProtoEnum(Name=@"allCombinations", Value=3)]
      allCombinations = 3,
      [global::ProtoBuf.ProtoEnum(Name=@"Disable", Value=4)]
      Disable = 4,
      [global::ProtoBuf.ProtoEnum(Name=@"Enable", Value=5)]
      Enable = 5,
    }

    /// <summary>
    /// Used by framerLoadReport. As with the other enums, the numbers 0 to 2 are what is stored on
    /// the wire.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"ReportLoadEnum")]
    public enum ReportLoadEnum
    {
      [global::ProtoBuf.ProtoEnum(Name=@"hideAll", Value=0)]
      hideAll = 0,
      [global::ProtoBuf.ProtoEnum(Name=@"consolidatedLoads", Value=1)]
      consolidatedLoads = 1,
      [global::ProtoBuf.ProtoEnum(Name=@"displayAllLoads", Value=2)]
      displayAllLoads = 2
    }

    /// <summary>
    /// Holds wire fields whose tags this class does not declare, so a read-then-write cycle keeps
    /// them. It stays null until something asks for it with createIfMissing set to true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// An explicit interface implementation that passes the field by ref, so the Extensible helper
    /// can create the extension lazily and store it back in this object.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// The result message: a rendered report file together with the headers it came from, nested as
  /// sub-messages.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReportGeneratedHeader")]
  public class ReportGeneratedHeader : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// The whole PDF travels as one byte array under tag 1, so it is held fully in memory on both
    /// write and read. Null means that no file is included.
    /// </summary>
    private byte[] _reportPdfFile = null;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"reportPdfFile", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] reportPdfFile
    {
      get { return _reportPdfFile; }
      set { _reportPdfFile = value; }
    }

    /// <summary>
    /// This default of 1 is separate from ReportDescriptionHeader's version default of 8. Each
    /// message keeps its own initializer and DefaultValue pair.
    /// </summary>
    private int _version = (int)1;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"version", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue((int)1)]
    public int version
    {
      get { return _version; }
      set { _version = value; }
    }

    private byte[] _GUID = null;
    /// <summary>
    /// Tag numbers are scoped to each message, so GUID uses tag 3 here and tag 99 in
    /// ReportDescriptionHeader without any clash.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"GUID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] GUID
    {
      get { return _GUID; }
      set { _GUID = value; }
    }

    private SolutionHeader _solutionHeader = null;
    /// <summary>
    /// Null is not written. A non-null value is written as a nested message under tag 4.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"solutionHeader", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public SolutionHeader solutionHeader
    {
      get { return _solutionHeader; }
      set { _solutionHeader = value; }
    }

    /// <summary>
    /// Embeds a full ReportDescriptionHeader, whose own defaults and skipped fields apply inside
    /// the nested bytes. Null means no description is attached.
    /// </summary>
    private ReportDescriptionHeader _analysisHeader = null;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"analysisHeader", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public ReportDescriptionHeader analysisHeader
    {
      get { return _analysisHeader; }
      set { _analysisHeader = value; }
    }

    /// <summary>
    /// Keeps unknown tags of this message for round trips, as in the other classes.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Root message of the analysis-problem tree. It groups the project details, one design
  /// methodology for the whole set, and the top-level folders.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AnalysisProblems")]
  public class AnalysisProblems : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Fully qualified to point at the nested Project class. Null is the default and is not
    /// written.
    /// </summary>
    private global::AlveRen.AnalysisProblems.Project _project = null;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"project", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public global::AlveRen.AnalysisProblems.Project project
    {
      get { return _project; }
      set { _project = value; }
    }

    /// <summary>
    /// ASD_ASCE7 has the value 0, so it is both the initializer and the skipped default. A reader
    /// with no tag 2 gets ASD_ASCE7.
    /// </summary>
    private DesignMethodologyEnum _designMethodEnum = DesignMethodologyEnum.ASD_ASCE7;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"designMethodEnum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(DesignMethodologyEnum.ASD_ASCE7)]
    public DesignMethodologyEnum designMethodEnum
    {
      get { return _designMethodEnum; }
      set { _designMethodEnum = value; }
    }

    /// <summary>
    /// Top level of the folder tree. Like the other readonly lists, it is never null and is filled
    /// by adding items on read.
    /// </summary>
    private readonly global::System.Collections.Generic.List<AnalysisProblems.Folder> _folderColl = new global::System.Collections.Generic.List<AnalysisProblems.Folder>();
    [global::ProtoBuf.ProtoMember(3, Name=@"folderColl")]
    public global::System.Collections.Generic.List<AnalysisProblems.Folder> folderColl
    {
      get { return _folderColl; }
    }

    /// <summary>
    /// Descriptive record for the job. All the string fields start as an empty string, and that
    /// empty string is their skipped default.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Project")]
    public class Project : global::ProtoBuf.IExtensible
    {
      /// <summary>
      /// Because "" is the default, an empty string is not written. The serializer also skips null,
      /// so a jobDescription set to null or to "" reads back as "".
      /// </summary>
      private string _jobDescription = @"";
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"jobDescription", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string jobDescription
      {
        get { return _jobDescription; }
        set { _jobDescription = value; }
      }

      private string _name = @"";
      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string name
      {
        get { return _name; }
        set { _name = value; }
      }

      private string _misc = @"";
      [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"misc", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string misc
      {
        get { return _misc; }
        set { _misc = value; }
      }

      /// <summary>
      /// Tags 1 to 12 are contiguous. The later members use the higher numbers 30, 31 and 50, and
      /// any new member needs a tag that is not already in use.
      /// </summary>
      private string _specifier = @"";
      [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"specifier", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string specifier
      {
        get { return _specifier; }
        set { _specifier = value; }
      }

      private string _address = @"";
      [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"address", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string address
      {
        get { return _address; }
        set { _address = value; }
      }

      private string _city = @"";
      [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"city", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string city
      {
        get { return _city; }
        set { _city = value; }
      }

      private string _state = @"";
      [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"state", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string state
      {
        get { return _state; }
        set { _state = value; }
      }

      private string _zip = @"";
      [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"zip", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string zip
      {
        get { return _zip; }
        set { _zip = value; }
      }

      private string _customer = @"";
      [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"customer", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string customer
      {
        get { return _customer; }
        set { _customer = value; }
      }

      private string _company = @"";
      [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"company", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string company
      {
        get { return _company; }
        set { _company = value; }
      }

      private string _designer = @"";
      [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"designer", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string designer
      {
        get { return _designer; }
        set { _designer = value; }
      }

      /// <summary>
      /// Optional raw bytes under tag 12. Null is skipped and the bytes are not interpreted here.
      /// </summary>
      private byte[] _GUID = null;
      [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"GUID", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public byte[] GUID
      {
        get { return _GUID; }
        set { _GUID = value; }
      }

      private string _userName = @"";
      /// <summary>
      /// Tag 30 leaves a gap after 12. Only the numbers matter for decoding, and unknown tags in
      /// that range from other writers go to the extension object.
      /// </summary>
      [global::ProtoBuf.ProtoMember(30, IsRequired = false, Name=@"userName", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string userName
      {
        get { return _userName; }
        set { _userName = value; }
      }

      private string _userEmail = @"";
      /// <summary>
      /// Stored as free text. Nothing here validates its format, and an empty value is not written.
      /// </summary>
      [global::ProtoBuf.ProtoMember(31, IsRequired = false, Name=@"userEmail", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string userEmail
      {
        get { return _userEmail; }
        set { _userEmail = value; }
      }

      /// <summary>
      /// Null is not written. A non-null Date whose fields are all zero is still written, as an
      /// empty nested message under tag 50, and it reads back as a Date object rather than null.
      /// </summary>
      private AnalysisProblems.Date _reportDate = null;
      [global::ProtoBuf.ProtoMember(50, IsRequired = false, Name=@"reportDate", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public AnalysisProblems.Date reportDate
      {
        get { return _reportDate; }
        set { _reportDate = value; }
      }

      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// Six plain int parts with no range checks and no conversion to a DateTime here. A month of 13
    /// or a negative day is stored and read back unchanged.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Date")]
    public class Date : global::ProtoBuf.IExtensible
    {
      /// <summary>
      /// Default 0 is skipped, so an all-zero Date encodes to zero bytes of content. A reader
      /// cannot tell an unset year from a year of 0.
      /// </summary>
      private int _year = default(int);
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"year", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int year
      {
        get { return _year; }
        set { _year = value; }
      }

      private int _month = default(int);
      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"month", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int month
      {
        get { return _month; }
        set { _month = value; }
      }

      private int _day = default(int);
      [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"day", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int day
      {
        get { return _day; }
        set { _day = value; }
      }

      /// <summary>
      /// hours, minutes and seconds follow the same zero-default rule as the date parts above.
      /// </summary>
      private int _hours = default(int);
      [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"hours", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int hours
      {
        get { return _hours; }
        set { _hours = value; }
      }

      private int _minutes = default(int);
      [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"minutes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int minutes
      {
        get { return _minutes; }
        set { _minutes = value; }
      }

      private int _seconds = default(int);
      [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"seconds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int seconds
      {
        get { return _seconds; }
        set { _seconds = value; }
      }

      private global::ProtoBuf.IExtension extensionObject;
      /// <summary>
      /// Keeps unknown tags of Date for round trips.
      /// </summary>
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// A node in a recursive tree. Each Folder holds several payload lists and its own child
    /// folders, and all of them are written as nested messages inside their parent.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Folder")]
    public class Folder : global::ProtoBuf.IExtensible
    {
      private string _name = @"";
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string name
      {
        get { return _name; }
        set { _name = value; }
      }

      /// <summary>
      /// Items under tag 2, kept in insertion order. The list is never null.
      /// </summary>
      private readonly global::System.Collections.Generic.List<MemberPayload> _memberPayloadColl = new global::System.Collections.Generic.List<MemberPayload>();
      [global::ProtoBuf.ProtoMember(2, Name=@"memberPayloadColl", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public global::System.Collections.Generic.List<MemberPayload> memberPayloadColl
      {
        get { return _memberPayloadColl; }
      }

      /// <summary>
      /// Recursion point of the tree. Children are written by value inside their parent, so the
      /// same Folder added at two places is written twice and reads back as two separate objects.
      /// </summary>
      private readonly global::System.Collections.Generic.List<global::AlveRen.AnalysisProblems.Folder> _subFolderColl = new global::System.Collections.Generic.List<global::AlveRen.AnalysisProblems.Folder>();
      [global::ProtoBuf.ProtoMember(3, Name=@"subFolderColl", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public global::System.Collections.Generic.List<global::AlveRen.AnalysisProblems.Folder> subFolderColl
      {
        get { return _subFolderColl; }
      }
    
      /// <summary>
      /// Wall payloads under tag 4. Like the other lists here, it is read-only as a reference and
      /// is filled by adding items.
      /// </summary>
      private readonly global::System.Collections.Generic.List<WallPayload> _wallPayloadColl = new global::System.Collections.Generic.List<WallPayload>();
      [global::ProtoBuf.ProtoMember(4, Name=@"wallPayloadColl", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public global::System.Collections.Generic.List<WallPayload> wallPayloadColl
      {
        get { return _wallPayloadColl; }
      }

      /// <summary>
      /// A list of FloorPayload items under tag 5, separate from the single floorPayload field
      /// below.
      /// </summary>
      private readonly global::System.Collections.Generic.List<FloorPayload> _floorPayloadColl = new global::System.Collections.Generic.List<FloorPayload>();
      [global::ProtoBuf.ProtoMember(5, Name=@"floorPayloadColl", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public global::System.Collections.Generic.List<FloorPayload> floorPayloadColl
      {
        get { return _floorPayloadColl; }
      }

      /// <summary>
      /// A single optional FloorPayload under tag 6. It is independent of floorPayloadColl, so both
      /// can be set, and neither is derived from the other.
      /// </summary>
      private FloorPayload _floorPayload = null;
      [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"floorPayload", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public FloorPayload floorPayload
      {
        get { return _floorPayload; }
        set { _floorPayload = value; }
    }

      /// <summary>
      /// Tag 9 follows tag 6 with 7 and 8 unassigned. Null bytes are skipped.
      /// </summary>
      private byte[] _GUID = null;
      [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"GUID", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public byte[] GUID
      {
        get { return _GUID; }
        set { _GUID = value; }
      }

      private global::ProtoBuf.IExtension extensionObject;
      /// <summary>
      /// Keeps unknown tags of Folder, such as data written under tags 7 or 8, for round trips.
      /// </summary>
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// The numbers run 0 to 78 with no gaps or repeats. Stored data holds only the number, so a new
    /// member needs the next free value, and existing values must not be reused or shifted.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"DesignMethodologyEnum")]
    public enum DesignMethodologyEnum
    {
            
      [global::ProtoBuf.ProtoEnum(Name=@"ASD_ASCE7", Value=0)]
      ASD_ASCE7 = 0,
      [global::ProtoBuf.ProtoEnum(Name=@"LSD_NBCC", Value=1)]
      LSD_NBCC = 1,
      [global::ProtoBuf.ProtoEnum(Name=@"LSD_NBCC_2015", Value=2)]
      LSD_NBCC_2015 = 2,
      [global::ProtoBuf.ProtoEnum(Name=@"IBC_ASD_2012", Value=3)]
      IBC_ASD_2012 = 3,
      [global::ProtoBuf.ProtoEnum(Name=@"IBC_ASD_2015", Value=4)]
      IBC_ASD_2015 = 4,
      [global::ProtoBuf.ProtoEnum(Name=@"IBC_ASD_2018", Value=5)]
      IBC_ASD_2018 = 5,
      [global::ProtoBuf.ProtoEnum(Name=@"LSD_NBCC_2020", Value=6)]
      LSD_NBCC_2020 = 6,
      [global::ProtoBuf.ProtoEnum(Name=@"IBC_ASD_2021", Value=7)]
      IBC_ASD_2021 = 7,
      [global::ProtoBuf.ProtoEnum(Name=@"IRC_ASD_2015", Value=8)]
      IRC_ASD_2015 = 8,
      [global::ProtoBuf.ProtoEnum(Name=@"IRC_ASD_2018", Value=9)]
      IRC_ASD_2018 = 9,
      [global::ProtoBuf.ProtoEnum(Name=@"IRC_ASD_2021", Value=10)]
      IRC_ASD_2021 = 10,
      [global::ProtoBuf.ProtoEnum(Name=@"IBC_ASD_2024", Value=11)]
      IBC_ASD_2024 = 11,
      [global::ProtoBuf.ProtoEnum(Name=@"IRC_ASD_2024", Value=12)]
      IRC_ASD_2024 = 12,
      [global::ProtoBuf.ProtoEnum(Name=@"LSD_NBCC_2025", Value=13)]
      LSD_NBCC_2025 = 13,
      [global::ProtoBuf.ProtoEnum(Name = @"ASCE16_LRFD_US", Value = 14)]
      ASCE16_LRFD_US = 14,
      [global::ProtoBuf.ProtoEnum(Name = @"ASCE16_WSD_US", Value = 15)]
      ASCE16_WSD_US = 15,
      [global::ProtoBuf.ProtoEnum(Name = @"ASD", Value = 16)]
      ASD = 16,
      [global::ProtoBuf.ProtoEnum(Name = @"FBC", Value = 17)]
      FBC = 17,
      [global::ProtoBuf.ProtoEnum(Name = @"FLOOR_PANELS", Value = 18)]
      FLOOR_PANELS = 18,
      [global::ProtoBuf.ProtoEnum(Name = @"GIRDER_TRUSS_AASHTO_8TH", Value = 19)]
      GIRDER_TRUSS_AASHTO_8TH = 19,
      [global::ProtoBuf.ProtoEnum(Name = @"GIRDER_TRUSS_AASHTO_9TH", Value = 20)]
      GIRDER_TRUSS_AASHTO_9TH = 20,
      [global::ProtoBuf.ProtoEnum(Name = @"IBC_LRFD_US", Value = 21)]
      IBC_LRFD_US = 21,
      [global::ProtoBuf.ProtoEnum(Name = @"IBC_WSD_US", Value = 22)]
      IBC_WSD_US = 22,
      [global::ProtoBuf.ProtoEnum(Name = @"LRFD", Value = 23)]
      LRFD = 23,
      [global::ProtoBuf.ProtoEnum(Name = @"MSE", Value = 24)]
      MSE = 24,
      [global::ProtoBuf.ProtoEnum(Name = @"NBC", Value = 25)]
      NBC = 25,
      [global::ProtoBuf.ProtoEnum(Name = @"NDS_ASD_US", Value = 26)]
      NDS_ASD_US = 26,
      [global::ProtoBuf.ProtoEnum(Name = @"NDS_CD_US", Value = 27)]
      NDS_CD_US = 27,
      [global::ProtoBuf.ProtoEnum(Name = @"NDS_LRFD_US", Value = 28)]
      NDS_LRFD_US = 28,
      [global::ProtoBuf.ProtoEnum(Name = @"NDS_SD_US", Value = 29)]
      NDS_SD_US = 29,
      [global::ProtoBuf.ProtoEnum(Name = @"NDS_WSD_US", Value = 30)]
      NDS_WSD_US = 30,
      [global::ProtoBuf.ProtoEnum(Name = @"PBC", Value = 31)]
      PBC = 31,
      [global::ProtoBuf.ProtoEnum(Name = @"ROOF_PANELS", Value = 32)]
      ROOF_PANELS = 32,
      [global::ProtoBuf.ProtoEnum(Name = @"S6", Value = 33)]
      S6 = 33,
      [global::ProtoBuf.ProtoEnum(Name = @"S6CSA12", Value = 34)]
      S6CSA12 = 34,
      [global::ProtoBuf.ProtoEnum(Name = @"S6CSA14", Value = 35)]
      S6CSA14 = 35,
      [global::ProtoBuf.ProtoEnum(Name = @"S6CSA19", Value = 36)]
      S6CSA19 = 36,
      [global::ProtoBuf.ProtoEnum(Name = @"SBC", Value = 37)]
      SBC = 37,
      [global::ProtoBuf.ProtoEnum(Name = @"STUDS_DESIGN", Value = 38)]
      STUDS_DESIGN = 38,
      [global::ProtoBuf.ProtoEnum(Name = @"TDJ", Value = 39)]
      TDJ = 39,
      [global::ProtoBuf.ProtoEnum(Name = @"UNIFIED_SERVICEBILITY", Value = 40)]
      UNIFIED_SERVICEBILITY = 40,
      [global::ProtoBuf.ProtoEnum(Name = @"WALL_FRAMING", Value = 41)]
      WALL_FRAMING = 41,
      [global::ProtoBuf.ProtoEnum(Name=@"CAN2010", Value=42)]
      CAN2010 = 42,
      [global::ProtoBuf.ProtoEnum(Name=@"CAN2015", Value=43)]
      CAN2015 = 43,
      [global::ProtoBuf.ProtoEnum(Name=@"CAN2020", Value=44)]
      CAN2020 = 44,
      [global::ProtoBuf.ProtoEnum(Name=@"CAN2025", Value=45)]
      CAN2025 = 45,
      [global::ProtoBuf.ProtoEnum(Name=@"IBC2009", Value=46)]
      IBC2009 = 46,
      [global::ProtoBuf.ProtoEnum(Name=@"IBC2012", Value=47)]
      IBC2012 = 47,
      [global::ProtoBuf.ProtoEnum(Name=@"IBC2015", Value=48)]
      IBC2015 = 48,
      [global::ProtoBuf.ProtoEnum(Name=@"IBC2018", Value=49)]
      IBC2018 = 49,
      [global::ProtoBuf.ProtoEnum(Name=@"IBC2021", Value=50)]
      IBC2021 = 50,
      [global::ProtoBuf.ProtoEnum(Name=@"IBC2024", Value=51)]
      IBC2024 = 51,
      [global::ProtoBuf.ProtoEnum(Name=@"USNDS2015", Value=52)]
      USNDS2015 = 52,
      [global::ProtoBuf.ProtoEnum(Name=@"USNDS2018", Value=53)]
      USNDS2018 = 53,
      [global::ProtoBuf.ProtoEnum(Name=@"USNDS2021", Value=54)]
      USNDS2021 = 54,
      [global::ProtoBuf.ProtoEnum(Name=@"USNDS2024", Value=55)]
      USNDS2024 = 55,
      [global::ProtoBuf.ProtoEnum(Name=@"eDM_ASCE710_30_4_METHOD_1_FLEXIBLE", Value=56)]
      eDM_ASCE710_30_4_METHOD_1_FLEXIBLE = 56,
      [global::ProtoBuf.ProtoEnum(Name=@"eDM_ASCE710_30_4_METHOD_1_RIGID", Value=57)]
      eDM_ASCE710_30_4_METHOD_1_RIGID = 57,
      [global::ProtoBuf.ProtoEnum(Name=@"eDM_ASCE710_30_5_METHOD_1", Value=58)]
      eDM_ASCE710_30_5_METHOD_1 = 58,
      [global::ProtoBuf.ProtoEnum(Name=@"eDM_ASCE710_CHAPPTER_30_PART2_METHOD_2_RIGID", Value=59)]
      eDM_ASCE710_CHAPPTER_30_PART2_METHOD_2_RIGID = 59,
      [global::ProtoBuf.ProtoEnum(Name=@"eDM_ASD_ASCE710", Value=60)]
      eDM_ASD_ASCE710 = 60,
      [global::ProtoBuf.ProtoEnum(Name=@"eDM_ASD_ASCE710_FLEXIBLE", Value=61)]
      eDM_ASD_ASCE710_FLEXIBLE = 61,
      [global::ProtoBuf.ProtoEnum(Name=@"eDM_LSD_ASCE710", Value=62)]
      eDM_LSD_ASCE710 = 62,
      [global::ProtoBuf.ProtoEnum(Name=@"eDM_LSD_ASCE710_FLEXIBLE", Value=63)]
      eDM_LSD_ASCE710_FLEXIBLE = 63,
      [global::ProtoBuf.ProtoEnum(Name=@"eDM_LSD_ASCE710_RIGID", Value=64)]
      eDM_LSD_ASCE710_RIGID = 64,
      [global::ProtoBuf.ProtoEnum(Name=@"NBCC2010", Value=65)]
      NBCC2010 = 65,
      [global::ProtoBuf.ProtoEnum(Name=@"ASCE7_16_ASD_WOOD", Value=66)]
      ASCE7_16_ASD_WOOD = 66,
      [global::ProtoBuf.ProtoEnum(Name=@"BCBC19_NBCC20", Value=67)]
      BCBC19_NBCC20 = 67,
      [global::ProtoBuf.ProtoEnum(Name=@"IBC", Value=68)]
      IBC = 68,
      [global::ProtoBuf.ProtoEnum(Name=@"LSD_NBCC_1995", Value=69)]
      LSD_NBCC_1995 = 69,
      [global::ProtoBuf.ProtoEnum(Name=@"LSD_NBCC_2005", Value=70)]
      LSD_NBCC_2005 = 70,
      [global::ProtoBuf.ProtoEnum(Name=@"LSD_NBCC_2010", Value=71)]
      LSD_NBCC_2010 = 71,
      [global::ProtoBuf.ProtoEnum(Name=@"NDS22", Value=72)]
      NDS22 = 72,
      [global::ProtoBuf.ProtoEnum(Name=@"NDS22_NBCC15", Value=73)]
      NDS22_NBCC15 = 73,
      [global::ProtoBuf.ProtoEnum(Name=@"NDS22_NBCC20", Value=74)]
      NDS22_NBCC20 = 74,
      [global::ProtoBuf.ProtoEnum(Name=@"NDS22_NFOPA_TJ11", Value=75)]
      NDS22_NFOPA_TJ11 = 75,
      [global::ProtoBuf.ProtoEnum(Name=@"NDS22_NFOPA_TJ11_NBCC20", Value=76)]
      NDS22_NFOPA_TJ11_NBCC20 = 76,
      [global::ProtoBuf.ProtoEnum(Name=@"NDS22_NFOPA_TJ11_NBCC22", Value=77)]
      NDS22_NFOPA_TJ11_NBCC22 = 77,
      [global::ProtoBuf.ProtoEnum(Name=@"SBCBC15_NBCC15", Value=78)]
      SBCBC15_NBCC15 = 78,
    }

    /// <summary>
    /// Keeps unknown tags of AnalysisProblems, so fields from a wider schema survive a read and
    /// write cycle.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
