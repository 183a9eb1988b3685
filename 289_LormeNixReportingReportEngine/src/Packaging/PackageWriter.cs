using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.ReportEngine.Localization;
using LormeNix.Reporting.ReportEngine.Schemes;
using LormeNix.Reporting.SystemHelper;


namespace LormeNix.Reporting.ReportEngine.Packaging {
  /// <summary>
  /// A helper wrapper for across package writes
  /// </summary>
  public class PackageWriter : BaseDisposable {

    /// <summary>
    /// The file suffix denoting a definition-ui package.
    /// </summary>
    public const string UiRequirementsFileSuffix = "~ui";

    /// <summary>
    /// The file suffix denoting a job package.
    /// </summary>
    public const string ReportJobFileSuffix = "~job";

    /// <summary>
    /// The file suffix denoting a scheme definition package.
    /// </summary>
    public const string SchemeDefinitionFileSuffix = "~scheme";

    /// <summary>
    /// The file suffix denoting a UI scheme package.
    /// </summary>
    public const string SchemeUiRequirementsFileSuffix = "~schemeui";

    /// <summary>
    /// The file suffix denoting a scheme job package.
    /// </summary>
    public const string SchemeJobFileSuffix = "~schemejob";

    /// <summary>
    /// The character used to separate the parts of a package file name.
    /// </summary>
    private const char _fileNamePartSeparator = '~';


    /// <summary>
    /// An xml string builder that will accumulate the definition package xml.
    /// </summary>
    private StringBuilder _xmlBuilder;

    /// <summary>
    /// The writer used by the base writers.
    /// </summary>
    private StringWriter _stringWriter;

    /// <summary>
    /// The writer used by the package parts to write xml to _xmlBuilder.
    /// </summary>
    private XmlWriter _xmlWriter;



    /// <summary>
    /// Skip constructor warnings since we intentially have a private constructor to enforce creation by our factory method.
    /// </summary>
    /// <returns>A new instance of a writer for creating a package</returns>
    public static PackageWriter CreatePackageWriter() {
      return new PackageWriter();
    }



    /// <summary>
    /// Creates an instance of a PackageWriter.
    /// Instantiate with the factory method CreatePackageWriter.
    /// </summary>
    private PackageWriter() {
      _xmlBuilder = new StringBuilder();
      // XmlWriter takes the encoding named in its XML declaration from the TextWriter's Encoding.
      // A plain StringWriter reports UTF-16, so this subclass makes the declaration say utf-8,
      // which matches the UTF-8 files written by the Save methods.
      _stringWriter = new StringWriterUtf8(_xmlBuilder);
      // The default XmlWriterSettings use document conformance. The output may therefore hold only
      // one root element, which means one package per PackageWriter; opening a second top-level
      // part writer throws InvalidOperationException.
      _xmlWriter = System.Xml.XmlWriter.Create(_stringWriter);
    }



    /// <summary>
    /// Creates a definition part writer
    /// </summary>
    /// <param name="id">The identifier.</param>
    /// <param name="name">The report name.</param>
    /// <param name="description">The report description.</param>
    /// <param name="template">The template string.</param>
    /// <param name="areInternalUnitsImperial">True for imperial units, false for metric</param>
    /// <returns>Returns a definition writer</returns>
    public DefinitionWriter CreateDefinitionWriter(Guid id, string name, string description, string template, bool areInternalUnitsImperial) {
      return new DefinitionWriter(_xmlWriter, id, name, description, template, areInternalUnitsImperial);
    }

    /// <summary>
    /// Creates a definition ui requirements part writer
    /// </summary>
    /// <param name="id">The identifier.</param>
    /// <param name="name">The report name.</param>
    /// <param name="description">The report description.</param>
    /// <param name="imageBytes">The image bytes.</param>
    /// <returns>Returns a ui requirements writer</returns>
    public UiRequirementsWriter CreateUiRequirementsWriter(Guid id, string name, string description, byte[] imageBytes) {
      return new UiRequirementsWriter(_xmlWriter, id, name, description, imageBytes);
    }

    /// <summary>
    /// Creates a Report Job part writer
    /// </summary>
    /// <param name="id">The job identifier.</param>
    /// <param name="name">The job name.</param>
    /// <param name="description">The job description.</param>
    /// <returns>Returns a ReportJobWriter</returns>
    public ReportJobWriter CreateReportJobWriter(Guid id, string name, string description) {
      return new ReportJobWriter(_xmlWriter, id, name, description);
    }

    /// <summary>
    /// Creates a Scheme Definition part writer
    /// </summary>
    /// <typeparam name="TReport">The type of the output report.</typeparam>
    /// <typeparam name="TDTarget">The type of the delivery target.</typeparam>
    /// <param name="scheme">The scheme.</param>
    /// <param name="areInternalUnitsImperial">True for imperial units, false for metric</param>
    /// <returns>Returns the scheme definition writer</returns>
    public SchemeDefinitionWriter<TReport, TDTarget> CreateSchemeDefinitionWriter<TReport, TDTarget> (IOutputScheme<TReport, TDTarget> scheme, bool areInternalUnitsImperial) 
      where TReport: class, IOutputReport<TDTarget> 
      where TDTarget : class, IDeliveryDefinition  {
        return new SchemeDefinitionWriter<TReport, TDTarget>(_xmlWriter, scheme, areInternalUnitsImperial);
    }


    /// <summary>
    /// Creates a Scheme ui requirements part writer
    /// </summary>
    /// <typeparam name="TReport">The type of the output report.</typeparam>
    /// <typeparam name="TDTarget">The type of the delivery target.</typeparam>
    /// <param name="scheme">The scheme.</param>
    /// <param name="imageBytes">The image bytes.</param>
    /// <returns>Returns a scheme ui requirements writer</returns>
    public SchemeUiRequirementsWriter<TReport, TDTarget> CreateSchemeUiRequirementsWriter<TReport, TDTarget>(IOutputScheme<TReport, TDTarget> scheme, byte[] imageBytes) 
      where TReport : class, IOutputReport<TDTarget> 
      where TDTarget : class, IDeliveryDefinition { 
      
        return new SchemeUiRequirementsWriter< TReport, TDTarget>(_xmlWriter, scheme, imageBytes);
    }


    /// <summary>
    /// Creates a Scheme Job part writer
    /// </summary>
    /// <param name="id">The job identifier.</param>
    /// <param name="name">The job name.</param>
    /// <param name="description">The job description.</param>
    /// <returns>Returns a SchemeJobWriter</returns>
    public SchemeJobWriter CreateSchemeJobWriter(Guid id, string name, string description) {
      return new SchemeJobWriter(_xmlWriter, id, name, description);
    }

    /// <summary>
    /// Creates an Azure delivery target part writer
    /// </summary>
    /// <param name="storageConnectionString">The storage connection string.</param>
    /// <param name="storageAccountName">Name of the storage account.</param>
    /// <param name="storageAccountKey">The storage account key.</param>
    /// <param name="storageContainer">The storage container.</param>
    /// <param name="targetFolder">The target folder.</param>
    /// <returns>Returns an azure target writer</returns>
    public AzureTargetWriter CreateAzureTargetWriter(string storageConnectionString, string storageAccountName, string storageAccountKey, string storageContainer, string targetFolder) {
      return new AzureTargetWriter(_xmlWriter, storageConnectionString, storageAccountName, storageAccountKey, storageContainer, targetFolder);
    }

    /// <summary>
    /// Creates a part writer
    /// </summary>
    /// <typeparam name="T">The type of base element writer to create.</typeparam>
    /// <returns>Returns a base element writer of the specified type</returns>
    public T CreateWriter<T>() where T : BaseElementWriter {
      // T must have a public constructor taking a single XmlWriter. Writers whose constructors
      // need more arguments, such as DefinitionWriter or JobWriter subclasses, fail here with
      // MissingMethodException.
      return (T)Activator.CreateInstance(typeof(T), _xmlWriter);
    }

    /// <summary>
    /// Returns the string result of the writers
    /// </summary>
    /// <returns>The XML representation of the package</returns>
    public string GetResult() {
      // Buffered output is flushed before the builder is read, or the tail of the XML could be
      // missing.
      _xmlWriter.Flush();
      // Closing auto-closes any elements still open, so writers that were not disposed still give
      // well-formed XML. The writer cannot be written to after this call.
      _xmlWriter.Close();
      return _xmlBuilder.ToString();
    }


    #region file writing helpers
    /// <summary>
    /// Creates the definition package file name.
    /// </summary>
    /// <param name="id">The report definition identifier.</param>
    /// <param name="name">The report definition name.</param>
    /// <returns>the name to be used</returns>
    public static string CreateDefinitionPackageFileName(Guid id, string name) {
      return CreatePackageFileName(id, name, null);
    }

    /// <summary>
    /// Creates the definition package file name.
    /// </summary>
    /// <param name="id">The report definition identifier.</param>
    /// <param name="name">The report definition name.</param>
    /// <returns>the name to be used</returns>
    public static string CreateUiRequirementsPackageFileName(Guid id, string name) {
      return CreatePackageFileName(id, name, UiRequirementsFileSuffix);
    }

    /// <summary>
    /// Creates the report job package file name.
    /// </summary>
    /// <param name="id">The report job identifier.</param>
    /// <param name="name">The report job name.</param>
    /// <returns>the name to be used</returns>
    public static string CreateReportJobPackageFileName(Guid id, string name) {
      return CreatePackageFileName(id, name, ReportJobFileSuffix);
    }

    /// <summary>
    /// Creates the package file name.
    /// </summary>
    /// <param name="id">The identifier.</param>
    /// <param name="name">The name.</param>
    /// <returns>the name to be used</returns>
    public static string CreateSchemeDefinitionPackageFileName(Guid id, string name) {
      return CreatePackageFileName(id, name, SchemeDefinitionFileSuffix);
    }

    /// <summary>
    /// Creates the package file name.
    /// </summary>
    /// <param name="id">The identifier.</param>
    /// <param name="name">The name.</param>
    /// <returns>the name to be used</returns>
    public static string CreateSchemeUiRequirementsPackageFileName(Guid id, string name) {
      return CreatePackageFileName(id, name, SchemeUiRequirementsFileSuffix);
    }

    /// <summary>
    /// Creates the package file name.
    /// </summary>
    /// <param name="id">The identifier.</param>
    /// <param name="name">The name.</param>
    /// <returns>the name to be used</returns>
    public static string CreateSchemeJobPackageFileName(Guid id, string name) {
      return CreatePackageFileName(id, name, SchemeJobFileSuffix);
    }

    /// <summary>
    /// Saves the report package to file.
    /// </summary>
    /// <param name="fileTarget">The file target.</param>
    /// <param name="itemId">The definition identifier.</param>
    /// <param name="itemName">Name of the definition.</param>
    /// <param name="xmlString">The XML string for the definition.</param>
    /// <param name="xmlUiString">The XML user interface string for the definition.</param>
    public static void SaveReportPackageToFile(FileTargetConfiguration fileTarget, Guid itemId, string itemName, string xmlString, string xmlUiString) {
      // The target folder comes from Description, so that property must hold a directory path that
      // Path.Combine can join.
      string sourceFolderName = fileTarget.Description;
      // FileMode.Create truncates an existing file with the same id, name and suffix, so saving
      // again replaces the earlier package. FileShare.Read lets readers open the file while it is
      // being written.
      using(FileStream outputFile = new FileStream(Path.Combine(sourceFolderName, CreateDefinitionPackageFileName(itemId, itemName)), FileMode.Create, FileAccess.Write, FileShare.Read)) {
        // Encoding.UTF8 writes a byte order mark at the start of the file.
        using(StreamWriter streamWriter = new StreamWriter(outputFile, Encoding.UTF8)) {
          streamWriter.Write(xmlString);
        }
      }

      // The two files are written one after the other. If this second write throws, the definition
      // file from the first block stays on disk without its UI file.
      using(FileStream outputFile = new FileStream(Path.Combine(sourceFolderName, CreateUiRequirementsPackageFileName(itemId, itemName)), FileMode.Create, FileAccess.Write, FileShare.Read)) {
        using(StreamWriter streamWriter = new StreamWriter(outputFile, Encoding.UTF8)) {
          streamWriter.Write(xmlUiString);
        }
      }
    }

    /// <summary>
    /// Saves the report job to file.
    /// </summary>
    /// <param name="fileTarget">The file target.</param>
    /// <param name="jobId">The report identifier.</param>
    /// <param name="jobName">Name of the report job.</param>
    /// <param name="xmlString">The XML string for the report job.</param>
    public static void SaveReportJobToFile(FileTargetConfiguration fileTarget, Guid jobId, string jobName, string xmlString) {
      string sourceFolderName = fileTarget.Description;
      // Same overwrite rule as the definition save: an existing job file with the same id and name
      // is replaced.
      using(FileStream outputFile = new FileStream(Path.Combine(sourceFolderName, CreateReportJobPackageFileName(jobId, jobName)), FileMode.Create, FileAccess.Write, FileShare.Read)) {
        using(StreamWriter streamWriter = new StreamWriter(outputFile, Encoding.UTF8)) {
          streamWriter.Write(xmlString);
        }
      }
    }

    /// <summary>
    /// Saves the scheme package to file.
    /// </summary>
    /// <param name="fileTarget">The file target.</param>
    /// <param name="itemId">The definition identifier.</param>
    /// <param name="itemName">Name of the definition.</param>
    /// <param name="xmlString">The XML string for the definition.</param>
    /// <param name="xmlUiString">The XML user interface string for the definition.</param>
    public static void SaveSchemePackageToFile(FileTargetConfiguration fileTarget, Guid itemId, string itemName, string xmlString, string xmlUiString) {
      string sourceFolderName = fileTarget.Description;
      // Scheme packages follow the same two-file pattern and overwrite rule as report packages,
      // using the scheme suffixes.
      using(FileStream outputFile = new FileStream(Path.Combine(sourceFolderName, CreateSchemeDefinitionPackageFileName(itemId, itemName)), FileMode.Create, FileAccess.Write, FileShare.Read)) {
        using(StreamWriter streamWriter = new StreamWriter(outputFile, Encoding.UTF8)) {
          streamWriter.Write(xmlString);
        }
      }

      // If this write fails, the scheme definition file written above is left on its own.
      using(FileStream outputFile = new FileStream(Path.Combine(sourceFolderName, CreateSchemeUiRequirementsPackageFileName(itemId, itemName)), FileMode.Create, FileAccess.Write, FileShare.Read)) {
        using(StreamWriter streamWriter = new StreamWriter(outputFile, Encoding.UTF8)) {
          streamWriter.Write(xmlUiString);
        }
      }
    }

    /// <summary>
    /// Saves the scheme job to file.
    /// </summary>
    /// <param name="fileTarget">The file target.</param>
    /// <param name="jobId">The scheme identifier.</param>
    /// <param name="jobName">Name of the scheme job.</param>
    /// <param name="xmlString">The XML string for the scheme job.</param>
    public static void SaveSchemeJobToFile(FileTargetConfiguration fileTarget, Guid jobId, string jobName, string xmlString) {
      string sourceFolderName = fileTarget.Description;
      // An existing scheme job file with the same id and name is replaced.
      using(FileStream outputFile = new FileStream(Path.Combine(sourceFolderName, CreateSchemeJobPackageFileName(jobId, jobName)), FileMode.Create, FileAccess.Write, FileShare.Read)) {
        using(StreamWriter streamWriter = new StreamWriter(outputFile, Encoding.UTF8)) {
          streamWriter.Write(xmlString);
        }
      }
    }

    /// <summary>
    /// Parses the package file name.
    /// </summary>
    /// <param name="inputFileName">Name of the input file.</param>
    /// <param name="itemId">The item identifier.</param>
    /// <param name="itemName">Name of the item.</param>
    /// <param name="typeSuffix">The type suffix.</param>
    /// <returns><c>true</c> if the file name conforms to the naming convention, otherwise <c>false</c> and empty values are returned</returns>
    public static bool TryParseFileName(string inputFileName, out Guid itemId, out string itemName, out string typeSuffix) {
      // Every out value is reset first, so a false result always comes back as Guid.Empty and two
      // empty strings, whatever step failed.
      itemId = Guid.Empty;
      itemName = string.Empty;
      typeSuffix = string.Empty;

      // Only the last extension is stripped, so a name part that contains dots survives:
      // "{id}~a.b~ui.xml" becomes "{id}~a.b~ui".
      string fileName = Path.GetFileNameWithoutExtension(inputFileName);

      if(string.IsNullOrEmpty(fileName)) return false;

      // The name part can never contain the separator, because CreatePackageFileName replaces it
      // with '_'. That keeps the split to at most three parts: id, name and suffix.
      string[] parts = fileName.Split(_fileNamePartSeparator);
      // One part (id only), two parts (id and name, a definition package) and three parts (id,
      // name, suffix) are accepted. Four or more means an extra separator, and the name is
      // rejected.
      if(parts.Length == 0 || parts.Length >= 4) return false;


      // The first part must parse as a Guid. Guid.TryParse accepts the hyphenated form written by
      // CreatePackageFileName as well as other standard Guid formats.
      if(!Guid.TryParse(parts[0], out itemId)) return false;

      if(parts.Length > 1) {
        // This may be empty, for example "{id}~.xml", and an empty name still counts as a valid
        // parse.
        itemName = parts[1];

        if(parts.Length > 2) {
          // The separator is removed by Split, so it is put back before comparing against the
          // "~"-prefixed suffix constants. For example, "ui" becomes "~ui".
          typeSuffix = _fileNamePartSeparator + parts[2];

          // The comparison is ordinal and case-sensitive, so "~UI" is rejected. Any new suffix
          // constant must be added to this list, or its files will stop parsing.
          if(typeSuffix != UiRequirementsFileSuffix
            && typeSuffix != ReportJobFileSuffix
            && typeSuffix != SchemeDefinitionFileSuffix
            && typeSuffix != SchemeUiRequirementsFileSuffix
            && typeSuffix != SchemeJobFileSuffix) {
            // typeSuffix keeps the rejected value here even though the method returns false.
            return false;
          }
        }
      }

      return true;
    }



    #endregion



    /// <summary>
    /// Returns a <see cref="System.String" /> that represents this instance.
    /// </summary>
    /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
    public override string ToString() {
      if(_xmlBuilder != null) {
        // This flushes but does not close, so the text can be read while the package is still
        // being written and may be missing end tags.
        _xmlWriter.Flush();
        return _xmlBuilder.ToString();
      }

      return base.ToString();
    }



    /// <summary>
    /// Overriden to clean up the xml writer.
    /// </summary>
    protected override void DisposeOfManagedResources() {
      // clean up our xml writer
      if(_xmlWriter != null) {
        // The XmlWriter is closed before the StringWriter it writes into, so pending output
        // reaches the builder first.
        _xmlWriter.Close();
        _xmlWriter.Dispose();
        _stringWriter.Dispose();
      }
    }



    /// <summary>
    /// Creates the package file name.
    /// </summary>
    /// <param name="id">The identifier.</param>
    /// <param name="name">The name.</param>
    /// <param name="typeSuffix">The type suffix.</param>
    /// <returns>the name to be used</returns>
    private static string CreatePackageFileName(Guid id, string name, string typeSuffix) {
      // the name could consist of invalid path chars, 
      // we'll replace the definition name 
      string nameSafeIsPath;
      // The cleaned name comes back through the out parameter, and the return value is ignored.
      // Only nameSafeIsPath is used after this point.
      name.ReplaceInvalidFileNameCharacters(out nameSafeIsPath);
      // and the separator char can not be used anywhere in the file name, so replace it with an equivalent character
      nameSafeIsPath = nameSafeIsPath.Replace(_fileNamePartSeparator, '_');

      // A null or empty suffix marks the plain definition package, whose file name has only two
      // parts.
      if(string.IsNullOrEmpty(typeSuffix)) {
        // The Guid's default ToString gives the hyphenated "D" form. For example, id
        // 0f8fad5b-d9cb-469f-a165-70867728950e and name "Sales" give
        // "0f8fad5b-d9cb-469f-a165-70867728950e~Sales.xml".
        return string.Format("{0}{1}{2}.xml", id, _fileNamePartSeparator, nameSafeIsPath);
      }

      // The suffix constants already start with the separator, so no extra '~' is inserted. For
      // example, suffix "~ui" gives "{id}~Sales~ui.xml".
      return string.Format("{0}{1}{2}{3}.xml", id, _fileNamePartSeparator, nameSafeIsPath, typeSuffix);
    }


    #region helper classes
    /// <summary>
    /// A helper <see cref="StringWriter"/> that always forces a UTF8 encoding in output
    /// </summary>
    public class StringWriterUtf8 : StringWriter {
      /// <summary>
      /// Initializes a new instance of the <see cref="StringWriterUtf8"/> class.
      /// </summary>
      /// <param name="sb">The <see cref="StringBuilder"/> to write to.</param>
      public StringWriterUtf8(StringBuilder sb) : base(sb) {
      }

      /// <summary>
      /// Gets the <see cref="T:System.Text.Encoding" /> in which the output is written.
      /// </summary>
      /// <returns>The <see cref="Encoding.UTF8"/> in which the output is written.</returns>
      public override Encoding Encoding {
        // Only the reported encoding changes. The text still builds up in the StringBuilder as
        // .NET UTF-16 strings.
        get { return Encoding.UTF8; }
      }
    } // /class



    /// <summary>
    /// Base class for a writer dedicated to a single part of a package 
    /// </summary>
    public abstract class BaseElementWriter : BaseDisposable {
      /// <summary>
      /// The _xml writer
      /// </summary>
      private readonly XmlWriter _xmlWriter;

      /// <summary>
      /// Initializes a new instance of the <see cref="BaseElementWriter"/> class.
      /// </summary>
      /// <param name="xmlWriter">The XML Writer to write to.</param>
      internal BaseElementWriter(XmlWriter xmlWriter) {
        // Every part writer shares the one XmlWriter owned by PackageWriter. Part writers never
        // close it; they only close their own element.
        _xmlWriter = xmlWriter;
      }

      /// <summary>
      /// Gets the writer.
      /// </summary>
      /// <value>
      /// The writer.
      /// </value>
      internal XmlWriter Writer {
        get {
          return _xmlWriter;
        }
      }

      /// <summary>
      /// Closes the underlying element.
      /// </summary>
      internal virtual void CloseElement() {
        // This ends whichever element is innermost at that moment. Nested part writers must
        // therefore be disposed in the reverse order of creation, or they close each other's
        // elements.
        Writer.WriteEndElement();
      }


      /// <summary>
      /// Helper for writing nullable XML attributes
      /// </summary>
      /// <param name="tag">The tag.</param>
      /// <param name="value">The value.</param>
      internal void WriteNonEmptyAttribute(string tag, string value) {
        // Null, empty and whitespace-only values all leave the attribute out, so a reader must
        // treat a missing attribute as "no value".
        if(!string.IsNullOrWhiteSpace(value)) {
          Writer.WriteAttributeString(tag, value);
        }
      }


      /// <summary>
      /// Cleans up any resources being used.
      /// </summary>
      protected override void DisposeOfManagedResources() {
        if(_xmlWriter != null) {
          // Disposing a part writer is what closes its root element. The element is opened in the
          // constructor, so each part writer must be disposed exactly once.
          CloseElement();
        }
      }
    } // /class



    /// <summary>
    /// A writer for a definition file
    /// </summary>
    public class DefinitionWriter : BaseElementWriter {
      /// <summary>
      /// Initializes a new instance of the <see cref="DefinitionWriter"/> class.
      /// </summary>
      /// <param name="xmlWriter">The XML Writer to write to.</param>
      /// <param name="id">The definition id.</param>
      /// <param name="name">The definition name.</param>
      /// <param name="description">The description.</param>
      /// <param name="template">The template string.</param>
      /// <param name="areInternalUnitsImperial">True for imperial units, false for metric. This reflects unit's native units, not current output units.</param>
      public DefinitionWriter(XmlWriter xmlWriter, Guid id, string name, string description, string template, bool areInternalUnitsImperial) : base(xmlWriter) {
        // This element is left open after the constructor, so callers can write further parts,
        // such as settings and images, inside it until this writer is disposed.
        Writer.WriteStartElement("ReportDefinition");

        // header
        Writer.WriteElementString("Id", id.ToString());
        Writer.WriteElementString("Name", name);
        Writer.WriteElementString("Description", description);
        Writer.WriteElementString("Template", template);
        // Boolean.ToString writes "True" or "False", not the lowercase xsd form.
        Writer.WriteElementString("ImperialInternalUnits", areInternalUnitsImperial.ToString());
      }
    } // /class



    /// <summary>
    /// A writer for a ui requirements file
    /// </summary>
    public class UiRequirementsWriter : BaseElementWriter {
      /// <summary>
      /// Initializes a new instance of the <see cref="UiRequirementsWriter"/> class.
      /// </summary>
      /// <param name="xmlWriter">The XML Writer to write to.</param>
      /// <param name="id">The definition id.</param>
      /// <param name="name">The definition name.</param>
      /// <param name="description">The description.</param>
      /// <param name="imageBytes">The image bytes.</param>
      public UiRequirementsWriter(XmlWriter xmlWriter, Guid id, string name, string description, byte[] imageBytes) : base(xmlWriter) {
        // The element stays open for further parts until dispose.
        Writer.WriteStartElement("ReportUIRequirements");

        // header
        Writer.WriteElementString("Id", id.ToString());
        Writer.WriteElementString("Name", name);
        Writer.WriteElementString("Description", description);

        // image
        if(imageBytes != null) {
          Writer.WriteStartElement("Image");

          XmlSerializer serializer = new XmlSerializer(typeof(byte[]));
          // XmlSerializer writes the bytes as a base64Binary element nested inside Image. Readers
          // must deserialize that inner element rather than read Image's text.
          serializer.Serialize(Writer, imageBytes);

          Writer.WriteEndElement();
        }
      }
    } // /class



    /// <summary>
    /// A writer for a scheme file
    /// </summary>
    /// <typeparam name="TOutputReport">The type of the output report.</typeparam>
    /// <typeparam name="TDeliveryDefinition">The type of the delivery definition.</typeparam>
    public class SchemeDefinitionWriter<TOutputReport, TDeliveryDefinition> : BaseElementWriter 
      where TOutputReport : class, IOutputReport<TDeliveryDefinition>
      where TDeliveryDefinition: class, IDeliveryDefinition {

      /// <summary>
      /// Initializes a new instance of the <see cref="SchemeDefinitionWriter{TOutputReport, TDeliveryDefinition}"/> class.
      /// </summary>
      /// <param name="xmlWriter">The XML Writer to write to.</param>
      /// <param name="scheme">The output scheme.</param>
      /// <param name="areInternalUnitsImperial">True for imperial units, false for metric. This reflects unit's native units, not current output units.</param>
      public SchemeDefinitionWriter(XmlWriter xmlWriter, IOutputScheme<TOutputReport, TDeliveryDefinition> scheme, bool areInternalUnitsImperial) : base(xmlWriter) {

        // After the constructor, SchemeDefinition is still open while DeliveryTarget and
        // OutputReports are already closed. That lets WriteCollationFlow append after the report
        // list.
        Writer.WriteStartElement("SchemeDefinition");

        // header
        Writer.WriteElementString("Id", scheme.Id.ToString());
        Writer.WriteElementString("Name", scheme.Name);
        Writer.WriteElementString("Description", scheme.Description);
        // SuppressSecondaryContext is written with Boolean.ToString, giving "True" or "False".
        Writer.WriteElementString("SuppressSecondaryContext", scheme.SuppressSecondaryContext.ToString());
      	Writer.WriteElementString("ImperialInternalUnits", areInternalUnitsImperial.ToString());
        
        // the delivery target
        WriteDeliveryTarget(scheme.DeliveryDefinition);

        // output reports
        Writer.WriteStartElement("OutputReports");
        // The sorted order is the order readers will see. The element is still written when the
        // list is empty.
        foreach(TOutputReport outputReport in scheme.SortedOutputReports) {
          WriteOutputReport(outputReport);
        }
        Writer.WriteEndElement();
      }

      public void WriteCollationFlow(string collationFlowXml) {
        // WriteElementString escapes markup, so the collation XML is stored as text inside the
        // element, not as child elements.
        Writer.WriteElementString("CollationFlow", collationFlowXml);
      }

      /// <summary>
      /// Writes the delivery target.
      /// </summary>
      /// <param name="deliveryTarget">The delivery target.</param>
      private void WriteDeliveryTarget(TDeliveryDefinition deliveryTarget) {
        // Null nullable values fall back to Pdf or Guid.Empty, so these elements are always
        // present and readers never see a missing FileType, LanguageId or UnitId.
        FileType fileType = deliveryTarget.FileType ?? FileType.Pdf;
        Guid languageId = deliveryTarget.LanguageId ?? Guid.Empty;
        Guid unitId = deliveryTarget.UnitId ?? Guid.Empty;

        Writer.WriteStartElement("DeliveryTarget");

        Writer.WriteElementString("Comment", deliveryTarget.Comment);
        Writer.WriteElementString("LanguageId", languageId.ToString());
        Writer.WriteElementString("UnitId", unitId.ToString());
        Writer.WriteElementString("TargetType", deliveryTarget.TargetType.ToString());
        Writer.WriteElementString("FileType", fileType.ToString());
        Writer.WriteElementString("FileName", deliveryTarget.FileName);
        // Unlike the fields above, FileNameType, FileExistsAction and ImageCompression are left
        // out entirely when they have no value.
        if(deliveryTarget.FileNameType.HasValue) {
          Writer.WriteElementString("FileNameType", deliveryTarget.FileNameType.ToString());
        }
        if(deliveryTarget.FileExistsAction.HasValue) {
          Writer.WriteElementString("FileExistsAction", deliveryTarget.FileExistsAction.ToString());
        }
        Writer.WriteElementString("FileExtension", deliveryTarget.FileExtension);
        Writer.WriteElementString("XmlFileExtension", deliveryTarget.XmlFileExtension);
        Writer.WriteElementString("CsvDelimiter", deliveryTarget.CsvDelimiter);
        Writer.WriteElementString("CsvQuoteMode", deliveryTarget.CsvQuoteMode.ToString());
        Writer.WriteElementString("CsvLineEnding", deliveryTarget.CsvLineEnding.ToString());
        Writer.WriteElementString("CompressEtpImages", deliveryTarget.CompressEtpImages.ToString());
        Writer.WriteElementString("PdfDocumentAuthor", deliveryTarget.PdfDocumentAuthor);
        Writer.WriteElementString("PdfDocumentCreator", deliveryTarget.PdfDocumentCreator);
        if(deliveryTarget.ImageCompression.HasValue) {
          Writer.WriteElementString("ImageCompression", deliveryTarget.ImageCompression.Value.ToString());
        }

        Writer.WriteEndElement();
      }

      /// <summary>
      /// Writes the scheme output report.
      /// </summary>
      /// <param name="outputReport">The output report.</param>
      private void WriteOutputReport(TOutputReport outputReport) {
        // A missing context type is written as None, never as an empty element.
        DataContextType primaryContextType = outputReport.PrimaryDataContextType ?? DataContextType.None;
        DataContextType secondaryContextType = outputReport.SecondaryDataContextType ?? DataContextType.None;

        Writer.WriteStartElement("OutputReport");

        Writer.WriteElementString("Id", outputReport.Id.ToString());
        Writer.WriteElementString("Name", outputReport.ReportName);
        Writer.WriteElementString("ReportDefinitionId", outputReport.ReportDefinitionId.ToString());
        Writer.WriteElementString("Description", outputReport.ReportDescription);
        Writer.WriteElementString("Template", outputReport.Template);
        Writer.WriteElementString("PrimaryContextType", primaryContextType.ToString());
        Writer.WriteElementString("SecondaryContextType", secondaryContextType.ToString());
        // The element name AllowedContextTypes differs from the source property MultiContext.
        // Readers go by the element name.
        Writer.WriteElementString("AllowedContextTypes", outputReport.MultiContext);

        // deliveryTarget is read without a null check, so every output report passed here needs a
        // DeliveryDefinition.
        WriteDeliveryTarget(outputReport.DeliveryDefinition);

        Writer.WriteEndElement();
      }
    } // /class



    /// <summary>
    /// A writer for a scheme ui requirements file
    /// </summary>
    /// <typeparam name="TOutputReport">The type of the output report.</typeparam>
    /// <typeparam name="TDeliveryDefinition">The type of the delivery definition.</typeparam>
    public class SchemeUiRequirementsWriter<TOutputReport, TDeliveryDefinition> : BaseElementWriter 
      where TOutputReport : class, IOutputReport<TDeliveryDefinition>
      where TDeliveryDefinition : class, IDeliveryDefinition {

      /// <summary>
      /// Initializes a new instance of the <see cref="SchemeUiRequirementsWriter{TOutputReport, TDeliveryDefinition}"/> class.
      /// </summary>
      /// <param name="xmlWriter">The XML Writer to write to.</param>
      /// <param name="scheme">The output scheme.</param>
      /// <param name="imageBytes">The image bytes.</param>
      public SchemeUiRequirementsWriter(XmlWriter xmlWriter, IOutputScheme<TOutputReport, TDeliveryDefinition> scheme, byte[] imageBytes) : base(xmlWriter) {
        // This element stays open until dispose, like the other part roots.
        Writer.WriteStartElement("SchemeUIRequirements");

        // header
        Writer.WriteElementString("Id", scheme.Id.ToString());
        Writer.WriteElementString("Name", scheme.Name);
        Writer.WriteElementString("Description", scheme.Description);

        // image
        if(imageBytes != null) {
          Writer.WriteStartElement("Image");

          XmlSerializer serializer = new XmlSerializer(typeof(byte[]));
          serializer.Serialize(Writer, imageBytes);

          Writer.WriteEndElement();
        }

        // output reports list
        Writer.WriteStartElement("OutputReports");
        foreach(TOutputReport outputReport in scheme.SortedOutputReports) {
          WriteOutputReportName(outputReport);
        }
        Writer.WriteEndElement();
      }

      /// <summary>
      /// Writes the name of the output report.
      /// </summary>
      /// <param name="report">The output report.</param>
      private void WriteOutputReportName(TOutputReport report) {
        Writer.WriteStartElement("OutputReport");

        Writer.WriteElementString("Id", report.Id.ToString());

        // include the delivery target comment if there is one assigned
        if(report.DeliveryDefinition != null && !string.IsNullOrWhiteSpace(report.DeliveryDefinition.Comment)) {
          Writer.WriteElementString("Name", report.ReportName + " - " + report.DeliveryDefinition.Comment);
        } else {
          Writer.WriteElementString("Name", report.ReportName);
        }
      
        Writer.WriteEndElement();
      }
    } // /class



    /// <summary>
    /// A writer for a list of sub reports
    /// </summary>
    public class SubreportsWriter : BaseElementWriter {
      /// <summary>
      /// Initializes a new instance of the <see cref="SubreportsWriter"/> class.
      /// </summary>
      /// <param name="xmlWriter">The XML Writer to write to.</param>
      public SubreportsWriter(XmlWriter xmlWriter)
        : base(xmlWriter) {
        Writer.WriteStartElement("Subreports");
      }


      /// <summary>
      /// Adds a sub report.
      /// </summary>
      /// <param name="id">The identifier.</param>
      /// <param name="name">The name.</param>
      /// <param name="description">The description.</param>
      /// <param name="template">The template.</param>
      public void AddSubreport(Guid id, string name, string description, string template) {
        Writer.WriteStartElement("Subreport");

        Writer.WriteAttributeString("Id", id.ToString());
        // WriteAttributeString with a null value writes an empty attribute rather than omitting
        // it.
        Writer.WriteAttributeString("Name", name);
        Writer.WriteAttributeString("Description", description);

        // WriteString escapes markup, so the template is stored as text and must be read back as
        // text.
        Writer.WriteString(template);

        Writer.WriteEndElement();
      }
    } // /class



    /// <summary>
    /// A writer for a list of images
    /// </summary>
    public class ImagesWriter : BaseElementWriter {
      /// <summary>
      /// Initializes a new instance of the <see cref="ImagesWriter"/> class.
      /// </summary>
      /// <param name="xmlWriter">The XML Writer to write to.</param>
      public ImagesWriter(XmlWriter xmlWriter) : base(xmlWriter) {
        Writer.WriteStartElement("Images");
      }


      /// <summary>
      /// Adds an image.
      /// </summary>
      /// <param name="id">The identifier.</param>
      /// <param name="name">The name.</param>
      /// <param name="imageBytes">The image bytes.</param>
      public void AddImage(Guid id, string name, byte[] imageBytes) {
        Writer.WriteStartElement("Image");

        Writer.WriteAttributeString("Id", id.ToString());
        Writer.WriteAttributeString("Name", name);

        XmlSerializer serializer = new XmlSerializer(typeof(byte[]));
        // XmlSerializer writes a base64Binary element inside each Image element.
        serializer.Serialize(Writer, imageBytes);

        Writer.WriteEndElement();
      }
    } // /class



    /// <summary>
    /// A writer for a list of cri types
    /// </summary>
    public class CriTypesWriter : BaseElementWriter {
      /// <summary>
      /// Initializes a new instance of the <see cref="CriTypesWriter"/> class.
      /// </summary>
      /// <param name="xmlWriter">The XML Writer to write to.</param>
      public CriTypesWriter(XmlWriter xmlWriter)
        : base(xmlWriter) {
        Writer.WriteStartElement("CriTypes");
      }


      /// <summary>
      /// Adds the instance of a cri.
      /// </summary>
      /// <param name="typeName">Name of the type.</param>
      /// <param name="assemblyPath">The assembly path.</param>
      /// <param name="className">The class name.</param>
      /// <param name="displayName">The display name.</param>
      public void AddCri(string typeName, string assemblyPath, string className, string displayName) {
        Writer.WriteStartElement("CriType");
        
        // The type name is an attribute, while the other fields are child elements.
        Writer.WriteAttributeString("Name", typeName);
        Writer.WriteElementString("AssemblyPath", assemblyPath);
        Writer.WriteElementString("ClassName", className);
        Writer.WriteElementString("DisplayName", displayName);

        Writer.WriteEndElement();
      }
    } // /class



    /// <summary>
    /// A writer for the common cri settings
    /// </summary>
    public class CommonCriSettingsWriter : BaseElementWriter {
      /// <summary>
      /// Initializes a new instance of the <see cref="CommonCriSettingsWriter"/> class.
      /// </summary>
      /// <param name="xmlWriter">The XML Writer to write to.</param>
      public CommonCriSettingsWriter(XmlWriter xmlWriter)
        : base(xmlWriter) {
        Writer.WriteStartElement("CommonCriSettings");
      }


      /// <summary>
      /// Adds the frame image settings.
      /// </summary>
      /// <param name="settingsXml">The settings XML.</param>
      public void AddFrameImageSettings(string settingsXml) {
        // Null or empty settings write no element. The XML is stored compressed as base64 text, so
        // readers must reverse XmlHelper.CompressToBase64.
        if(!string.IsNullOrEmpty(settingsXml)) {
          Writer.WriteStartElement("FrameImageSettings");
          Writer.WriteString(XmlHelper.CompressToBase64(settingsXml));
          Writer.WriteEndElement();
        }
      }


      /// <summary>
      /// Adds an available diagram style.
      /// </summary>
      /// <param name="id">The identifier.</param>
      /// <param name="name">The name.</param>
      /// <param name="description">The description.</param>
      public void AddAvailableDiagramStyle(Guid id, string name, string description) {
        AddDefinedCriStyleElement("DefinedDiagramStyle", id, name, description);
      }


      /// <summary>
      /// Adds a referenced diagram style.
      /// </summary>
      /// <param name="styleId">The style id.</param>
      public void AddReferencedDiagramStyle(Guid styleId) {
        AddReferencedCriStyleElement("ReferencedDiagramStyle", styleId);
      }


      /// <summary>
      /// Adds the member image settings.
      /// </summary>
      /// <param name="settingsXml">The settings XML.</param>
      public void AddMemberImageSettings(string settingsXml) {
        // Same rule as frame image settings: empty input is skipped, and other input is compressed
        // to base64.
        if(!string.IsNullOrEmpty(settingsXml)) {
          Writer.WriteStartElement("MemberImageSettings");
          Writer.WriteString(XmlHelper.CompressToBase64(settingsXml));
          Writer.WriteEndElement();
        }
      }


      /// <summary>
      /// Adds the available member diagram style.
      /// </summary>
      /// <param name="id">The identifier.</param>
      /// <param name="name">The name.</param>
      /// <param name="description">The description.</param>
      public void AddAvailableMemberDiagramStyle(Guid id, string name, string description) {
        AddDefinedCriStyleElement("DefinedMemberDiagramStyle", id, name, description);
      }


      /// <summary>
      /// Adds a referenced member diagram style.
      /// </summary>
      /// <param name="styleId">The style id.</param>
      public void AddReferencedMemberDiagramStyle(Guid styleId) {
        AddReferencedCriStyleElement("ReferencedMemberDiagramStyle", styleId);
      }


      /// <summary>
      /// Adds an available CRI style element.
      /// </summary>
      /// <param name="elementName">The name of the element.</param>
      /// <param name="id">The identifier.</param>
      /// <param name="name">The name.</param>
      /// <param name="description">The description.</param>
      private void AddDefinedCriStyleElement(string elementName, Guid id, string name, string description) {
        // Defined styles carry id, name and description. Referenced styles further down carry only
        // the id.
        Writer.WriteStartElement(elementName);

        Writer.WriteAttributeString("Id", id.ToString());
        Writer.WriteAttributeString("Name", name);
        Writer.WriteAttributeString("Description", description);

        Writer.WriteEndElement();
      }


      /// <summary>
      /// Adds a referenced element.
      /// </summary>
      /// <param name="elementName">The name of the element.</param>
      /// <param name="styleId">The style id.</param>
      private void AddReferencedCriStyleElement(string elementName, Guid styleId) {
        Writer.WriteStartElement(elementName);

        Writer.WriteAttributeString("Id", styleId.ToString());

        Writer.WriteEndElement();
      }
    } // /class



    /// <summary>
    /// A writer for a list of styles
    /// </summary>
    public class StylesWriter : BaseElementWriter {
      /// <summary>
      /// Initializes a new instance of the <see cref="StylesWriter"/> class.
      /// </summary>
      /// <param name="xmlWriter">The XML Writer to write to.</param>
      public StylesWriter(XmlWriter xmlWriter) : base(xmlWriter) {
        Writer.WriteStartElement("Styles");
      }


      /// <summary>
      /// Adds a style.
      /// </summary>
      /// <param name="name">The name.</param>
      /// <param name="definition">The definition.</param>
      public void AddStyle(string name, string definition) {
        Writer.WriteStartElement("Style");
        Writer.WriteAttributeString("Name", name);
        // The style definition is escaped as text content.
        Writer.WriteString(definition);
        Writer.WriteEndElement();
      }
    } // /class



    /// <summary>
    /// A writer for a list of translations
    /// </summary>
    public class TranslationsWriter : BaseElementWriter {
      /// <summary>
      /// Initializes a new instance of the <see cref="TranslationsWriter"/> class.
      /// </summary>
      /// <param name="xmlWriter">The XML Writer to write to.</param>
      public TranslationsWriter(XmlWriter xmlWriter)
        : base(xmlWriter) {
        Writer.WriteStartElement("Translations");
      }


      /// <summary>
      /// Adds a translation.
      /// </summary>
      /// <param name="targetId">The target id.</param>
      /// <param name="locale">The locale.</param>
      /// <param name="translations">The translations.</param>
      public void AddTranslation(Guid targetId, string locale, TranslationDictionary translations) {
        Writer.WriteStartElement("Translation");
        Writer.WriteAttributeString("TargetId", targetId.ToString());
        Writer.WriteAttributeString("Locale", locale);

        // One Replacement element is written per dictionary entry. An empty dictionary leaves an
        // empty Translation element.
        foreach(var translation in translations) {
          Writer.WriteStartElement("Replacement");
          Writer.WriteAttributeString("Key", translation.Key);
          Writer.WriteAttributeString("Value", translation.Value);
          Writer.WriteEndElement();
        }

        Writer.WriteEndElement();
      }
    } // /class



    /// <summary>
    /// A writer for a list of setting definitions
    /// </summary>
    public class SettingDefinitionsWriter : BaseElementWriter {
      /// <summary>
      /// Initializes a new instance of the <see cref="SettingDefinitionsWriter"/> class.
      /// </summary>
      /// <param name="xmlWriter">The XML Writer to write to.</param>
      public SettingDefinitionsWriter(XmlWriter xmlWriter) : base(xmlWriter) {
        Writer.WriteStartElement("SettingDefinitions");
      }


      /// <summary>
      /// Adds the output report id for these setting definitions
      /// </summary>
      /// <param name="outputReportId">The output report id.</param>
      public void AddOutputReportId(Guid outputReportId) {
        // Attributes can only be written while the start tag is still open. This must be called
        // right after construction, before any child writer or element; otherwise XmlWriter throws
        // InvalidOperationException.
        Writer.WriteAttributeString("OutputReportId", outputReportId.ToString());
      }


      /// <summary>
      /// Creates the a main report setting definition writer
      /// </summary>
      /// <param name="sourceDisplayName">Display name of the source.</param>
      /// <returns>An instance of a main report setting definition writer</returns>
      public MainReportSettingsWriter CreateMainReportSettingsWriter(string sourceDisplayName) {
        // The child writer opens its element inside SettingDefinitions and must be disposed before
        // this writer is.
        return new MainReportSettingsWriter(Writer, sourceDisplayName);
      }


      /// <summary>
      /// Creates the a sub report setting definition writer
      /// </summary>
      /// <param name="subreportItemPath">The subreport item path.</param>
      /// <param name="sourceDisplayName">Display name of the source.</param>
      /// <returns>An instance of a sub report setting definition writer</returns>
      public SubreportSettingsWriter CreateSubreportSettingsWriter(string subreportItemPath, string sourceDisplayName) {
        return new SubreportSettingsWriter(Writer, subreportItemPath, sourceDisplayName);
      }


      /// <summary>
      /// Creates the a shared setting definition writer
      /// </summary>
      /// <param name="sourceDisplayName">Display name of the source.</param>
      /// <returns>An instance of a shared setting definition writer</returns>
      public SharedSettingsWriter CreateSharedSettingsWriter(string sourceDisplayName) {
        return new SharedSettingsWriter(Writer, sourceDisplayName);
      }


      /// <summary>
      /// Creates the a cri setting definition writer
      /// </summary>
      /// <param name="name">The name.</param>
      /// <param name="criType">Type of the cri.</param>
      /// <param name="sourceDisplayName">Display name of the source.</param>
      /// <returns>An instance of a cri setting definition writer</returns>
      public CriSettingsWriter CreateCriSettingsWriter(string name, string criType, string sourceDisplayName) {
        return new CriSettingsWriter(Writer, name, criType, sourceDisplayName);
      }


      /// <summary>
      /// Creates the a command setting definition writer
      /// </summary>
      /// <param name="commandId">The command id.</param>
      /// <param name="sourceDisplayName">Display name of the source.</param>
      /// <returns>An instance of a command setting definition writer</returns>
      public CommandSettingsWriter CreateCommandSettingsWriter(Guid commandId, string sourceDisplayName) {
        return new CommandSettingsWriter(Writer, commandId, sourceDisplayName);
      }


    } // /class



    /// <summary>
    /// A base class for a writer for a list of setting definitions
    /// </summary>
    public abstract class BaseSettingsWriter : BaseElementWriter {
      /// <summary>
      /// Initializes a new instance of the <see cref="BaseSettingsWriter"/> class.
      /// </summary>
      /// <param name="xmlWriter">The XML Writer to write to.</param>
      public BaseSettingsWriter(XmlWriter xmlWriter) : base(xmlWriter) {
      }


      /// <summary>
      /// Adds a report specific setting definition.
      /// </summary>
      /// <param name="name">The name.</param>
      /// <param name="definition">The definition.</param>
      internal void AddReportSetting(string name, IReportDefinitionSettingDefinition definition) {
        Writer.WriteStartElement("SettingDefinition");
        Writer.WriteAttributeString("Name", name);
        WriteSettingDefinition(definition);
        Writer.WriteEndElement();
      }


      /// <summary>
      /// Adds a shared report setting definition.
      /// </summary>
      /// <param name="name">The name.</param>
      /// <param name="sharedSettingId">The shared setting definition id.</param>
      /// <param name="definition">The definition.</param>
      internal void AddSharedSetting(string name, Guid sharedSettingId, IReportDefinitionSettingDefinition definition) {
        // This differs from AddReportSetting only in the SharedId attribute, which links the entry
        // to a shared setting definition.
        Writer.WriteStartElement("SettingDefinition");
        Writer.WriteAttributeString("Name", name);
        Writer.WriteAttributeString("SharedId", sharedSettingId.ToString());
        WriteSettingDefinition(definition);
        Writer.WriteEndElement();
      }


      /// <summary>
      /// Writes a setting definition.
      /// </summary>
      /// <param name="definition">The definition.</param>
      private void WriteSettingDefinition(IReportDefinitionSettingDefinition definition) {
        Writer.WritePopulatedStringElement("Id", definition.Id);
        Writer.WriteNullableGuidElement("SharedDefinitionId", definition.SharedDefinitionId);
        Writer.WritePopulatedStringElement("DisplayName", definition.DisplayName);
        Writer.WritePopulatedStringElement("Description", definition.Description);
        Writer.WritePopulatedStringElement("Category", definition.Category);
        Writer.WritePopulatedStringElement("DataType", definition.DataType.ToString());
        Writer.WritePopulatedStringElement("DefaultValue", definition.DefaultValue);
        // NativeUnits is dereferenced without a check, so every definition needs a non-null
        // NativeUnits.
        Writer.WriteGuidElement("NativeUnitsId", definition.NativeUnits.Id);

        // The select-from names and values are written only when a value list exists. Without one,
        // both names are left out even if they are set.
        if(definition.SelectFromValues != null) {
          Writer.WritePopulatedStringElement("StandardSelectFromValuesName", definition.StandardSelectFromValuesName);
          Writer.WritePopulatedStringElement("EmbeddedSelectFromValuesName", definition.EmbeddedSelectFromValuesName);
          Writer.WriteValueDictionary<string, string>("SelectFromValues", "Key", "Value", definition.SelectFromValues);
        }

        Writer.WriteNullableIntElement("Sequence", definition.Sequence);
        Writer.WriteNullableIntElement("IndentLevel", definition.IndentLevel);
        Writer.WriteNullableBoolElement("IsMultivalue", definition.IsMultivalue);

        // The controlling flags are meaningful only together with a controlling setting id, so
        // they are written only when that id is present.
        if(!string.IsNullOrEmpty(definition.ControllingSettingId)) {
          Writer.WritePopulatedStringElement("ControllingSettingId", definition.ControllingSettingId);
          Writer.WriteNullableBoolElement("ControllingSettingSetActiveState", definition.ControllingSettingSetActiveState);
          Writer.WriteNullableBoolElement("HideIfControllingSettingIsActive", definition.HideIfControllingSettingIsActive);
          Writer.WriteNullableBoolElement("DisableIfControllingSettingIsActive", definition.DisableIfControllingSettingIsActive);
          Writer.WriteNullableBoolElement("UseDefaultIfHidden", definition.UseDefaultIfHidden);
        }


        // The provider configuration is written only alongside the provider setting's id.
        if(definition.DataProviderSetting != null) {
          Writer.WriteGuidElement("DataProviderSettingId", definition.DataProviderSetting.Id);
          Writer.WritePopulatedStringElement("DataProviderSettingConfiguration", definition.DataProviderSettingConfiguration);
        }
      }
    } // /class



    /// <summary>
    /// A writer for a list of main report setting definitions
    /// </summary>
    public class MainReportSettingsWriter : BaseSettingsWriter {
      /// <summary>
      /// Initializes a new instance of the <see cref="MainReportSettingsWriter"/> class.
      /// </summary>
      /// <param name="xmlWriter">The XML Writer to write to.</param>
      /// <param name="sourceDisplayName">Display name of the source.</param>
      public MainReportSettingsWriter(XmlWriter xmlWriter, string sourceDisplayName) : base(xmlWriter) {
        Writer.WriteStartElement("MainReportSettings");
        // xmlWriter is the same instance as Writer, so this attribute lands on MainReportSettings.
        // It must come before any AddReportSetting call.
        xmlWriter.WriteAttributeString("SourceDisplayName", sourceDisplayName);
      }
    } // /class



    /// <summary>
    /// A writer for a list of sub report setting definitions
    /// </summary>
    public class SubreportSettingsWriter : BaseSettingsWriter {
      /// <summary>
      /// Initializes a new instance of the <see cref="SubreportSettingsWriter"/> class.
      /// </summary>
      /// <param name="xmlWriter">The XML Writer to write to.</param>
      /// <param name="subreportItemPath">The subreport item path.</param>
      /// <param name="sourceDisplayName">Display name of the source.</param>
      public SubreportSettingsWriter(XmlWriter xmlWriter, string subreportItemPath, string sourceDisplayName)
        : base(xmlWriter) {
        Writer.WriteStartElement("SubreportSettings");
        // These attributes must be written while the start tag is still open, before any setting
        // is added.
        xmlWriter.WriteAttributeString("SubreportItemPath", subreportItemPath);
        xmlWriter.WriteAttributeString("SourceDisplayName", sourceDisplayName);
      }
    } // /class



    /// <summary>
    /// A writer for a list of shared setting definitions
    /// </summary>
    public class SharedSettingsWriter : BaseSettingsWriter {
      /// <summary>
      /// Initializes a new instance of the <see cref="SharedSettingsWriter"/> class.
      /// </summary>
      /// <param name="xmlWriter">The XML Writer to write to.</param>
      /// <param name="sourceDisplayName">Display name of the source.</param>
      public SharedSettingsWriter(XmlWriter xmlWriter, string sourceDisplayName)
        : base(xmlWriter) {
        Writer.WriteStartElement("SharedSettings");
        xmlWriter.WriteAttributeString("SourceDisplayName", sourceDisplayName);
      }
    } // /class



    /// <summary>
    /// A writer for a list of cri setting definitions
    /// </summary>
    public class CriSettingsWriter : BaseSettingsWriter {
      /// <summary>
      /// Initializes a new instance of the <see cref="CriSettingsWriter"/> class.
      /// </summary>
      /// <param name="xmlWriter">The XML Writer to write to.</param>
      /// <param name="name">The name.</param>
      /// <param name="criType">Type of the cri.</param>
      /// <param name="sourceDisplayName">Display name of the source.</param>
      public CriSettingsWriter(XmlWriter xmlWriter, string name, string criType, string sourceDisplayName)
        : base(xmlWriter) {
        Writer.WriteStartElement("CriSettings");
        xmlWriter.WriteAttributeString("Name", name);
        xmlWriter.WriteAttributeString("CriType", criType);
        xmlWriter.WriteAttributeString("SourceDisplayName", sourceDisplayName);
      }
    } // /class



    /// <summary>
    /// A writer for a list of command setting definitions
    /// </summary>
    public class CommandSettingsWriter : BaseSettingsWriter {
      /// <summary>
      /// Initializes a new instance of the <see cref="CommandSettingsWriter"/> class.
      /// </summary>
      /// <param name="xmlWriter">The XML Writer to write to.</param>
      /// <param name="commandId">The command id.</param>
      /// <param name="sourceDisplayName">Display name of the source.</param>
      public CommandSettingsWriter(XmlWriter xmlWriter, Guid commandId, string sourceDisplayName)
        : base(xmlWriter) {
        Writer.WriteStartElement("CommandSettings");
        // These attributes go on the CommandSettings start tag and must precede any setting.
        xmlWriter.WriteAttributeString("CommandId", commandId.ToString());
        xmlWriter.WriteAttributeString("SourceDisplayName", sourceDisplayName);
      }
    } // /class



    /// <summary>
    /// A writer for a report type's required data context
    /// </summary>
    public class RequiredDataContextWriter : BaseElementWriter {
      /// <summary>
      /// Initializes a new instance of the <see cref="RequiredDataContextWriter"/> class.
      /// </summary>
      /// <param name="xmlWriter">The XML Writer to write to.</param>
      public RequiredDataContextWriter(XmlWriter xmlWriter) : base(xmlWriter) {
        Writer.WriteStartElement("RequiredDataContext");
      }


      /// <summary>
      /// Adds the requirements.
      /// </summary>
      /// <param name="allowedTypes">The allowed types.</param>
      /// <param name="defaultPrimaryType">Default type of the primary.</param>
      /// <param name="secondaryType">Type of the secondary.</param>
      public void AddRequirements(string allowedTypes, DataContextType? defaultPrimaryType, DataContextType? secondaryType) {
        // This writes attributes on RequiredDataContext, so it must be called before anything else
        // is written inside it, and only once; duplicate attributes are rejected by XmlWriter.
        Writer.WriteAttributeString("AllowedTypes", allowedTypes);
        Writer.WriteAttributeString("DefaultPrimaryType", ConvertContextType(defaultPrimaryType));
        Writer.WriteAttributeString("SecondaryType", ConvertContextType(secondaryType));
      }


      /// <summary>
      /// Converts the context type to its xml-writable value.
      /// </summary>
      /// <param name="contextType">Type of the context.</param>
      /// <returns>the string representation of the context type</returns>
      private static string ConvertContextType(DataContextType? contextType) {
        // Both null and Error are written as None. For example, a null secondary type gives
        // SecondaryType="None".
        if(contextType.HasValue && contextType != DataContextType.Error)
          return contextType.ToString();

        return DataContextType.None.ToString();
      }
    } // /class



    /// <summary>
    /// A writer for a list of report type's available units
    /// </summary>
    public class AvailableUnitsWriter : BaseElementWriter {
      /// <summary>
      /// Initializes a new instance of the <see cref="AvailableUnitsWriter"/> class.
      /// </summary>
      /// <param name="xmlWriter">The XML Writer to write to.</param>
      public AvailableUnitsWriter(XmlWriter xmlWriter) : base(xmlWriter) {
        Writer.WriteStartElement("AvailableUnits");
      }


      /// <summary>
      /// Adds an available unit set.
      /// </summary>
      /// <param name="id">The identifier.</param>
      /// <param name="name">The name.</param>
      /// <param name="nameKey">The name key.</param>
      /// <param name="description">The description.</param>
      public void AddUnitsSet(Guid id, string name, string nameKey, string description) {
        Writer.WriteStartElement("UnitsSet");
        Writer.WriteAttributeString("Id", id.ToString());
        Writer.WriteAttributeString("Name", name);
        Writer.WriteAttributeString("NameKey", nameKey);
        Writer.WriteAttributeString("Description", description);
        Writer.WriteEndElement();
      }
    } // /class



    /// <summary>
    /// A writer for a list of report type's available languages
    /// </summary>
    public class AvailableLanguagesWriter : BaseElementWriter {
      /// <summary>
      /// Initializes a new instance of the <see cref="AvailableLanguagesWriter"/> class.
      /// </summary>
      /// <param name="xmlWriter">The XML Writer to write to.</param>
      public AvailableLanguagesWriter(XmlWriter xmlWriter) : base(xmlWriter) {
        Writer.WriteStartElement("AvailableLanguages");
      }


      /// <summary>
      /// Adds an available language.
      /// </summary>
      /// <param name="languageId">The language identifier.</param>
      /// <param name="name">The name.</param>
      /// <param name="description">The description.</param>
      /// <param name="locale">The locale.</param>
      public void AddLanguage(Guid languageId, string name, string description, string locale) {
        Writer.WriteStartElement("Language");
        Writer.WriteAttributeString("Id", languageId.ToString());
        Writer.WriteAttributeString("Name", name);
        Writer.WriteAttributeString("Description", description);
        Writer.WriteAttributeString("Locale", locale);
        Writer.WriteEndElement();
      }
    } // /class



    /// <summary>
    /// A writer for parameter requirements
    /// </summary>
    public class ParameterRequirementsWriter : BaseElementWriter {
      /// <summary>
      /// Initializes a new instance of the <see cref="ParameterRequirementsWriter"/> class.
      /// </summary>
      /// <param name="xmlWriter">The XML Writer to write to.</param>
      public ParameterRequirementsWriter(XmlWriter xmlWriter) : base(xmlWriter) {
        Writer.WriteStartElement("ParameterRequirements");
      }


      /// <summary>
      /// Adds the scheme output report id these parameters refer to.
      /// </summary>
      /// <param name="outputReportId">The output report's id</param>
      public void AddOutputReportId(Guid outputReportId) {
        // This must be called before the first AddParameter, while the start tag is still open.
        Writer.WriteAttributeString("OutputReportId", outputReportId.ToString());
      }

      /// <summary>
      /// Adds the parameter.
      /// </summary>
      /// <param name="parameter">The parameter.</param>
      public void AddParameter(ReportParameter parameter) {
        Writer.WriteStartElement("Parameter");
        // The name comes from the Nm member of the parameter's Name.
        Writer.WriteAttributeString("Name", parameter.Name.Nm);
        // The parameter's own package XML is escaped and stored as text content.
        Writer.WriteString(parameter.CreatePackageXml());
        Writer.WriteEndElement();
      }
    } // /class



    /// <summary>
    /// A writer for parameter requirements
    /// </summary>
    public class SchemeParameterRequirementsWriter : BaseElementWriter {
      /// <summary>
      /// Initializes a new instance of the <see cref="SchemeParameterRequirementsWriter"/> class.
      /// </summary>
      /// <param name="xmlWriter">The XML Writer to write to.</param>
      public SchemeParameterRequirementsWriter(XmlWriter xmlWriter) : base(xmlWriter) {
        Writer.WriteStartElement("SchemeParameterRequirements");
      }


      /// <summary>
      /// Adds the output report's parameter requirements for a given scheme output report.
      /// </summary>
      /// <param name="outputReportId">The output report's id.</param>
      /// <param name="parameters">The parameters.</param>
      public void AddOutputReportRequirements(Guid outputReportId, System.Collections.Generic.List<ReportParameter> parameters) {
        // A null or empty list writes nothing, so no ParameterRequirements element appears for
        // that report.
        if(parameters != null && parameters.Count > 0) {
          // The using block closes ParameterRequirements before the next report's requirements are
          // written.
          using(var parameterRequirementsWriter = new ParameterRequirementsWriter(this.Writer)) {
            parameterRequirementsWriter.AddOutputReportId(outputReportId);
            foreach(var parameter in parameters) {
              parameterRequirementsWriter.AddParameter(parameter);
            }
          } //using
        }
      }
    } // /class



    /// <summary>
    /// A writer for a list of scheme setting definitions
    /// </summary>
    public class SchemeSettingDefinitionsWriter : BaseElementWriter {
      /// <summary>
      /// Initializes a new instance of the <see cref="SchemeSettingDefinitionsWriter"/> class.
      /// </summary>
      /// <param name="xmlWriter">The XML Writer to write to.</param>
      public SchemeSettingDefinitionsWriter(XmlWriter xmlWriter)
        : base(xmlWriter) {
        Writer.WriteStartElement("SchemeSettingDefinitions");
      }
    } // /class



    /// <summary>
    /// A base writer for a job package
    /// </summary>
    public abstract class JobWriter : BaseElementWriter {
      /// <summary>
      /// Initializes a new instance of the <see cref="JobWriter"/> class.
      /// </summary>
      /// <param name="xmlWriter">The XML Writer to write to.</param>
      /// <param name="rootElementTag">The root element tag.</param>
      /// <param name="id">The job id guid.</param>
      /// <param name="name">The job name.</param>
      /// <param name="description">The job description.</param>
      public JobWriter(XmlWriter xmlWriter, string rootElementTag, Guid id, string name, string description) : base(xmlWriter) {
        // The id, name and description are attributes, so no child element may be written before
        // them. The constructor writes them straight after the start tag.
        Writer.WriteStartElement(rootElementTag);
        // header
        Writer.WriteAttributeString("Id", id.ToString());
        Writer.WriteAttributeString("Name", name);
        Writer.WriteAttributeString("Description", description);
      }


      /// <summary>
      /// The writes package data.
      /// </summary>
      /// <param name="packageId">The package identifier.</param>
      /// <param name="packageItemName">Name of the package item.</param>
      /// <param name="packageStore">The definition package xml.</param>
      public void WritePackageData(Guid packageId, string packageItemName, string packageStore) {
        Writer.WriteStartElement("Package");
        Writer.WriteAttributeString("Id", packageId.ToString());
        Writer.WriteAttributeString("Name", packageItemName);
        Writer.WriteStartElement("PackageStore");
        // The nested package XML is escaped into text, so readers get the package back as a string
        // rather than as child elements.
        Writer.WriteString(packageStore);
        Writer.WriteEndElement();
        Writer.WriteEndElement();
      }


      /// <summary>
      /// The write user data.
      /// </summary>
      /// <param name="userId">The user ID.</param>
      /// <param name="userAlias">The user alias.</param>
      /// <param name="userFullName">The user full name.</param>
      /// <param name="seatId">The seat ID.</param>
      public void WriteUserData(string userId, string userAlias, string userFullName, string seatId) {
        Writer.WriteStartElement("UserData");
        Writer.WriteAttributeString("Id", userId);
        Writer.WriteAttributeString("Alias", userAlias);
        Writer.WriteAttributeString("FullName", userFullName);
        Writer.WriteAttributeString("SeatId", seatId);
        Writer.WriteEndElement();
      }


      /// <summary>
      /// The write product data.
      /// </summary>
      /// <param name="productName">The product name.</param>
      /// <param name="productVersion">The product version.</param>
      public void WriteProductData(string productName, string productVersion) {
        Writer.WriteStartElement("ProductData");
        Writer.WriteAttributeString("Name", productName);
        Writer.WriteAttributeString("Version", productVersion);
        Writer.WriteEndElement();
      }


      /// <summary>
      /// Writes the units selection.
      /// </summary>
      /// <param name="unitsSetId">The units set identifier.</param>
      internal void WriteUnitsSelection(Guid unitsSetId) {
        Writer.WriteStartElement("OutputUnits");
        Writer.WriteAttributeString("Id", unitsSetId.ToString());
        Writer.WriteEndElement();
      }


      /// <summary>
      /// Writes the language selection.
      /// </summary>
      /// <param name="languageId">The language identifier.</param>
      internal void WriteLanguageSelection(Guid languageId) {
        Writer.WriteStartElement("OutputLanguage");
        Writer.WriteAttributeString("Id", languageId.ToString());
        Writer.WriteEndElement();
      }


      /// <summary>
      /// Writes the delivery target.
      /// </summary>
      /// <param name="fileDeliveryTarget">The file delivery target.</param>
      /// <param name="azureDeliveryTarget">The Azure delivery target.</param>
      /// <param name="baseFileName">The base file name.</param>
      /// <param name="overwrite">The local file system overwrite flag.</param>
      internal void WriteDeliveryTarget(FileTargetConfiguration fileDeliveryTarget, AzureTargetConfiguration azureDeliveryTarget, string baseFileName, bool overwrite) {
        Writer.WriteStartElement("DeliveryTarget");

        if(fileDeliveryTarget != null) {
          // The file and Azure targets are independent. Both, one or neither may be written, and
          // Overwrite is always present.
          Writer.WriteElementString("FileTarget", fileDeliveryTarget.XmlDefinition);
        }
        if(azureDeliveryTarget != null) {
          Writer.WriteElementString("AzureTarget", azureDeliveryTarget.XmlDefinition);
        }

        Writer.WriteElementString("Overwrite", overwrite.ToString());
        // A null or empty base file name leaves the element out.
        if(!string.IsNullOrEmpty(baseFileName)) {
          Writer.WriteElementString("BaseFileName", baseFileName.ToString());
        }

        Writer.WriteEndElement();
      }


      /// <summary>
      /// The write delivery target.
      /// </summary>
      /// <param name="fileDeliveryTarget">The file delivery target.</param>
      /// <param name="azureDeliveryTarget">The Azure delivery target.</param>
      /// <param name="overwrite">The local file system overwrite flag.</param>
      internal void WriteDeliveryTarget(FileTargetConfiguration fileDeliveryTarget, AzureTargetConfiguration azureDeliveryTarget, bool overwrite) {
        // This overload matches the one above but never writes BaseFileName.
        Writer.WriteStartElement("DeliveryTarget");

        if(fileDeliveryTarget != null) {
          Writer.WriteElementString("FileTarget", fileDeliveryTarget.XmlDefinition);
        }
        if(azureDeliveryTarget != null) {
          Writer.WriteElementString("AzureTarget", azureDeliveryTarget.XmlDefinition);
        }

        Writer.WriteElementString("Overwrite", overwrite.ToString());

        Writer.WriteEndElement();
      }


      /// <summary>
      /// Writes the delivery options.
      /// </summary>
      /// <param name="deliveryOptions">The delivery options.</param>
      internal void WriteDeliveryOptions(PackagedDeliveryOptions deliveryOptions) {
        // Null options write no DeliveryOptions element at all.
        if(deliveryOptions != null) {
          Writer.WriteStartElement("DeliveryOptions");
          Writer.WriteAttributeString("PresentationType", deliveryOptions.PresentationType.ToString());

          if(!string.IsNullOrEmpty(deliveryOptions.Watermark)) {
            Writer.WriteAttributeString("Watermark", deliveryOptions.Watermark);
          }

          // SuppressEmpty appears only when true, so a missing attribute means false.
          if(deliveryOptions.SuppressEmptyPages) {
            Writer.WriteAttributeString("SuppressEmpty", deliveryOptions.SuppressEmptyPages.ToString());
          }

          if(deliveryOptions.InitialPageNumber.HasValue) {
            Writer.WriteAttributeString("InitialPageNumber", deliveryOptions.InitialPageNumber.ToString());
          }
          
          // Only these four types add a child element. Any other presentation type gets the
          // attributes alone.
          switch(deliveryOptions.PresentationType) {
            case OutputPresentationType.PDF:
              // The Pdf element is written when either value is present. A null one of the pair
              // then becomes an empty attribute.
              if(!string.IsNullOrEmpty(deliveryOptions.PdfDocumentAuthor) || !string.IsNullOrEmpty(deliveryOptions.PdfDocumentCreator)) {
                Writer.WriteStartElement("Pdf");
                Writer.WriteAttributeString("DocumentAuthor", deliveryOptions.PdfDocumentAuthor);
                Writer.WriteAttributeString("DocumentCreator", deliveryOptions.PdfDocumentCreator);
                Writer.WriteEndElement();
              }
              break;

            case OutputPresentationType.XML:
              if(!string.IsNullOrEmpty(deliveryOptions.FileExtension)) {
                Writer.WriteStartElement("Xml");
                Writer.WriteAttributeString("FileExtension", deliveryOptions.FileExtension);
                Writer.WriteEndElement();
              }
              break;

            case OutputPresentationType.CSV:
              // Csv is always written for CSV output, even when no optional value is set. The
              // delimiter and extension are the only optional parts.
              Writer.WriteStartElement("Csv");
              Writer.WriteAttributeString("DelimiterType", deliveryOptions.CsvDelimiterType.ToString());
              Writer.WriteAttributeString("QuoteMode", deliveryOptions.CsvQuoteMode.ToString());
              Writer.WriteAttributeString("LineEnding", deliveryOptions.CsvLineEnding.ToString());
              if(!string.IsNullOrEmpty(deliveryOptions.CsvDelimiter)) {
                Writer.WriteAttributeString("Delimiter", deliveryOptions.CsvDelimiter);
              }
              if(!string.IsNullOrEmpty(deliveryOptions.FileExtension)) {
                Writer.WriteAttributeString("FileExtension", deliveryOptions.FileExtension);
              }
              Writer.WriteEndElement();
              break;

            case OutputPresentationType.ETP:
              Writer.WriteStartElement("Etp");
              Writer.WriteAttributeString("CompressImages", deliveryOptions.EtpCompressImages.ToString());
              Writer.WriteEndElement();
              break;
          }

          Writer.WriteEndElement();
        }
      }


      /// <summary>
      /// Writes the report settings.
      /// </summary>
      /// <param name="reportSettingsXml">The report settings xml.</param>
      internal void WriteReportSettings(string reportSettingsXml) {
        Writer.WriteStartElement("ReportSettings");
        // The settings XML is escaped and stored as text.
        Writer.WriteString(reportSettingsXml);
        Writer.WriteEndElement();
      }
    } // /class



    /// <summary>
    /// A writer for a report Job
    /// </summary>
    public class ReportJobWriter : JobWriter {
      /// <summary>
      /// Initializes a new instance of the <see cref="ReportJobWriter"/> class.
      /// </summary>
      /// <param name="xmlWriter">The XML Writer to write to.</param>
      /// <param name="id">The job id guid.</param>
      /// <param name="name">The job name.</param>
      /// <param name="description">The job description.</param>
      public ReportJobWriter(XmlWriter xmlWriter, Guid id, string name, string description) : base(xmlWriter, "ReportJob", id, name, description) {
      }
    } // /class



    /// <summary>
    /// A writer for a scheme Job
    /// </summary>
    public class SchemeJobWriter : JobWriter {
      /// <summary>
      /// Initializes a new instance of the <see cref="SchemeJobWriter"/> class.
      /// </summary>
      /// <param name="xmlWriter">The XML Writer to write to.</param>
      /// <param name="id">The job id guid.</param>
      /// <param name="name">The job name.</param>
      /// <param name="description">The job description.</param>
      public SchemeJobWriter(XmlWriter xmlWriter, Guid id, string name, string description) : base(xmlWriter, "SchemeJob", id, name, description) {
      }
      
      /// <summary>
      /// Writes the watermark element for the scheme job.
      /// </summary>
      /// <param name="watermark">The watermark.</param>
      public void WriteWatermarkElement(string watermark) {
        // This is written as a child element, so it must not come before attributes on SchemeJob.
        // The constructor already writes those.
        Writer.WriteElementString("Watermark", watermark);
      }
    } // /class



    /// <summary>
    /// A writer for a base job data context type
    /// </summary>
    public class JobContextWriter : BaseElementWriter {
      /// <summary>
      /// When to write guids for ids in a context part graph when writing persistent job context
      /// </summary>
      private System.Collections.Generic.Dictionary<DataContextPart, Guid> _partIdMap;

      /// <summary>
      /// Initializes a new instance of the <see cref="JobContextWriter"/> class.
      /// </summary>
      /// <param name="xmlWriter">The XML Writer to write to.</param>
      public JobContextWriter(XmlWriter xmlWriter) : base(xmlWriter) {
        Writer.WriteStartElement("DataContext");
      }

      /// <summary>
      /// Builds the Id map if necessary, i.e. if there are more than one part and there is a parent relationship
      /// </summary>
      /// <param name="contextParts">A list of context parts</param>
      internal void BuildIdMap(System.Collections.Generic.IList<DataContextPart> contextParts) {
        // if there is more than one part and there are parent links, we need to output ids and parentIds
        bool hasParents = false;
        // The ids are new random Guids on every call, so they link parts within one package only
        // and are not stable across writes.
        var dataContextPartToId = new System.Collections.Generic.Dictionary<DataContextPart, Guid>(contextParts.Count);
        foreach(var part in contextParts) {
          // Dictionary.Add throws ArgumentException if the same part appears twice in the list.
          dataContextPartToId.Add(part, Guid.NewGuid());
          if(part.Parent != null) {
            hasParents = true;
          }
        }

        // When no part has a parent, the map stays unset and parts are written without Id or
        // ParentId attributes.
        if(hasParents) {
          // verify that if a part has a reference to a parent part, the parent part is in the part collection
          foreach(var part in contextParts) {
            if(part.Parent != null && !dataContextPartToId.ContainsKey(part.Parent)) {
              // This throws before the map is assigned, so a failed call leaves any earlier map in
              // place.
              throw new System.IO.InvalidDataException("Persistent job packages DataContextPart parent part must be in the context parts.");
            }
          }
          // BuildIdMap must run before AddPrimaryPart or AddSecondaryPart for their ids to be
          // written.
          _partIdMap = dataContextPartToId;
        }
      }

      /// <summary>
      /// Adds the primary part.
      /// </summary>
      /// <param name="part">The part.</param>
      internal void AddPrimaryPart(DataContextPart part) {
        WriteDataContextPart(part, "PrimaryContextPart");
      }


      /// <summary>
      /// Adds the secondary part.
      /// </summary>
      /// <param name="part">The part.</param>
      internal void AddSecondaryPart(DataContextPart part) {
        WriteDataContextPart(part, "SecondaryContextPart");
      }

      /// <summary>
      /// Writes the data context part.
      /// </summary>
      /// <param name="part">The part.</param>
      /// <param name="elementTag">The element tag.</param>
      private void WriteDataContextPart(DataContextPart part, string elementTag) {
        Writer.WriteStartElement(elementTag);
        Writer.WriteAttributeString("Type", part.ContextType.ToString());
        Writer.WriteAttributeString("Value", part.ContextValue);
        Writer.WriteAttributeString("ValueType", part.ValueType.ToString());
        // Null, empty or whitespace-only values leave out these three attributes.
        WriteNonEmptyAttribute("PreferredAdaptor", part.PreferredAdaptor);
        WriteNonEmptyAttribute("ContextManagerTypeName", part.ContextManagerTypeName);
        WriteNonEmptyAttribute("ContextManagerResolvedFrom", part.ContextManagerResolvedFrom);
        // assign ids if we're supporting the id map
        if(_partIdMap != null) {
          WriteIdAttribute("Id", this.LookupPartId(part));
          // A part without a parent, or one that is missing from the map, looks up Guid.Empty, and
          // WriteIdAttribute then leaves out ParentId.
          WriteIdAttribute("ParentId", this.LookupPartId(part.Parent));
        }
        // ApplicationData is written as a child element, so it must come after every attribute of
        // the part.
        WriteApplicationData(part);

        Writer.WriteEndElement();
      }

      /// <summary>
      /// Retrieves the Id for a given part, or Guid.Empty if not found
      /// </summary>
      /// <param name="contextPart">Context Part reference</param>
      /// <returns>The Guid for the Part, or Guid.Empty when a Part is not in the collection or the collection is empty</returns>
      private Guid LookupPartId(DataContextPart contextPart) {
        Guid returnValue;
        if(_partIdMap != null && contextPart != null && _partIdMap.TryGetValue(contextPart, out returnValue)) {
          return returnValue;
        } else {
          return Guid.Empty;
        }
      }
      /// <summary>
      /// Write an ID attribute for id value's not equal to Guid.Empty
      /// </summary>
      /// <param name="attributeTag">Attribute tag</param>
      /// <param name="id">Guid to output as an attribute</param>
      private void WriteIdAttribute(string attributeTag, Guid id) {
        if(id != Guid.Empty) {
          Writer.WriteAttributeString(attributeTag, id.ToString());
        }
      }
      /// <summary>
      /// Writes the application data.
      /// </summary>
      /// <param name="part">The part.</param>
      private void WriteApplicationData(DataContextPart part) {
        if (part.ApplicationData != null) {
          string appData = part.ApplicationData as string;
          if (appData != null) {
            // An empty string writes no element, just like null.
            if (!string.IsNullOrEmpty(appData)) {
              Writer.WriteElementString("ApplicationData", appData);
            }
          }
          else {
            // This throws after the part's start tag and attributes are already written, so the
            // package output is left incomplete.
            throw new System.IO.InvalidDataException("Persistent job packages only support string ApplicationData values in DataContextPart.");
          }
        }
      }
    } // /class



    /// <summary>
    /// A base writer for a report type's required parameter values
    /// </summary>
    public class ParameterValueWriter : BaseElementWriter {
      /// <summary>
      /// Initializes a new instance of the <see cref="ParameterValueWriter"/> class.
      /// </summary>
      /// <param name="xmlWriter">The XML Writer to write to.</param>
      public ParameterValueWriter(XmlWriter xmlWriter) : base(xmlWriter) {
        Writer.WriteStartElement("ParameterValues");
      }


      /// <summary>
      /// Adds the parameter value.
      /// </summary>
      /// <param name="name">The name.</param>
      /// <param name="value">The value.</param>
      public void AddParameterValue(string name, string value) {
        Writer.WriteStartElement("ParameterValue");
        Writer.WriteAttributeString("Name", name);
        // A null value writes an empty Value attribute.
        Writer.WriteAttributeString("Value", value);
        Writer.WriteEndElement();
      }
    } // /class



    /// <summary>
    /// A base writer for a report type's required cri settings
    /// </summary>
    public class JobCriSettingsWriter : BaseElementWriter {
      /// <summary>
      /// Initializes a new instance of the <see cref="JobCriSettingsWriter"/> class.
      /// </summary>
      /// <param name="xmlWriter">The XML Writer to write to.</param>
      public JobCriSettingsWriter(XmlWriter xmlWriter) : base(xmlWriter) {
        Writer.WriteStartElement("CriSettings");
      }
    } // /class



    /// <summary>
    /// A writer for Azure target configurations.
    /// </summary>
    public class AzureTargetWriter : BaseElementWriter {
      /// <summary>
      /// Initializes a new instance of the <see cref="AzureTargetWriter"/> class.
      /// </summary>
      /// <param name="xmlWriter">The XML Writer to write to.</param>
      /// <param name="storageConnectionString">The storage connection string.</param>
      /// <param name="storageAccountName">Name of the storage account.</param>
      /// <param name="storageAccountKey">The storage account key.</param>
      /// <param name="storageContainer">The storage container.</param>
      /// <param name="targetFolder">The target folder.</param>
      public AzureTargetWriter(XmlWriter xmlWriter, string storageConnectionString, string storageAccountName, string storageAccountKey, string storageContainer, string targetFolder) :
        base(xmlWriter) {

        Writer.WriteStartElement("AzureTargetConfiguration");

        // A connection string takes precedence. The account name and key are written only when it
        // is null, empty or whitespace.
        if(string.IsNullOrWhiteSpace(storageConnectionString)) {
          Writer.WriteElementString("AccountName", storageAccountName);
          Writer.WriteElementString("AccountKey", storageAccountKey);
        } else {
          Writer.WriteElementString("ConnectionString", storageConnectionString);
        }

        Writer.WriteElementString("Container", storageContainer);
        // Container and folder are always written, whichever credential form was used.
        Writer.WriteElementString("TargetFolder", targetFolder);
      }
    } // /class
    #endregion
  } // /class
}
