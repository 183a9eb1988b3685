/*
 * Keeps one test mode for the reporting engine for the whole process. A test configuration is read
 * from an XML file or built from a descriptor, and its settings then override times, a seat id and
 * field values, and decide which summary XML files are written. TestManager.Instance holds the
 * single TestConfiguration, and TryLoadConfiguration or TrySetExternalConfiguration must succeed
 * before any property that reads it is used; each of them may delete files in the output folder.
 * The Create...SummaryWriter methods turn an operation object into a ResultWriter subclass that
 * opens a file, writes its root start tag and an optional FileHeader, and writes the matching end
 * tag when disposed. File names may hold %d% and %c% tokens, which become a timestamp and the
 * first free four-digit counter when writing, or * when purging.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Xml;
using LormeNix.Configuration;
using LormeNix.Infrastructure.BaseClasses;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.ProductInfo;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.BusinessManagers.Helpers
{
    /// <summary>
    /// This class controls test operation changes to the Reporting Engine.
    /// </summary>
    /// <remarks>
    /// In test mode, a XML configuration file is loaded where the user settings are defined.
    /// Since test mode operation will alter report data based on the configuration file,
    /// this object is a singleton.
    /// </remarks>
    public class TestManager
    {
        /// <summary>
        /// The one shared instance, created on the first read of Instance; every caller that goes
        /// through Instance sees the same configuration and the same test-mode flag.
        /// </summary>
        private static TestManager _instance;
        /// <summary>
        /// Replaced as a whole by each Try...Configuration call and set to null when loading fails.
        /// Most properties below read it without a null check, so they depend on a configuration
        /// having been set first.
        /// </summary>
        private TestConfiguration _configuration;
        /// <summary>
        /// True only after a configuration loaded without errors and its own Enabled flag was true.
        /// It is set before the output purge runs, so a failed purge still leaves it as the
        /// configuration decided, even though the load call returns false.
        /// </summary>
        private bool _inTestMode;

        #region Construction

        /// <summary>
        /// Private, so Instance is the only way to get an object; the manager starts outside test
        /// mode and with no configuration.
        /// </summary>
        private TestManager()
        {
            _inTestMode = false;
            _configuration = null;
        }

        #endregion Construction

        #region Properties

        /// <summary>
        /// Gets the single instance of the test manager.
        /// </summary>
        public static TestManager Instance
        {
            get
            {
                // Lazy creation on first access; every later read returns the same object.
                if (_instance == null)
                    _instance = new TestManager();
                return _instance;
            }
        }

        /// <summary>
        /// Is the application running in test mode?
        /// </summary>
        public bool InTestMode { get { return _inTestMode; } }

        /// <summary>
        /// Gets the execution time, or the current time when there is no override.
        /// </summary>
        public DateTime ExecutionTime
        {
            get
            {
                // Reads the configured ExecutionTime override. With none, each read returns a
                // fresh DateTime.Now, so two reads in one run can give different values.
                DateTime? executionTime = _configuration.ExecutionTime;
                if (!executionTime.HasValue)
                    return DateTime.Now;
                return executionTime.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Gets the "now" time, or the current time when there is no override.
        /// </summary>
        public DateTime TestNowTime
        {
            get
            {
                // Same pattern as ExecutionTime, but for the NowDateTime override. The two
                // overrides are independent, so a configuration may fix one and leave the other on
                // the system clock.
                DateTime? nowOverride = _configuration.NowOverride;
                if (!nowOverride.HasValue)
                    return DateTime.Now;
                return nowOverride.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Gets the SeatId override value.
        /// </summary>
        public string TestSeatId { get { return _configuration.SeatIdOverride; } }

        /// <summary>
        /// Is there a SeatId override?
        /// </summary>
        public bool HasSeatId { get { return !string.IsNullOrWhiteSpace(_configuration.SeatIdOverride); } }

        /// <summary>
        /// Are there any field value overrides?
        /// </summary>
        public bool HasFieldOverrides { get { return _configuration.HasFieldOverrides; } }

        /// <summary>
        /// False when no data provider summary operation was configured; otherwise the operation's
        /// own Enabled flag decides. CreateDataProviderSummaryWriter only checks that the operation
        /// exists, so callers test this property first.
        /// </summary>
        public bool DataProviderSummaryWanted { get { return _configuration.DataProviderSummaryOperation?.IsEnabled ?? false; } }

        /// <summary>
        /// Null when the operation is absent. An empty list means every data provider, because the
        /// value "All" clears the list during parsing.
        /// </summary>
        public List<string> DataProviderFilterKeys { get { return _configuration.DataProviderSummaryOperation?.DataProviderKeys; } }

        /// <summary>
        /// Same rule as DataProviderSummaryWanted, applied to the context manager summary
        /// operation.
        /// </summary>
        public bool ContextManagerSummaryWanted { get { return _configuration.ContextManagerSummaryOperation?.IsEnabled ?? false; } }

        /// <summary>
        /// Returns the context manager operation's own key list: null when that operation is
        /// absent, and empty when all keys are selected.
        /// </summary>
        public List<string> ContextManagerFilterKeys { get { return _configuration.ContextManagerSummaryOperation?.DataProviderKeys; } }

        /// <summary>
        /// The instruction, output and instrumentation summaries follow the same pattern: false
        /// without an operation, otherwise its Enabled flag.
        /// </summary>
        public bool InstructionSummaryWanted { get { return _configuration.InstructionSummaryOperation?.IsEnabled ?? false; } }

        public bool OutputSummaryWanted { get { return _configuration.OutputSummaryOperation?.IsEnabled ?? false; } }

        public bool InstrumentationSummaryWanted { get { return _configuration.InstrumentationSummaryOperation?.IsEnabled ?? false; } }

        /// <summary>
        /// Reads IncludeLowLevel whether or not the instrumentation operation is enabled; only a
        /// missing operation forces false. A file-loaded operation defaults this option to true.
        /// </summary>
        public bool InstrumentationLowLevelWanted { get { return _configuration.InstrumentationSummaryOperation?.IncludeLowLevel ?? false; } }

        /// <summary>
        /// Same rule as InstrumentationLowLevelWanted, for IncludeReportEngineErrors, which a
        /// file-loaded operation also defaults to true.
        /// </summary>
        public bool ReportEngineErrorSummaryWanted { get { return _configuration.InstrumentationSummaryOperation?.IncludeReportEngineErrors ?? false; } }

        /// <summary>
        /// Is a command configured?
        /// </summary>
        public bool HasCommand { get { return !string.IsNullOrEmpty(_configuration.CommandString); } }

        /// <summary>
        /// Gets the configured scheme name or report path.
        /// </summary>
        public string ConfiguredCommand { get { return _configuration.CommandString; } }

        /// <summary>
        /// Gets the configured context.
        /// </summary>
        public string ConfiguredContext { get { return _configuration.ContextString; } }

        /// <summary>
        /// True when the command came from a Scheme attribute or from a descriptor that flagged it
        /// as a scheme, false when it came from a Report attribute.
        /// </summary>
        public bool CommandIsScheme { get { return _configuration.CommandIsScheme; } }

        /// <summary>
        /// A file-loaded Command element defaults this to true unless an Exit attribute gives
        /// another value; a descriptor supplies the value directly.
        /// </summary>
        public bool ExitAfterCommand { get { return _configuration.ExitAfterCommand; } }

        /// <summary>
        /// True only when at least one parameter was stored; parameters skipped through
        /// Override="false" do not count.
        /// </summary>
        public bool HasCommandParameters { get { return _configuration.HasCommandParameters; } }

        /// <summary>
        /// May be null when no parameters were given, so check HasCommandParameters before
        /// enumerating.
        /// </summary>
        public IEnumerable<CommandParameter> CommandParameters { get { return _configuration.CommandParameters; } }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Loads a test configuration from the specified file.
        /// </summary>
        public bool TryLoadConfiguration(string configurationFile, out string errors)
        {
            // CreateFromFile returns null and fills errors when the file cannot be read or any
            // element or attribute is invalid. On success errors is null, so a purge message then
            // starts without a leading newline.
            _configuration = TestConfiguration.CreateFromFile(configurationFile, out errors);
            if (_configuration == null)
            {
                // A failed load leaves no configuration at all, so the manager drops out of test
                // mode instead of keeping an earlier configuration.
                _inTestMode = false;
                return false;
            }

            // A configuration with Enabled="false" still loads, and still purges when asked, but
            // the manager stays out of test mode. No writer can then be created and
            // TryGetFieldOverride returns false, while the time and seat id properties still read
            // the configuration without checking test mode.
            _inTestMode = _configuration.IsEnabled;
            // The configuration-wide PurgeOutput flag deletes the files in the output folder now,
            // before any writer opens. A failure makes the whole call return false, with the
            // reason appended to errors.
            return TryPurgeOutput(ref errors);
        }

        /// <summary>
        /// Sets a test configuration built from an external descriptor.
        /// </summary>
        public bool TrySetExternalConfiguration(TestConfigurationDescriptor externalTestConfiguration, out string errors)
        {
            // The out parameter gets a value before the factory call; CreateFromDescriptor then
            // overwrites it with an empty string on success or with the collected messages on
            // failure.
            errors = null;
            _configuration = TestConfiguration.CreateFromDescriptor(externalTestConfiguration, out errors);
            if (_configuration == null)
            {
                _inTestMode = false;
                return false;
            }

            _inTestMode = _configuration.IsEnabled;
            return TryPurgeOutput(ref errors);
        }

        /// <summary>
        /// Requires test mode and a configured operation; the operation's Enabled flag is not
        /// checked here. This summary has no per-operation purge; only the configuration-wide purge
        /// done at load time affects its files.
        /// </summary>
        public DataProviderSummaryWriter CreateDataProviderSummaryWriter()
        {
            if (_inTestMode && _configuration.DataProviderSummaryOperation != null)
            {
                // The file name is placed in the output folder, given .xml when it has no
                // extension, and its %d% and %c% tokens are resolved. For example
                // "DataProviderSummary" becomes "DataProviderSummary.xml" inside OutputPath.
                string filePath = BuildOutputFilePath(_configuration.DataProviderSummaryOperation.FileName);
                // Constructing the writer creates the file and writes the root start tag.
                // WriteHeader then adds the optional FileHeader and disposes the writer itself if
                // that step throws.
                DataProviderSummaryWriter writer = new DataProviderSummaryWriter(_configuration.DataProviderSummaryOperation, filePath);
                WriteHeader(writer);
                return writer;
            }

            // Reached when the manager is outside test mode or the configuration has no such
            // operation; callers avoid it by checking DataProviderSummaryWanted first.
            throw new InvalidOperationException("Attempting to write data provider summary when not in configured test mode.");
        }

        public ContextManagerSummaryWriter CreateContextManagerSummaryWriter()
        {
            // Same steps as CreateDataProviderSummaryWriter, for the context manager summary, and
            // likewise with no per-operation purge.
            if (_inTestMode && _configuration.ContextManagerSummaryOperation != null)
            {
                string filePath = BuildOutputFilePath(_configuration.ContextManagerSummaryOperation.FileName);
                ContextManagerSummaryWriter writer = new ContextManagerSummaryWriter(_configuration.ContextManagerSummaryOperation, filePath);
                WriteHeader(writer);
                return writer;
            }

            throw new InvalidOperationException("Attempting to write context manager summary when not in configured test mode.");
        }

        public InstructionSummaryWriter CreateInstructionSummaryWriter()
        {
            if (_inTestMode && _configuration.InstructionSummaryOperation != null)
            {
                // Either the configuration-wide PurgeOutput flag or the operation's own flag
                // removes earlier instruction summary files. This runs on every call, before the
                // new file name is chosen, so once old files are gone a %c% counter starts again
                // at 0000.
                if (_configuration.PurgeOutput || _configuration.InstructionSummaryOperation.PurgeOutput)
                    PurgeInstructionSummaryFiles();

                // The name is built after the purge so the counter probe sees the cleaned folder.
                string filePath = BuildOutputFilePath(_configuration.InstructionSummaryOperation.FileName);
                InstructionSummaryWriter writer = new InstructionSummaryWriter(_configuration.InstructionSummaryOperation, filePath);
                WriteHeader(writer);
                return writer;
            }

            throw new InvalidOperationException("Attempting to write instruction summary when not in configured test mode.");
        }

        public OutputSummaryWriter CreateOutputSummaryWriter()
        {
            if (_inTestMode && _configuration.OutputSummaryOperation != null)
            {
                // For the output summary the purge also removes the CRI_, Page_ and RichText_ PNG
                // images, along with files matching the summary name and the XML results name.
                if (_configuration.PurgeOutput || _configuration.OutputSummaryOperation.PurgeOutput)
                    PurgeOutputSummaryFiles();

                string filePath = BuildOutputFilePath(_configuration.OutputSummaryOperation.FileName);
                OutputSummaryWriter writer = new OutputSummaryWriter(_configuration.OutputSummaryOperation, filePath);
                WriteHeader(writer);
                return writer;
            }

            throw new InvalidOperationException("Attempting to write output summary when not in configured test mode.");
        }

        public ITestInstrumentationWriter CreateInstrumentationSummaryWriter()
        {
            if (_inTestMode && _configuration.InstrumentationSummaryOperation != null)
            {
                // Same purge rule for the instrumentation summary; only files matching its own
                // file name pattern are removed.
                if (_configuration.PurgeOutput || _configuration.InstrumentationSummaryOperation.PurgeOutput)
                    PurgeInstrumentationSummaryFiles();

                string filePath = BuildOutputFilePath(_configuration.InstrumentationSummaryOperation.FileName);
                InstrumentationSummaryWriter writer = new InstrumentationSummaryWriter(_configuration.InstrumentationSummaryOperation, filePath);
                WriteHeader(writer);
                // The concrete writer is handed back through ITestInstrumentationWriter, the
                // return type of this method.
                return writer;
            }

            throw new InvalidOperationException("Attempting to write instrumentation summary when not in configured test mode.");
        }

        /// <summary>
        /// Gets a default delivery definition for the configured command.
        /// </summary>
        public DeliveryDefinition GetReportDeliveryDefinition()
        {
            // Passes the configured scheme name or report path to the default delivery definition
            // generator; with no command configured the value passed is whatever CommandString
            // holds, which may be null or empty.
            return DeliveryDefinitionManagerBC.GenerateDefaultDeliveryDefinition(true, ConfiguredCommand);
        }

        /// <summary>
        /// Indicates if there is a field value override.
        /// </summary>
        public bool TryGetFieldOverride(string fieldName, string dataSetName, out string value)
        {
            // value starts as null, so a false result always leaves it null.
            value = null;
            // Short-circuit order: outside test mode, or with no overrides, the dictionary lookup
            // is never reached. The configuration tries an exact field and data set match before a
            // field-only entry.
            return _inTestMode && _configuration.HasFieldOverrides && _configuration.TryGetFieldOverride(fieldName, dataSetName, out value);
        }

        private bool TryPurgeOutput(ref string errors)
        {
            // Only the configuration-wide flag is handled here; per-operation flags are handled
            // each time a writer is created.
            if (_configuration.PurgeOutput)
            {
                try
                {
                    // The first file that cannot be listed or deleted throws and stops the purge;
                    // files already deleted stay deleted.
                    PurgeAll();
                }
                catch (Exception ex)
                {
                    // Keeps any earlier load message and separates it with a newline. For example
                    // an existing "X" becomes "X", a newline, the purge heading, a newline and the
                    // exception text.
                    if (!string.IsNullOrEmpty(errors))
                        errors = errors + Environment.NewLine;
                    errors = errors + "Files in the output folder could not be deleted:" + Environment.NewLine + ex.Message;
                    return false;
                }
            }

            return true;
        }

        private void PurgeAll()
        {
            // Directory.GetFiles without a pattern lists only the files directly in OutputPath, so
            // subfolders and their contents are left alone.
            foreach (string file in Directory.GetFiles(_configuration.OutputPath))
            {
                File.Delete(file);
            }
        }

        private void PurgeInstructionSummaryFiles()
        {
            // The name goes through the wildcard builder, so "InstructionSummary_%c%.xml" becomes
            // the pattern "InstructionSummary_*.xml". Only the file-name part is passed on,
            // because PurgeMatchingFiles always searches OutputPath.
            string filePath = BuildWildCardOutputFilePath(_configuration.InstructionSummaryOperation.FileName);
            PurgeMatchingFiles(Path.GetFileName(filePath));
        }

        private void PurgeOutputSummaryFiles()
        {
            string filePath;
            // The fixed image patterns come first, then the summary file pattern, then the XML
            // results file pattern.
            foreach (string pattern in _configuration.OutputSummaryOperation.GetPurgePatterns())
            {
                PurgeMatchingFiles(pattern);
            }

            filePath = BuildWildCardOutputFilePath(_configuration.OutputSummaryOperation.FileName);
            PurgeMatchingFiles(Path.GetFileName(filePath));
            // The XML results name is purged even when WriteXmlResults is false. With the default
            // name there are no tokens, so only the exact file "XmlResults.xml" matches.
            filePath = BuildWildCardOutputFilePath(_configuration.OutputSummaryOperation.XmlResultsFileName);
            PurgeMatchingFiles(Path.GetFileName(filePath));
        }

        private void PurgeInstrumentationSummaryFiles()
        {
            string filePath = BuildWildCardOutputFilePath(_configuration.InstrumentationSummaryOperation.FileName);
            PurgeMatchingFiles(Path.GetFileName(filePath));
        }

        /// <summary>
        /// Unlike PurgeAll, every failure is swallowed. A file that cannot be deleted is skipped
        /// and the loop goes on, and a missing folder or a rejected pattern ends the purge quietly,
        /// so writer creation carries on either way.
        /// </summary>
        private void PurgeMatchingFiles(string pattern)
        {
            try
            {
                foreach (string file in Directory.GetFiles(_configuration.OutputPath, pattern))
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        private string BuildOutputFilePath(string fileName)
        {
            // Path.Combine returns fileName unchanged when it is rooted, so an absolute FileName
            // bypasses OutputPath.
            string result = Path.Combine(_configuration.OutputPath, fileName);
            // Only a name with no extension gets .xml: "Summary.txt" keeps its extension, while
            // "Summary" becomes "Summary.xml".
            if (!Path.HasExtension(result))
                result = Path.ChangeExtension(result, "xml");
            // Passing null as the fixed date makes each call use the current time for %d%. %c%
            // becomes the first number from 0000 whose file does not exist yet.
            result = ResultWriter.DoFileNameSubstitutions(result, null);
            return result;
        }

        private string BuildWildCardOutputFilePath(string fileName)
        {
            // Same path rules as BuildOutputFilePath, but the tokens become * so the result can
            // serve as a Directory.GetFiles search pattern.
            string result = Path.Combine(_configuration.OutputPath, fileName);
            if (!Path.HasExtension(result))
                result = Path.ChangeExtension(result, "xml");
            result = ResultWriter.DoWildCardSubstitutions(result);
            return result;
        }

        private void WriteHeader(ResultWriter resultWriter)
        {
            // The Create method that opened the writer never returns it when the header fails,
            // so the writer is closed here.
            try
            {
                WriteFileHeader(resultWriter);
            }
            catch
            {
                resultWriter.Dispose();
                throw;
            }
        }

        private void WriteFileHeader(ResultWriter resultWriter)
        {
            // The header is written only when IncludeHeader is set. A file-loaded configuration
            // defaults it to false unless the attribute says true, and a descriptor passes its own
            // value.
            if (_configuration.IncludeHeader)
            {
                // The FileHeader element closes when the using block disposes the
                // ContainerElement, so every child written below lands inside it, and inside the
                // root element the writer opened.
                using (resultWriter.CreateContainerElement("FileHeader"))
                {
                    resultWriter.WriteStringElement("CreatedBy", LoggedInUserHelper.FullName);
                    resultWriter.WriteStringElement("CreatedOn", DateTime.Now.ToString("u"));
                    // The suite version comes from the product information singleton and is
                    // written with its own ToString form.
                    resultWriter.WriteStringElement("ReportingVersion", LormeNixProductInformation.Instance.SuiteVersion.ToString());
                    // The inner configuration read supplies the first argument of the outer read,
                    // and the outer result is parsed as a SQL Server connection string. Only its
                    // DataSource and InitialCatalog are written. A parse or read failure
                    // propagates to WriteHeader, which disposes the writer and rethrows.
                    SqlConnectionStringBuilder connectionBuilder = new SqlConnectionStringBuilder(ConfigLibrary.ReadLormenixINIConfigData(ConfigLibrary.ReadLormenixINIConfigData("Configuration", "Current"), "DBDefault"));
                    // The database version comes from SysInfoManagerBC using the default data
                    // context, so writing a header needs that data context to be reachable.
                    SysInfo sysInfo = SysInfoManagerBC.GetSysInfo(DataContextBuilder.DefaultContext);
                    resultWriter.WriteStringElement("ServerName", connectionBuilder.DataSource);
                    resultWriter.WriteStringElement("DatabaseName", connectionBuilder.InitialCatalog);
                    resultWriter.WriteStringElement("DatabaseVersion", sysInfo.DBVersion.ToString());
                    // Name and Comment are left out when empty. For a file-loaded configuration
                    // Name defaults to the configuration file path unless a Name attribute
                    // replaced it.
                    resultWriter.WriteNonEmptyStringElement("ConfigurationName", _configuration.Name);
                    resultWriter.WriteNonEmptyStringElement("ConfigurationComment", _configuration.Comment);
                }
            }
        }

        #endregion Methods

        #region class members

        // This is a class that holds the contents from a configuration file.
        public class TestConfiguration
        {
            /// <summary>
            /// Holds one parsed test configuration. CreateFromFile builds it by walking a
            /// TestConfiguration XML element and its EnvironmentOverrides, FieldOverrides,
            /// Operations and Command children, and CreateFromDescriptor builds it from values that
            /// are already prepared. Parsing keeps going after an error so that every problem is
            /// collected in one StringBuilder, one message per line, and both factories return null
            /// when any problem was found. The constants below are the exact, case-sensitive
            /// element and attribute names matched during parsing.
            /// </summary>
            internal const string TestConfigurationTag = "TestConfiguration";

            internal const string NameAttributeTag = "Name";
            internal const string CommentAttributeTag = "Comment";
            internal const string EnabledAttributeTag = "Enabled";

            internal const string OutputPathAttributeTag = "OutputPath";
            internal const string PurgeOutputAttributeTag = "PurgeOutput";
            internal const string IncludeHeaderAttributeTag = "IncludeHeader";

            internal const string EnvironmentOverridesTag = "EnvironmentOverrides";
            internal const string ExecutionTimeTag = "ExecutionTime";
            internal const string NowDateTimeTag = "NowDateTime";
            internal const string SeatIdOverrideTag = "SeatId";
            internal const string OverrideAttributeTag = "Override";
            internal const string ValueAttributeTag = "Value";

            internal const string FieldOverridesTag = "FieldOverrides";
            internal const string FieldOverrideTag = "FieldOverride";
            internal const string FieldNameAttributeTag = "FieldName";
            internal const string DataSetAttributeTag = "DataSet";

            internal const string OperationsTag = "Operations";
            internal const string FileNameAttributeTag = "FileName";

            internal const string DataProviderKeysAttributeTag = "DataProviderKeys";
            /// <summary>
            /// Compared case-insensitively, so "all", "ALL" and "All" each select every data
            /// provider.
            /// </summary>
            private const string DataProviderKeySelectionAll = "All";

            /// <summary>
            /// An OutputPath equal to this exact token keeps the documents folder instead of being
            /// resolved as a path.
            /// </summary>
            private const string UserFolderToken = "%UserFolder%";
            
            internal const string CommandTag = "Command";
            internal const string CommandSchemeAttributeTag = "Scheme";
            internal const string CommandReportAttributeTag = "Report";
            internal const string CommandContextAttributeTag = "Context";
            internal const string CommandExitAttributeTag = "Exit";

            internal const string ParameterTag = "Parameter";
            internal const string ParameterNameAttributeTag = "Name";
            internal const string ParameterValueAttributeTag = "Value";

            /// <summary>
            /// Set to true at the start of file parsing and then overwritten by any Enabled
            /// attribute. For a descriptor it becomes true only when CheckData finds no recorded
            /// errors.
            /// </summary>
            private bool _isEnabled;
            private string _name;
            private string _comment;
            private string _outputPath;
            private bool _purgeOutput;
            private bool _includeHeader;
            private DateTime? _executionTime;
            private DateTime? _nowOverride;
            private string _seatIdOverride;
            /// <summary>
            /// Keys come from FieldOverride.MakeKey, so one field can have a data-set-specific
            /// entry and a general entry side by side.
            /// </summary>
            private Dictionary<string, FieldOverride> _fieldOverrides;
            private DataProviderSummaryOperation _dataProviderSummaryOperation;
            private ContextManagerSummaryOperation _contextManagerSummaryOperation;
            private OutputSummaryOperation _outputSummaryOperation;
            private InstructionSummaryOperation _instructionSummaryOperation;
            private InstrumentationSummaryOperation _instrumentationSummaryOperation;
            /// <summary>
            /// Marks that a Command element or a descriptor command was seen. It is used to reject
            /// a second Command element and to require a command string when summaries are
            /// requested.
            /// </summary>
            private bool _isCommandDefined;
            private bool _commandIsScheme;
            private string _commandString;
            private string _contextString;
            private bool _exitAfterCommand;
            /// <summary>
            /// Null until the first parameter is added. Order follows the file or descriptor, and
            /// repeated names are kept.
            /// </summary>
            private List<CommandParameter> _commandParameters;

            #region Class listeners

            /// <summary>
            /// Creates a TestConfiguration from the specified file.
            /// </summary>
            /// <param name="configurationFile">The full path to the configuration file.</param>
            /// <param name="errors">Errors encountered while reading the file.</param>
            /// <returns>The newly constructed TestConfiguration or null if a problem was encountered.</returns>
            internal static TestConfiguration CreateFromFile(string configurationFile, out string errors)
            {
                // The parameterless constructor leaves the fields for file parsing to fill; on
                // failure the partly filled object is dropped and only the error text survives.
                TestConfiguration result = new TestConfiguration();

                if (result.TryLoadFromFile(configurationFile, out errors))
                    return result;

                return null;
            }

            /// <summary>
            /// Creates a TestConfiguration from the specified configuration descriptor.
            /// </summary>
            /// <param name="configurationDescriptor">Object describing how to configure the test.</param>
            /// <param name="errors">Errors encountered while constructing the object.</param>
            /// <returns>The newly constructed TestConfiguration or null if a problem was encountered.</returns>
            public static TestConfiguration CreateFromDescriptor(TestConfigurationDescriptor configurationDescriptor, out string errors)
            {
                // All descriptor problems collect in this builder, so one call can report several
                // at once.
                StringBuilder errorBuilder = new StringBuilder();

                TestConfiguration result = new TestConfiguration(configurationDescriptor.Name, configurationDescriptor.Comment,
                                                                 configurationDescriptor.OutputPath, configurationDescriptor.PurgeOutput, configurationDescriptor.IncludeHeader);

                // Null overrides are stored as null, so the time properties fall back to
                // DateTime.Now and HasSeatId stays false.
                result.AddOverrideValues(configurationDescriptor.NowOverride, configurationDescriptor.ExecutionTime, configurationDescriptor.SeatIdOverride);
                if (configurationDescriptor.FieldOverrides != null)
                {
                    // Tuple order is field name, value, data set name. A repeated field and data
                    // set pair is reported as an error.
                    foreach (Tuple<string, string, string> tuple in configurationDescriptor.FieldOverrides)
                        result.AddFieldOverride(tuple.Item1, tuple.Item2, tuple.Item3, errorBuilder);
                }

                // Unlike file loading, a descriptor must always carry a command. A missing one is
                // recorded, but processing continues so that other errors are reported too.
                if (string.IsNullOrEmpty(configurationDescriptor.CommandString))
                    AddLineToErrors(errorBuilder, "TestConfigurationDescriptor must include a command");
                else
                    result.AddCommand(configurationDescriptor.CommandString, configurationDescriptor.CommandIsScheme, configurationDescriptor.ContextString, configurationDescriptor.ExitAfterCommand, errorBuilder);

                // Parameters are added in enumeration order; an empty name is reported and
                // skipped, and the remaining pairs are still processed.
                if (configurationDescriptor.CommandParameters != null)
                {
                    foreach (KeyValuePair<string, string> kvp in configurationDescriptor.CommandParameters)
                        result.AddCommandParameter(kvp.Key, kvp.Value, errorBuilder);
                }

                // Only enabled summaries get an operation object. The descriptor path never
                // creates data provider or context manager summary operations, so those stay null
                // and their ...Wanted properties report false.
                if (configurationDescriptor.InstructionSummaryEnabled)
                {
                    result.AddInstructionSummaryOperation(configurationDescriptor.InstructionSummaryFileName, configurationDescriptor.InstructionSummaryPurgeOutput);
                }               

                if (configurationDescriptor.InstrumentationSummaryEnabled)
                {
                    result.AddInstrumentationSummaryOperation(configurationDescriptor.InstrumentationSummaryFileName, configurationDescriptor.InstrumentationSummaryPurgeOutput,
                        configurationDescriptor.InstrumentationSummaryIncludeElapsed, configurationDescriptor.InstrumentationSummaryIncludeTimeStamp, 
                        configurationDescriptor.InstrumentationSummaryIncludeLowLevel, configurationDescriptor.InstrumentationSummaryIncludeReportEngineErrors);
                }

                // The output summary options are passed through in the constructor's parameter
                // order; the file names go through MakeFileName there.
                if (configurationDescriptor.OutputSummaryEnabled)
                {
                    result.AddOutputSummaryOperation(configurationDescriptor.OutputSummaryFileName, configurationDescriptor.OutputSummaryPurgeOutput,
                                                     configurationDescriptor.OutputSummaryIncludeSource, configurationDescriptor.OutputSummaryIncludeImageBytes, configurationDescriptor.OutputSummaryWritePageImages, 
                                                     configurationDescriptor.OutputSummaryWriteCriImages, configurationDescriptor.OutputSummaryWriteRichTextImages, configurationDescriptor.OutputSummaryHiResPageImages,
                                                     configurationDescriptor.OutputSummaryIncludeDateInImageFileNames, configurationDescriptor.OutputSummaryUseElementMode,
                                                     configurationDescriptor.OutputSummaryWriteXmlResults, configurationDescriptor.OutputSummaryXmlResultsFileName);
                }

                // CheckData resolves the output path and sets IsEnabled according to whether any
                // error was recorded, so a descriptor configuration is enabled exactly when it is
                // valid.
                if (result.CheckData(errorBuilder))
                {
                    // An empty string rather than null; TryPurgeOutput treats both as "no earlier
                    // message".
                    errors = string.Empty;
                    return result;
                }

                errors = errorBuilder.ToString();

                return null;
            }

            #endregion Class listeners

            #region Construction

            /// <summary>
            /// The true value set here is replaced during file parsing, because
            /// TryProcessConfigurationElement resets IncludeHeader to false before it reads
            /// attributes.
            /// </summary>
            private TestConfiguration()
            {
                _includeHeader = true;
            }

            /// <summary>
            /// The descriptor constructor leaves IsEnabled false until CheckData runs and finds no
            /// errors.
            /// </summary>
            private TestConfiguration(string name, string comment, string outputPath, bool purgeOutput, bool includeHeader)
            {
                _name = name;
                _comment = comment;
                _outputPath = outputPath;
                _purgeOutput = purgeOutput;
                _includeHeader = includeHeader;
            }
            #endregion Construction

            #region Properties
            /// <summary>
            /// Is testing enabled or not?
            /// </summary>
            public bool IsEnabled { get { return _isEnabled; } }

            /// <summary>
            /// Gets the name of this configuration.
            /// </summary>
            public string Name { get { return _name; } }

            /// <summary>
            /// Gets the comment associated with this configuration.
            /// </summary>
            public string Comment { get { return _comment; } }

            /// <summary>
            /// Gets the output path.
            /// </summary>
            /// <remarks>
            /// This is where all of the summary files will get written.
            /// </remarks>
            public string OutputPath { get { return _outputPath; } }

            /// <summary>
            /// Should we purge the output path before processing?
            /// </summary>
            /// <remarks>
            /// All files in the output path will be deleted if this is true before the configuration is put into affect.
            /// </remarks>
            public bool PurgeOutput { get { return _purgeOutput; } }

            /// <summary>
            /// Should the XML result files include a header block?
            /// </summary>
            public bool IncludeHeader { get { return _includeHeader; } }

            /// <summary>
            /// Gets the ExecutionTime override value.
            /// </summary>
            public DateTime? ExecutionTime { get { return _executionTime; } }

            /// <summary>
            /// Gets the NowDateTime override value.
            /// </summary>
            public DateTime? NowOverride { get { return _nowOverride; } }

            /// <summary>
            /// Gets the SeatId override value.
            /// </summary>
            public string SeatIdOverride { get { return _seatIdOverride; } }

            /// <summary>
            /// Are there any field value overrides?
            /// </summary>
            public bool HasFieldOverrides { get { return (_fieldOverrides == null ? 0 : _fieldOverrides.Count) > 0; } }

            /// <summary>
            /// Gets the object controlling the DataProviderSummary operation.
            /// </summary>
            public DataProviderSummaryOperation DataProviderSummaryOperation { get { return _dataProviderSummaryOperation; } }

            /// <summary>
            /// Gets the object controlling the ContextManagerSummary operation.
            /// </summary>
            public ContextManagerSummaryOperation ContextManagerSummaryOperation { get { return _contextManagerSummaryOperation; } }

            /// <summary>
            /// Gets the object controlling instruction summary operation.
            /// </summary>
            public InstructionSummaryOperation InstructionSummaryOperation { get { return _instructionSummaryOperation; } }

            /// <summary>
            /// Gets the object controlling output summary operation.
            /// </summary>
            public OutputSummaryOperation OutputSummaryOperation { get { return _outputSummaryOperation; } }

            /// <summary>
            /// Gets the object controlling instrumentation summary operation.
            /// </summary>
            public InstrumentationSummaryOperation InstrumentationSummaryOperation { get { return _instrumentationSummaryOperation; } }

            /// <summary>
            /// Gets the optional scheme name or report path
            /// </summary>
            public string CommandString { get { return _commandString; } }

            /// <summary>
            /// True if command string is a scheme name.
            /// </summary>
            public bool CommandIsScheme { get { return _commandIsScheme; } }

            /// <summary>
            /// Internal; TestManager exposes it as ConfiguredContext. It is an empty string for a
            /// file-loaded command that has no Context attribute.
            /// </summary>
            internal string ContextString { get { return _contextString; } }

            /// <summary>
            /// Should the application exit after executing the command?
            /// </summary>
            public bool ExitAfterCommand { get { return _exitAfterCommand; } }

            /// <summary>
            /// True if the command appears with parameters.
            /// </summary>
            public bool HasCommandParameters { get { return (_commandParameters == null ? 0 : _commandParameters.Count) > 0; } }

            /// <summary>
            /// Gets the list of command parameters defined in the test configuration file.
            /// </summary>
            public IEnumerable<CommandParameter> CommandParameters { get { return _commandParameters; } }

            #endregion Properties

            #region Methods

            private bool CheckData(StringBuilder errorBuilder)
            {
                // An empty path, or the exact user-folder token, selects the documents folder; any
                // other value is resolved by PathHelper against the program folder.
                if (string.IsNullOrEmpty(_outputPath) || _outputPath == UserFolderToken)
                {
                    _outputPath = PathHelper.DocumentsFolder;
                }
                else
                {
                    _outputPath = PathHelper.ResolveProgramFolderRelativePath(_outputPath);
                }
                // A missing directory is created; an error is recorded only when the directory
                // neither exists nor can be created.
                if (!PathHelper.CheckDirectory(_outputPath) && !PathHelper.TryCreateDirectory(_outputPath))
                    AddLineToErrors(errorBuilder, "Test output path '{0}' cannot be created", _outputPath);

                // The test is on the builder's length, so any earlier message, such as a duplicate
                // field override or a missing command, also disables the configuration, not just
                // this method's own path check.
                _isEnabled = errorBuilder.Length == 0;
                return _isEnabled;
            }

            private void AddOverrideValues(DateTime? nowOverride, DateTime? executionTime, string seatIdOverride)
            {
                _nowOverride = nowOverride;
                _executionTime = executionTime;
                _seatIdOverride = seatIdOverride;
            }

            private void AddFieldOverride(string fieldName, string value, string dataSetName, StringBuilder errorBuilder)
            {
                // A null or empty field name is reported and nothing is stored for that tuple.
                if (string.IsNullOrEmpty(fieldName))
                {
                    AddLineToErrors(errorBuilder, "The field name must be specified for a FieldOverride.");
                    return;
                }

                // The dictionary is created on first use, so HasFieldOverrides stays false when
                // the descriptor has no valid overrides.
                if (_fieldOverrides == null)
                    _fieldOverrides = new Dictionary<string, FieldOverride>();

                FieldOverride added = new FieldOverride(fieldName, value, dataSetName);
                // Duplicates are found by key. ("Total", "Orders") given twice produces
                // "Orders~Total" both times, so the second is reported and the first value is
                // kept.
                if (_fieldOverrides.ContainsKey(added.Key))
                {
                    AddLineToErrors(errorBuilder, "The FieldOverride '{0}' is specified more than once.", added.Key);
                    return;
                }
                _fieldOverrides.Add(added.Key, added);
            }

            private void AddCommand(string commandString, bool commandIsScheme, string contextString, bool exitAfterCommand, StringBuilder errorBuilder)
            {
                // The values are stored even when the command string is empty, but
                // _isCommandDefined is set only for a non-empty one.
                if (string.IsNullOrEmpty(commandString))
                    AddLineToErrors(errorBuilder, "The command string must be the name of the report or scheme to process.");
                else
                    _isCommandDefined = true;

                _commandString = commandString;
                _commandIsScheme = commandIsScheme;
                _contextString = contextString;
                _exitAfterCommand = exitAfterCommand;
            }

            private void AddCommandParameter(string parameterName, string value, StringBuilder errorBuilder)
            {
                // A null or empty parameter name is reported and the parameter is skipped.
                if (string.IsNullOrEmpty(parameterName))
                {
                    AddLineToErrors(errorBuilder, "The parameter name must be specified for a CommandParameter.");
                    return;
                }

                if (_commandParameters == null)
                    _commandParameters = new List<CommandParameter>();

                // No duplicate check: two parameters with the same name are both kept, in the
                // order given.
                _commandParameters.Add(new CommandParameter(parameterName, value));
            }

            private void AddInstructionSummaryOperation(string fileName, bool purgeOutput)
            {
                // The operation constructors used by the descriptor path mark the operation
                // enabled and pass the file name through MakeFileName, so an empty name falls back
                // to the default.
                _instructionSummaryOperation = new InstructionSummaryOperation(fileName, purgeOutput);
            }
            
            private void AddInstrumentationSummaryOperation(string fileName, bool purgeOutput, bool includeElapsed, bool includeTimeStamp,
                                                            bool includeLowLevel, bool includeReportEngineErrors)
            {
                // Argument order matters: includeElapsed comes before includeTimeStamp, matching
                // the constructor's parameters.
                _instrumentationSummaryOperation = new InstrumentationSummaryOperation(fileName, purgeOutput, includeElapsed, includeTimeStamp, includeLowLevel, includeReportEngineErrors);
            }

            private void AddOutputSummaryOperation(string fileName, bool purgeOutput, bool includeSource, bool includeImageBytes, bool writePageImages, bool writeCriImages,
                                                   bool writeRichTextImages, bool hiResPageImages, bool includeDateInImageFileNames, bool useElementMode,
                                                   bool writeXmlResults, string xmlResultsFileName)
            {
                _outputSummaryOperation = new OutputSummaryOperation(fileName, purgeOutput, includeSource, includeImageBytes, writePageImages, writeCriImages, 
                                                                      writeRichTextImages, hiResPageImages, includeDateInImageFileNames,
                                                                      useElementMode, writeXmlResults, xmlResultsFileName);
            }

            internal static bool TryGetBooleanValue(XmlAttribute attribute, StringBuilder errorBuilder, out bool value)
            {
                // bool.TryParse accepts "true" and "false" in any letter case; values such as "1",
                // "yes" or an empty string fail. On failure the out target, often a field, is set
                // to false, and the recorded error makes the enclosing load fail.
                if (!bool.TryParse(attribute.Value, out value))
                {
                    AddLineToErrors(errorBuilder, "Invalid boolean value '{0}' for attribute '{1}' in node '{2}'", 
                                    attribute.Value, attribute.LocalName, attribute.OwnerElement.LocalName);
                    return false;
                }

                return true;
            }

            internal static void AddLineToErrors(StringBuilder errorBuilder, string format, params string[] values)
            {
                // A newline is added only between messages, so the final text has no leading or
                // trailing line break.
                if (errorBuilder.Length > 0)
                    errorBuilder.AppendLine();
                // The values fill the {0}, {1} and {2} placeholders; braces inside a value are
                // inserted literally, because only the format string is parsed.
                errorBuilder.AppendFormat(format, values);
            }

            internal static void AddUnexpectedAttributeLineToErrors(StringBuilder errorBuilder, XmlAttribute attribute)
            {
                AddLineToErrors(errorBuilder, "Unexpected attribute '{0}' in node '{1}'", attribute.LocalName, attribute.OwnerElement.LocalName);
            }

            internal static bool DecodeDataProvidersValue(XmlAttribute attribute, StringBuilder errorBuilder, List<string> dataProviderKeys)
            {
                bool result = true;
                string value = attribute.Value;
                // "All" in any case selects every provider. Otherwise the value is a
                // comma-separated list of keys.
                if (string.Compare(value, DataProviderKeySelectionAll, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // An empty list is how "All" is stored; the DataProviderKeys properties treat
                    // an empty list as every provider.
                    dataProviderKeys.Clear();
                }
                else
                {
                    // Split on commas with empty entries removed. Keys are not trimmed, so "A, B"
                    // yields "A" and " B", while ",," yields no keys and is reported as a missing
                    // list.
                    string[] keys = value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    if (keys.Length > 0)
                    {
                        foreach (string key in keys)
                        {
                            dataProviderKeys.Add(key);
                        }
                    }
                    else
                    {
                        AddLineToErrors(errorBuilder, "Missing data provider list in '{0}' attribute in '{1}' element.", attribute.LocalName, attribute.OwnerElement.LocalName);
                        result = false;
                    }
                }

                return result;
            }

            /// <summary>
            /// Indicates if there is a field value override.
            /// </summary>
            /// <param name="fieldName">Name of the field.</param>
            /// <param name="dataSetName">Name of the data set.</param>
            /// <param name="value">The override value is returned here.</param>
            /// <returns>True if there is an override.</returns>
            internal bool TryGetFieldOverride(string fieldName, string dataSetName, out string value)
            {
                // value starts as null so every false return leaves it null.
                value = null;

                // With no overrides the method returns false at once. Example: with the keys
                // "Total" and "Orders~Total", ("Total", "Orders") returns the specific value,
                // ("Total", "Items") falls back to "Total", and ("Count", "Orders") returns false.
                if (HasFieldOverrides)
                {
                    // first see if there's an exact match
                    string key = FieldOverride.MakeKey(fieldName, dataSetName);
                    FieldOverride fieldOverride;
                    if (_fieldOverrides.TryGetValue(key, out fieldOverride))
                    {
                        value = fieldOverride.Value;
                        return true;
                    }

                    // then check for the general case that could match all data sets.
                    key = FieldOverride.MakeKey(fieldName, null);
                    // When dataSetName is already empty, this key equals the first one, so the
                    // second lookup repeats a lookup that already missed.
                    if (_fieldOverrides.TryGetValue(key, out fieldOverride))
                    {
                        value = fieldOverride.Value;
                        return true;
                    }
                }

                return false;
            }

            #endregion Methods

            #region Configuration Loading

            private bool TryLoadFromFile(string configurationFile, out string errors)
            {
                StringBuilder errorBuilder = new StringBuilder();
                try
                {
                    // The file path serves as the default name; a Name attribute replaces it.
                    _name = configurationFile;
                    XmlDocument document = new XmlDocument();
                    // PreserveWhitespace keeps whitespace text nodes in the tree, which is why
                    // each child loop below skips nodes that are not elements.
                    document.PreserveWhitespace = true;
                    // With no resolver, loading does not fetch external DTDs or external entities.
                    document.XmlResolver = null;

                    // A missing file or malformed XML throws here, and the catch below turns the
                    // exception message into the error text.
                    document.Load(configurationFile);

                    bool result = true;
                    // GetElementsByTagName searches the whole document, so the TestConfiguration
                    // element need not be the root; only the first one found is used.
                    XmlNodeList nodeList = document.GetElementsByTagName(TestConfigurationTag);
                    if (nodeList.Count <= 0)
                    {
                        AddLineToErrors(errorBuilder, "Missing configuration data element: {0}", TestConfigurationTag);
                        result = false;
                    }
                    else
                    {
                        XmlNode configNode = nodeList[0];
                        // Attributes are read first, so their defaults are in place before child
                        // elements are processed. Once any step fails, result stays false, but
                        // every child is still visited so that all errors are reported.
                        result = TryProcessConfigurationElement(configNode, errorBuilder);

                        foreach (XmlNode childNode in configNode.ChildNodes)
                        {
                            if (childNode.NodeType == XmlNodeType.Element)
                                result &= TryProcessChildElement(childNode, errorBuilder);
                        }

                        // A Command element with neither Scheme nor Report is an error only when a
                        // summary that needs a command is enabled; a file-loaded operation counts
                        // as enabled unless its Enabled attribute is false. A file with no Command
                        // element at all passes this check.
                        if (_isCommandDefined && string.IsNullOrEmpty(_commandString)
                            && ((_instructionSummaryOperation?.IsEnabled ?? false) || (_outputSummaryOperation?.IsEnabled ?? false) || (_instrumentationSummaryOperation?.IsEnabled ?? false)))
                        {
                            AddLineToErrors(errorBuilder, "A command must include either a Scheme or a Report attribute when an instruction, output or instrumentation summary has been requested.");
                            result = false;
                        }
                    }

                    if (result)
                    {
                        errors = null;
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception ends parsing, including the one Dictionary.Add throws for a
                    // repeated field override key; messages gathered before it stay ahead of the
                    // exception text.
                    errorBuilder.AppendLine(ex.Message);
                }

                // errors carries every collected message; the false return makes CreateFromFile
                // discard the object.
                errors = errorBuilder.ToString();
                return false;
            }

            private bool TryProcessConfigurationElement(XmlNode node, StringBuilder errorBuilder)
            {
                // Defaults for a file-loaded configuration: empty comment, enabled, documents
                // folder, no purge, no header. The attributes below may override them in any
                // order.
                _comment = string.Empty;
                _isEnabled = true;
                _outputPath = PathHelper.DocumentsFolder;
                _purgeOutput = false;
                _includeHeader = false;

                bool result = true;
                foreach (XmlAttribute attribute in node.Attributes)
                {
                    switch (attribute.LocalName)
                    {
                        case NameAttributeTag:
                            _name = attribute.Value;
                            break;

                        case CommentAttributeTag:
                            _comment = attribute.Value;
                            break;

                        case OutputPathAttributeTag:
                            // Any value other than the exact token is resolved against the program
                            // folder; the token keeps the documents folder already set above.
                            if (attribute.Value != UserFolderToken)
                            {
                                _outputPath = PathHelper.ResolveProgramFolderRelativePath(attribute.Value);
                            }
                            // The folder is checked and created while parsing, so loading a file
                            // can create a directory even when a later part of the file fails.
                            if (!PathHelper.CheckDirectory(_outputPath) && !PathHelper.TryCreateDirectory(_outputPath))
                            {
                                // The message shows the attribute value as written, not the
                                // resolved path.
                                AddLineToErrors(errorBuilder, "Test output path '{0}' in node '{1}' cannot be created", attribute.Value, node.LocalName);
                                result = false;
                            }
                            break;

                        case EnabledAttributeTag:
                            result &= TryGetBooleanValue(attribute, errorBuilder, out _isEnabled);
                            break;

                        case PurgeOutputAttributeTag:
                            result &= TryGetBooleanValue(attribute, errorBuilder, out _purgeOutput);
                            break;

                        case IncludeHeaderAttributeTag:
                            result &= TryGetBooleanValue(attribute, errorBuilder, out _includeHeader);
                            break;

                        // Attribute names are matched exactly, so a lower-case "enabled" is
                        // reported as unexpected and fails the load.
                        default:
                            AddUnexpectedAttributeLineToErrors(errorBuilder, attribute);
                            result = false;
                            break;
                    }
                }

                return result;
            }

            private bool TryProcessChildElement(XmlNode node, StringBuilder errorBuilder)
            {
                bool result = true;
                // An unknown child element fails the load; the caller still goes on to visit later
                // siblings, so their errors are reported too.
                switch (node.Name)
                {
                    case EnvironmentOverridesTag:
                        return TryProcessEnvironmentOverrides(node, errorBuilder);

                    case FieldOverridesTag:
                        return TryProcessFieldOverrides(node, errorBuilder);

                    case OperationsTag:
                        return TryProcessOperations(node, errorBuilder);

                    case CommandTag:
                        return TryProcessCommandDefinition(node, errorBuilder);

                    default:
                        result = false;
                        AddLineToErrors(errorBuilder, "Unexpected configuration element {0}", node.Name);
                        break;
                }

                return result;
            }

            private bool TryProcessEnvironmentOverrides(XmlNode environmentOverridesNode, StringBuilder errorBuilder)
            {
                bool result = true;
                // Repeated override elements are allowed; each one writes the same field, so the
                // last one read wins.
                foreach (XmlNode node in environmentOverridesNode.ChildNodes)
                {
                    if (node.NodeType == XmlNodeType.Element)
                    {
                        switch (node.LocalName)
                        {
                            case ExecutionTimeTag:
                                // The field itself is the out target, so an Override="false"
                                // element sets any earlier ExecutionTime value to null.
                                result &= TryGetDateTimeValue(node, errorBuilder, out _executionTime);
                                break;

                            case NowDateTimeTag:
                                result &= TryGetDateTimeValue(node, errorBuilder, out _nowOverride);
                                break;

                            case SeatIdOverrideTag:
                                // A missing Value, or one that is empty or whitespace, is
                                // reported; Override="false" sets the seat id field to null.
                                result &= TryGetSeatIdValue(node, errorBuilder, out _seatIdOverride);
                                break;

                            default:
                                result = false;
                                AddLineToErrors(errorBuilder, "Unexpected EnvironmentOverrides element {0}", node.LocalName);
                                break;
                        }
                    }
                }

                return result;
            }

            private bool TryProcessFieldOverrides(XmlNode fieldOverridesNode, StringBuilder errorBuilder)
            {
                bool result = true;
                // A new dictionary is created for each FieldOverrides element, so a second
                // FieldOverrides element discards the entries of the first.
                _fieldOverrides = new Dictionary<string, FieldOverride>();
                foreach (XmlNode node in fieldOverridesNode.ChildNodes)
                {
                    if (node.NodeType == XmlNodeType.Element)
                    {
                        if (node.LocalName == FieldOverrideTag)
                        {
                            result &= TryProcessFieldOverride(node, errorBuilder);
                        }
                        else
                        {
                            result = false;
                            AddLineToErrors(errorBuilder, "Unexpected FieldOverrides element {0}", node.LocalName);
                            // The break leaves the loop, so FieldOverride elements after an
                            // unexpected one are not read.
                            break;
                        }
                    }
                }

                return result;
            }

            private bool TryProcessFieldOverride(XmlNode fieldOverrideNode, StringBuilder errorBuilder)
            {
                bool result = true;

                // Override defaults to true. Override="false" turns the element into a no-op: the
                // name and value checks are skipped and nothing is stored.
                bool doOverride = true;
                bool hasValue = false;
                string value = null;
                string fieldName = null;
                string dataSetName = null;

                foreach (XmlAttribute attribute in fieldOverrideNode.Attributes)
                {
                    switch (attribute.LocalName)
                    {
                        case FieldNameAttributeTag:
                            fieldName = attribute.Value;
                            break;

                        case ValueAttributeTag:
                            value = attribute.Value;
                            // hasValue separates a missing Value attribute from Value="", which is
                            // a valid empty override.
                            hasValue = true;
                            break;

                        case DataSetAttributeTag:
                            dataSetName = attribute.Value;
                            break;

                        case OverrideAttributeTag:
                            result &= TryGetBooleanValue(attribute, errorBuilder, out doOverride);
                            break;

                        default:
                            AddUnexpectedAttributeLineToErrors(errorBuilder, attribute);
                            result = false;
                            break;
                    }
                }

                if (doOverride)
                {
                    // Here a whitespace-only FieldName counts as missing; a missing Value is
                    // checked only when the name is present, so one element reports at most one of
                    // the two.
                    if (string.IsNullOrWhiteSpace(fieldName))
                    {
                        AddLineToErrors(errorBuilder, "The '{0}' attribute in node '{1}' must be supplied", FieldNameAttributeTag, fieldOverrideNode.LocalName);
                        result = false;
                    }
                    else if (!hasValue)
                    {
                        AddLineToErrors(errorBuilder, "Missing '{0}' attribute in node '{1}'", ValueAttributeTag, fieldOverrideNode.LocalName);
                        result = false;
                    }

                    // result also carries failures from unexpected attributes or a bad Override
                    // value, so any problem in the element keeps it from being stored.
                    if (result)
                    {
                        FieldOverride added = new FieldOverride(fieldName, value, dataSetName);
                        // Dictionary.Add throws on a repeated key, for example two FieldOverride
                        // elements for "Total" with no DataSet; the exception ends the whole load
                        // through TryLoadFromFile's catch.
                        _fieldOverrides.Add(added.Key, added);
                    }
                }

                return result;
            }

            private bool TryProcessOperations(XmlNode operationsNode, StringBuilder errorBuilder)
            {
                bool result = true;
                // Each operation element replaces any earlier one of the same kind. A failed parse
                // stores null for that kind and fails the load.
                foreach (XmlNode node in operationsNode.ChildNodes)
                {
                    if (node.NodeType == XmlNodeType.Element)
                    {
                        switch (node.LocalName)
                        {
                            case DataProviderSummaryOperation.RootTag:
                                _dataProviderSummaryOperation = DataProviderSummaryOperation.CreateFromNode(node, errorBuilder);
                                // A null result means the operation's own parser has already
                                // recorded its error in the builder.
                                result &= _dataProviderSummaryOperation != null;
                                break;

                            case ContextManagerSummaryOperation.RootTag:
                                _contextManagerSummaryOperation = ContextManagerSummaryOperation.CreateFromNode(node, errorBuilder);
                                result &= _contextManagerSummaryOperation != null;
                                break;

                            case InstructionSummaryOperation.RootTag:
                                _instructionSummaryOperation = InstructionSummaryOperation.CreateFromNode(node, errorBuilder);
                                result &= _instructionSummaryOperation != null;
                                break;

                            case OutputSummaryOperation.RootTag:
                                _outputSummaryOperation = OutputSummaryOperation.CreateFromNode(node, errorBuilder);
                                result &= _outputSummaryOperation != null;
                                break;

                            case InstrumentationSummaryOperation.RootTag:
                                _instrumentationSummaryOperation = InstrumentationSummaryOperation.CreateFromNode(node, errorBuilder);
                                result &= _instrumentationSummaryOperation != null;
                                break;

                            default:
                                result = false;
                                AddLineToErrors(errorBuilder, "Unexpected Operations element {0}", node.LocalName);
                                break;
                        }
                    }
                }

                return result;
            }

            private bool TryProcessCommandDefinition(XmlNode commandNode, StringBuilder errorBuilder)
            {

                // A second Command element is rejected before its attributes are read, and its
                // parameters are not stored.
                if (_isCommandDefined)
                {
                    AddLineToErrors(errorBuilder, "A test configuration cannot have more than one command element");
                    return false;
                }

                // Defaults for a Command element: empty command and context, and exit after the
                // command runs.
                _isCommandDefined = true;
                bool result = true;
                _commandString = string.Empty;
                _contextString = string.Empty;
                _exitAfterCommand = true;

                foreach (XmlAttribute attribute in commandNode.Attributes)
                {
                    switch (attribute.LocalName)
                    {
                        case CommandSchemeAttributeTag:
                            // Whichever of Scheme and Report comes first fills the command and
                            // sets its kind, and the other then reports a conflict. An empty first
                            // value leaves the command empty, so the second one still takes
                            // effect.
                            if (string.IsNullOrEmpty(_commandString))
                            {
                                _commandString = attribute.Value;
                                _commandIsScheme = true;
                            }
                            else
                            {
                                AddLineToErrors(errorBuilder, "A command cannot have both a Report and a Scheme attribute");
                                result = false;
                            }
                            break;

                        case CommandReportAttributeTag:
                            if (string.IsNullOrEmpty(_commandString))
                            {
                                _commandString = attribute.Value;
                                _commandIsScheme = false;
                            }
                            else
                            {
                                AddLineToErrors(errorBuilder, "A command cannot have both a Scheme and a Report attribute");
                                result = false;
                            }
                            break;

                        case CommandContextAttributeTag:
                            _contextString = attribute.Value;
                            break;

                        case CommandExitAttributeTag:
                            result &= TryGetBooleanValue(attribute, errorBuilder, out _exitAfterCommand);
                            break;

                        default:
                            AddUnexpectedAttributeLineToErrors(errorBuilder, attribute);
                            result = false;
                            break;
                    }
                }

                foreach (XmlNode node in commandNode.ChildNodes)
                {
                    if (node.NodeType == XmlNodeType.Element)
                    {
                        if (node.LocalName == ParameterTag)
                        {
                            // The list is created before each Parameter is parsed, because
                            // TryGetCommandParameter adds to it directly.
                            if (_commandParameters == null)
                                _commandParameters = new List<CommandParameter>();

                            result &= TryGetCommandParameter(node, errorBuilder);
                        }
                        else
                        {
                            result = false;
                            AddLineToErrors(errorBuilder, "Unexpected Command child element {0}", node.LocalName);
                            // As with FieldOverrides, an unexpected child ends the loop, so later
                            // Parameter elements are skipped.
                            break;
                        }
                    }
                }

                return result;
            }

            private bool TryGetCommandParameter(XmlNode commandParameterNode, StringBuilder errorBuilder)
            {
                bool result = true;
                // Same rules as a field override: Override="false" skips the element, a missing or
                // whitespace Name or a missing Value is an error, and Value="" is allowed.
                bool doOverride = true;
                bool hasValue = false;
                string value = null;
                string parameterName = null;

                foreach (XmlAttribute attribute in commandParameterNode.Attributes)
                {
                    switch (attribute.LocalName)
                    {
                        case ParameterNameAttributeTag:
                            parameterName = attribute.Value;
                            break;

                        case ParameterValueAttributeTag:
                            value = attribute.Value;
                            hasValue = true;
                            break;

                        case OverrideAttributeTag:
                            result &= TryGetBooleanValue(attribute, errorBuilder, out doOverride);
                            break;

                        default:
                            AddUnexpectedAttributeLineToErrors(errorBuilder, attribute);
                            result = false;
                            break;
                    }
                }

                if (doOverride)
                {
                    if (string.IsNullOrWhiteSpace(parameterName))
                    {
                        AddLineToErrors(errorBuilder, "The '{0}' attribute in node '{1}' must be supplied", ParameterNameAttributeTag, commandParameterNode.LocalName);
                        result = false;
                    }
                    else if (!hasValue)
                    {
                        AddLineToErrors(errorBuilder, "Missing '{0}' attribute in node '{1}'", ParameterValueAttributeTag, commandParameterNode.LocalName);
                        result = false;
                    }

                    if (result)
                    {
                        // No duplicate check: two parameters with the same name are both kept, in
                        // document order.
                        _commandParameters.Add(new CommandParameter(parameterName, value));
                    }
                }

                return result;
            }

            private bool TryGetDateTimeValue(XmlNode node, StringBuilder errorBuilder, out DateTime? dateOverride)
            {
                bool result = true;
                bool doOverride = true;
                bool hasDateValue = false;
                DateTime? dateValue = null;

                foreach (XmlAttribute attribute in node.Attributes)
                {
                    switch (attribute.LocalName)
                    {
                        case ValueAttributeTag:
                            // DateTime.TryParse uses the current culture, so the accepted formats
                            // depend on the machine's settings; a value with no time part gives
                            // midnight.
                            if (DateTime.TryParse(attribute.Value, out DateTime tryDate))
                            {
                                dateValue = tryDate;
                            }
                            else
                            {
                                AddLineToErrors(errorBuilder, "Invalid DateTime value '{0}' for attribute '{1}' in node '{2}'",
                                                attribute.Value, attribute.LocalName, node.Name);
                                result = false;
                            }

                            // hasDateValue is set even when parsing fails, so an invalid value
                            // produces only the parse error and not a missing-value error as well.
                            hasDateValue = true;
                            break;

                        case OverrideAttributeTag:
                            result &= TryGetBooleanValue(attribute, errorBuilder, out doOverride);
                            break;

                        default:
                            AddUnexpectedAttributeLineToErrors(errorBuilder, attribute);
                            result = false;
                            break;
                    }
                }

                // With Override="false" the out value is null whatever Value said, which clears
                // the field it targets. Otherwise the parsed value is stored, or null after a
                // failed parse.
                if (doOverride)
                {
                    dateOverride = dateValue;
                    if (!hasDateValue)
                    {
                        AddLineToErrors(errorBuilder, "Missing '{0}' attribute in node '{1}'", ValueAttributeTag, node.LocalName);
                        result = false;
                    }
                }
                else
                {
                    dateOverride = null;
                }

                return result;
            }

            private bool TryGetSeatIdValue(XmlNode node, StringBuilder errorBuilder, out string seatIdOverride)
            {
                bool result = true;
                bool doOverride = true;
                bool hasValue = false;
                string value = null;

                foreach (XmlAttribute attribute in node.Attributes)
                {
                    switch (attribute.LocalName)
                    {
                        case ValueAttributeTag:
                            value = attribute.Value;
                            hasValue = true;
                            break;

                        case OverrideAttributeTag:
                            result &= TryGetBooleanValue(attribute, errorBuilder, out doOverride);
                            break;

                        default:
                            AddUnexpectedAttributeLineToErrors(errorBuilder, attribute);
                            result = false;
                            break;
                    }
                }

                if (doOverride)
                {
                    seatIdOverride = value;
                    // Unlike a field override, an empty or whitespace Value is rejected for the
                    // seat id; the value is still written to the field before the error is
                    // recorded, but the load then fails.
                    if (!hasValue)
                    {
                        AddLineToErrors(errorBuilder, "Missing '{0}' attribute in node '{1}'", ValueAttributeTag, node.LocalName);
                        result = false;
                    }
                    else if (string.IsNullOrWhiteSpace(value))
                    {
                        AddLineToErrors(errorBuilder, "The '{0}' attribute in node '{1}' cannot be white space", ValueAttributeTag, node.LocalName);
                        result = false;
                    }
                }
                else
                {
                    seatIdOverride = null;
                }

                return result;
            }

            #endregion Configuration Loading
        }

        /// <summary>
        /// Class describing controls to use when creating an xml document that controls data provider summary operation.
        /// </summary>
        public class DataProviderSummaryOperation : BaseSummaryOperation
        {
            /// <summary>
            /// Element name under Operations that selects this operation; TryProcessOperations
            /// matches it exactly.
            /// </summary>
            internal const string RootTag = "WriteDataProviderSummary";

            /// <summary>
            /// Empty until a DataProviderKeys attribute adds keys; empty means every provider.
            /// </summary>
            private List<string> _dataProviderKeys;

            #region Class Listeners

            /// <summary>
            /// Returns null when any attribute was invalid; the messages are already in the builder
            /// by then.
            /// </summary>
            internal static DataProviderSummaryOperation CreateFromNode(XmlNode node, StringBuilder errorBuilder)
            {
                DataProviderSummaryOperation result = new DataProviderSummaryOperation();
                if (result.TryLoadFromNode(node, errorBuilder))
                    return result;

                return null;
            }

            #endregion Class Listeners

            #region Construction

            /// <summary>
            /// The default name "DataProviderSummary.xml" is used as given, without MakeFileName.
            /// IsEnabled starts true in the base.
            /// </summary>
            private DataProviderSummaryOperation()
                : base(RootTag, "DataProviderSummary.xml")
            {
                _dataProviderKeys = new List<string>();
            }

            #endregion Construction

            #region Properties

            /// <summary>
            /// Gets a list of data provider keys to summarize.
            /// </summary>
            /// <remarks>
            /// If this list is empty (the default), then all data providers will be summarized.
            /// </remarks>
            public List<string> DataProviderKeys { get { return _dataProviderKeys; } }

            #endregion Properties

            #region Methods

            private bool TryLoadFromNode(XmlNode node, StringBuilder errorBuilder)
            {
                bool result = true;
                foreach (XmlAttribute attribute in node.Attributes)
                {
                    switch (attribute.LocalName)
                    {
                        // Only the keys attribute is handled here. Enabled and FileName go to the
                        // base, and the base reports any other attribute as unexpected.
                        case TestConfiguration.DataProviderKeysAttributeTag:
                            result &= TestConfiguration.DecodeDataProvidersValue(attribute, errorBuilder, _dataProviderKeys);
                            break;

                        default:
                            result &= ProcessBaseAttribute(attribute, errorBuilder);
                            break;
                    }
                }

                return result;
            }
            #endregion Methods
        }

        /// <summary>
        /// A class that controls the writing of a Result XML file.
        /// </summary>
        public class DataProviderSummaryWriter : ResultWriter
        {
            /// <summary>
            /// Name of the root element wrapped around everything written to a data provider
            /// summary file.
            /// </summary>
            private const string RootElementName = "DataProviderSummary";

            #region Class Listeners

            internal DataProviderSummaryWriter(DataProviderSummaryOperation operation, string filePath)
                : base(operation, filePath)
            {
                // The root start tag is written as soon as the file opens, so everything written
                // afterwards, including the FileHeader, nests inside it.
                XmlWriter.WriteStartElement(RootElementName);
            }

            #endregion Class Listeners

            #region Properties

            /// <summary>
            /// Properties for operation control.
            /// </summary>
            public DataProviderSummaryOperation Operation { get { return _operation as DataProviderSummaryOperation; } }

            #endregion Properties

            #region Methods

            /// <summary>
            /// Dispose of managed resources by flushing out to the file.
            /// </summary>
            protected override void DisposeOfManagedResources()
            {
                // close open element
                XmlWriter.WriteEndElement();

                // The end tag must be written before the base closes the XmlTextWriter; after
                // Close no more output is possible.
                base.DisposeOfManagedResources();
            }

            #endregion Methods
        }

        /// <summary>
        /// Class describing controls to use when creating an xml document that controls context manager summary operation.
        /// </summary>
        public class ContextManagerSummaryOperation : BaseSummaryOperation
        {
            /// <summary>
            /// Matched under Operations like the data provider tag; parsing and defaults mirror
            /// DataProviderSummaryOperation, with a separate key list and default file name.
            /// </summary>
            internal const string RootTag = "WriteContextManagerSummary";

            private List<string> _dataProviderKeys;

            #region Class Listeners

            internal static ContextManagerSummaryOperation CreateFromNode(XmlNode node, StringBuilder errorBuilder)
            {
                ContextManagerSummaryOperation result = new ContextManagerSummaryOperation();
                if (result.TryLoadFromNode(node, errorBuilder))
                    return result;

                return null;
            }

            #endregion Class Listeners

            #region Construction

            private ContextManagerSummaryOperation()
                : base(RootTag, "ContextManagerSummary.xml")
            {
                // A separate list, so context manager keys never mix with data provider keys.
                _dataProviderKeys = new List<string>();
            }

            #endregion Construction

            #region Properties

            /// <summary>
            /// Gets a list of data provider keys to summarize.
            /// </summary>
            /// <remarks>
            /// If this list is empty (the default), then all data providers will be summarized.
            /// </remarks>
            public List<string> DataProviderKeys { get { return _dataProviderKeys; } }

            #endregion Properties

            #region Methods

            private bool TryLoadFromNode(XmlNode node, StringBuilder errorBuilder)
            {
                bool result = true;
                foreach (XmlAttribute attribute in node.Attributes)
                {
                    switch (attribute.LocalName)
                    {
                        case TestConfiguration.DataProviderKeysAttributeTag:
                            // "All" clears this list; otherwise the comma-separated keys are
                            // appended.
                            result &= TestConfiguration.DecodeDataProvidersValue(attribute, errorBuilder, _dataProviderKeys);
                            break;

                        default:
                            result &= ProcessBaseAttribute(attribute, errorBuilder);
                            break;
                    }
                }

                return result;
            }
            #endregion Methods
        }

        /// <summary>
        /// A class that controls the writing of a Result XML file.
        /// </summary>
        public class ContextManagerSummaryWriter : ResultWriter
        {
            /// <summary>
            /// Root element for context manager summary files.
            /// </summary>
            private const string RootElementName = "ContextManagerSummary";

            #region Class Listeners

            internal ContextManagerSummaryWriter(ContextManagerSummaryOperation operation, string filePath)
                : base(operation, filePath)
            {
                // Opened with the file so that the header and all content nest inside it.
                XmlWriter.WriteStartElement(RootElementName);
            }

            #endregion Class Listeners

            #region Properties

            /// <summary>
            /// Properties for operation control.
            /// </summary>
            public ContextManagerSummaryOperation Operation { get { return _operation as ContextManagerSummaryOperation; } }

            #endregion Properties

            #region Methods

            /// <summary>
            /// Dispose of managed resources by flushing out to the file.
            /// </summary>
            protected override void DisposeOfManagedResources()
            {
                // close open element
                XmlWriter.WriteEndElement();

                // Closes the root element before the base flushes and closes the file.
                base.DisposeOfManagedResources();
            }

            #endregion Methods
        }

        /// <summary>
        /// Class describing controls to use when creating an xml document that controls instruction summary operation.
        /// </summary>
        public class InstructionSummaryOperation : BaseSummaryOperation
        {
            /// <summary>
            /// Element name under Operations for the instruction summary.
            /// </summary>
            internal const string RootTag = "WriteInstructionSummary";

            /// <summary>
            /// Per-operation purge flag, separate from the configuration-wide PurgeOutput; either
            /// one triggers a purge in CreateInstructionSummaryWriter.
            /// </summary>
            private bool _purgeOutput;

            #region Class Listeners

            internal static InstructionSummaryOperation CreateFromNode(XmlNode node, StringBuilder errorBuilder)
            {
                InstructionSummaryOperation result = new InstructionSummaryOperation();
                if (result.TryLoadFromNode(node, errorBuilder))
                    return result;

                return null;
            }

            #endregion Class Listeners

            #region Construction

            /// <summary>
            /// Used by file parsing; the default name is "InstructionSummary.xml", and the base
            /// starts the operation enabled.
            /// </summary>
            private InstructionSummaryOperation()
                : base(RootTag, MakeFileName())
            {
                _purgeOutput = false;
            }

            /// <summary>
            /// Used by the descriptor path; an empty fileName falls back to the default name, and
            /// invalid characters may be replaced by PathHelper.
            /// </summary>
            internal InstructionSummaryOperation(string fileName, bool purgeOutput)
                : base(RootTag, MakeFileName(fileName))
            {
                IsEnabled = true;
                _purgeOutput = purgeOutput;
            }

            #endregion Construction

            #region Properties

            /// <summary>
            /// Gets whether to purge output files.
            /// </summary>
            public bool PurgeOutput { get { return _purgeOutput; } }

            #endregion Properties

            #region Methods

            private bool TryLoadFromNode(XmlNode node, StringBuilder errorBuilder)
            {
                bool result = true;
                foreach (XmlAttribute attribute in node.Attributes)
                {
                    switch (attribute.LocalName)
                    {
                        case TestConfiguration.PurgeOutputAttributeTag:
                            // PurgeOutput is handled here because only some operation kinds have
                            // their own purge flag; Enabled and FileName still go to the base.
                            result &= TestConfiguration.TryGetBooleanValue(attribute, errorBuilder, out _purgeOutput);
                            break;

                        default:
                            result &= ProcessBaseAttribute(attribute, errorBuilder);
                            break;
                    }
                }

                return result;
            }

            /// <summary>
            /// Wraps the base helper with this operation's default: null or "" gives
            /// "InstructionSummary.xml".
            /// </summary>
            private static string MakeFileName(string baseFileName = null)
            {
                return MakeFileName(baseFileName, "InstructionSummary.xml");
            }

            #endregion Methods
        }

        /// <summary>
        /// A class that controls the writing of a Result XML file.
        /// </summary>
        public class InstructionSummaryWriter : ResultWriter
        {
            /// <summary>
            /// Root element for instruction summary files.
            /// </summary>
            private const string RootElementName = "InstructionSummary";

            #region Class Listeners

            internal InstructionSummaryWriter(InstructionSummaryOperation operation, string filePath)
                : base(operation, filePath)
            {
                // Written at construction so that all content and the header land inside it.
                XmlWriter.WriteStartElement(RootElementName);
            }

            #endregion Class Listeners

            #region Properties

            /// <summary>
            /// Properties for operation control.
            /// </summary>
            public InstructionSummaryOperation Operation { get { return _operation as InstructionSummaryOperation; } }

            #endregion Properties

            #region Methods

            /// <summary>
            /// Dispose of managed resources by flushing out to the file.
            /// </summary>
            protected override void DisposeOfManagedResources()
            {
                // close open element
                XmlWriter.WriteEndElement();

                // Ends the root element, then lets the base close the file.
                base.DisposeOfManagedResources();
            }

            #endregion Methods
        }

        /// <summary>
        /// Class describing controls to use when creating an xml document that controls output summary operation.
        /// </summary>
        public class OutputSummaryOperation : BaseSummaryOperation, ITestOutputSummaryOptions
        {
            /// <summary>
            /// Element name under Operations for the output summary; the attribute names below are
            /// this operation's own options.
            /// </summary>
            internal const string RootTag = "WriteOutputSummary";
            private const string IncludeSourceAttributeTag = "IncludeSource";
            private const string IncludeImageBytesAttributeTag = "IncludeImageBytes";
            private const string WriteCriImagesAttributeTag = "WriteCriImages";
            private const string WritePageImagesAttributeTag = "WritePageImages";
            private const string HiResPageImagesAttributeTag = "HiResPageImages";
            private const string WriteRichTextImagesAttributeTag = "WriteRichTextImages";
            private const string IncludeDateInImageFileNamesAttributeTag = "IncludeDateInImageFileNames";
            private const string WriteXmlResultsAttributeTag = "WriteXmlResults";
            private const string XmlResultsFileNameAttributeTag = "XmlResultsFileName";
            private const string UseElementModeAttributeTag = "UseElementMode";

            /// <summary>
            /// Per-operation purge flag; combined with the configuration-wide flag by
            /// CreateOutputSummaryWriter.
            /// </summary>
            private bool _purgeOutput;
            private bool _includeSource;
            private bool _includeImageBytes;
            private bool _writeCriImages;
            private bool _writePageImages;
            private bool _hiResPageImages;
            private bool _writeRichTextImages;
            private bool _includeDateInImageFileNames;
            private bool _writeXmlResults;
            private string _xmlResultsFileName;
            private bool _useElementMode;

            #region Class Listeners

            internal static OutputSummaryOperation CreateFromNode(XmlNode node, StringBuilder errorBuilder)
            {
                OutputSummaryOperation result = new OutputSummaryOperation();
                if (result.TryLoadFromNode(node, errorBuilder))
                    return result;

                return null;
            }

            #endregion Class Listeners

            #region Construction

            /// <summary>
            /// Defaults for a file-loaded output summary: source and CRI, page and rich text images
            /// on; image bytes, high-resolution pages, dates in image names and XML results off;
            /// element mode on.
            /// </summary>
            private OutputSummaryOperation()
    : base(RootTag, MakeFileName())
            {
                _purgeOutput = false;
                _includeSource = true;
                _includeImageBytes = false;
                _writeCriImages = true;
                _writePageImages = true;
                _hiResPageImages = false;
                _writeRichTextImages = true;
                _includeDateInImageFileNames = false;
                _writeXmlResults = false;
                // The XML results name defaults to "XmlResults.xml" even while writing XML results
                // is off.
                _xmlResultsFileName = MakeXmlResultsFilename();
                _useElementMode = true;
            }

            /// <summary>
            /// Constructor. 
            /// </summary>
            /// <param name="fileName">File name.</param>
            /// <param name="purgeOutput">True to purge output folder.</param>
            /// <param name="includeSource">True to include source object.</param>
            /// <param name="includeImageBytes">True to include image bytes in result.</param>
            /// <param name="writePageImages">True to write page images.</param>
            /// <param name="writeCriImages">True to write cri images.</param>
            /// <param name="writeRichTextImages">True to write rich text images.</param>
            /// <param name="hiResPageImages">True to write high resolution page images.</param>
            /// <param name="includeDateInImageFileNames">True to include date in image file names.</param>
            /// <param name="useElementMode">True to use element mode.</param>
            /// <param name="writeXmlResults">True to write XML results.</param>
            /// <param name="xmlResultsFileName">XML results file name.</param>
            public OutputSummaryOperation(string fileName, bool purgeOutput, bool includeSource, bool includeImageBytes,
                                          bool writePageImages, bool writeCriImages, bool writeRichTextImages, bool hiResPageImages, bool includeDateInImageFileNames,
                                          bool useElementMode, bool writeXmlResults, string xmlResultsFileName)
                : base(RootTag, MakeFileName(fileName))
            {
                // Operations built by the descriptor path are always enabled. Their file names go
                // through MakeFileName, so empty names fall back to "OutputSummary.xml" and
                // "XmlResults.xml".
                IsEnabled = true;

                _purgeOutput = purgeOutput;
                _includeSource = includeSource;
                _includeImageBytes = includeImageBytes;
                _writePageImages = writePageImages;
                _writeCriImages = writeCriImages;
                _writeRichTextImages = writeRichTextImages;
                _hiResPageImages = hiResPageImages;
                _includeDateInImageFileNames = includeDateInImageFileNames;
                _useElementMode = useElementMode;
                _writeXmlResults = writeXmlResults;
                _xmlResultsFileName = MakeXmlResultsFilename(xmlResultsFileName);
            }

            #endregion Construction

            #region Properties

            /// <summary>
            /// Gets whether to include schema object source.
            /// </summary>
            public bool IncludeSource { get { return _includeSource; } }

            /// <summary>
            /// Gets whether to include image bytes in XML.
            /// </summary>
            public bool IncludeImageBytes { get { return _includeImageBytes; } }

            /// <summary>
            /// Gets whether to write CRI images.
            /// </summary>
            public bool WriteCriImages { get { return _writeCriImages; } }

            public bool WritePageImages { get { return _writePageImages; } }

            public bool HiResPageImages { get { return _hiResPageImages; } }
            public bool WriteRichTextImages { get { return _writeRichTextImages; } }

            public bool IncludeDateInImageFileNames { get { return _includeDateInImageFileNames; } }

            /// <summary>
            /// Gets whether to purge output files.
            /// </summary>
            public bool PurgeOutput { get { return _purgeOutput; } }

            /// <summary>
            /// Gets whether to write XML results.
            /// </summary>
            public bool WriteXmlResults { get { return _writeXmlResults; } }

            /// <summary>
            /// Gets output name name for XML results file;
            /// </summary>
            public string XmlResultsFileName { get { return _xmlResultsFileName; } }

            /// <summary>
            /// Gets whether to use element mode.
            /// </summary>
            public bool UseElementMode { get { return _useElementMode; } }

            #endregion Properties

            #region Methods

            /// <summary>
            /// Returns the writer's fixed list of image file patterns, which
            /// PurgeOutputSummaryFiles deletes before the summary name patterns.
            /// </summary>
            internal IEnumerable<string> GetPurgePatterns()
            {
                return OutputSummaryWriter.GetPurgePatterns();
            }

            private bool TryLoadFromNode(XmlNode node, StringBuilder errorBuilder)
            {
                bool result = true;
                foreach (XmlAttribute attribute in node.Attributes)
                {
                    switch (attribute.LocalName)
                    {
                        case TestConfiguration.PurgeOutputAttributeTag:
                            result &= TestConfiguration.TryGetBooleanValue(attribute, errorBuilder, out _purgeOutput);
                            break;

                        case IncludeSourceAttributeTag:
                            result &= TestConfiguration.TryGetBooleanValue(attribute, errorBuilder, out _includeSource);
                            break;

                        case IncludeImageBytesAttributeTag:
                            result &= TestConfiguration.TryGetBooleanValue(attribute, errorBuilder, out _includeImageBytes);
                            break;

                        case WriteCriImagesAttributeTag:
                            result &= TestConfiguration.TryGetBooleanValue(attribute, errorBuilder, out _writeCriImages);
                            break;

                        case WritePageImagesAttributeTag:
                            result &= TestConfiguration.TryGetBooleanValue(attribute, errorBuilder, out _writePageImages);
                            break;

                        case HiResPageImagesAttributeTag:
                            result &= TestConfiguration.TryGetBooleanValue(attribute, errorBuilder, out _hiResPageImages);
                            break;
                        case WriteRichTextImagesAttributeTag:
                            result &= TestConfiguration.TryGetBooleanValue(attribute, errorBuilder, out _writeRichTextImages);
                            break;

                        case IncludeDateInImageFileNamesAttributeTag:
                            result &= TestConfiguration.TryGetBooleanValue(attribute, errorBuilder, out _includeDateInImageFileNames);
                            break;

                        case WriteXmlResultsAttributeTag:
                            result &= TestConfiguration.TryGetBooleanValue(attribute, errorBuilder, out _writeXmlResults);
                            break;

                        case XmlResultsFileNameAttributeTag:
                            // The attribute value is stored as written; unlike the descriptor path
                            // it does not pass through MakeFileName, so an empty value stays
                            // empty.
                            _xmlResultsFileName = attribute.Value;
                            break;

                        case UseElementModeAttributeTag:
                            result &= TestConfiguration.TryGetBooleanValue(attribute, errorBuilder, out _useElementMode);
                            break;

                        default:
                            // Enabled and FileName are handled by the base, and any other name is
                            // reported there as unexpected.
                            result &= ProcessBaseAttribute(attribute, errorBuilder);
                            break;
                    }
                }

                return result;
            }

            /// <summary>
            /// null or "" gives "OutputSummary.xml"; other names may have invalid characters
            /// replaced.
            /// </summary>
            private static string MakeFileName(string baseFileName = null)
            {
                return MakeFileName(baseFileName, "OutputSummary.xml");
            }

            /// <summary>
            /// null or "" gives "XmlResults.xml"; this name is later resolved beside the summary
            /// file by MakeXmlResultsFilePath.
            /// </summary>
            private static string MakeXmlResultsFilename(string baseFileName = null)
            {
                return MakeFileName(baseFileName, "XmlResults.xml");
            }

            #endregion Methods
        }

        /// <summary>
        /// A class that controls the writing of a Result XML file.
        /// </summary>
        public class OutputSummaryWriter : ResultWriter, ITestOutputSummaryWriter
        {
            /// <summary>
            /// Prefixes for the image files this writer names; GetPurgePatterns removes files
            /// starting with the same prefixes.
            /// </summary>
            private const string RootElementName = "OutputSummary";
            private const string CriFileNameRoot = "CRI_";
            private const string PageFileNameRoot = "Page_";
            private const string RichTextFileNameRoot = "RichText_";

            #region Class Listeners

            /// <summary>
            /// Passes UseElementMode to the base, so WriteAttributeOrElement writes child elements
            /// or attributes according to that option; the other writers always use attribute mode.
            /// </summary>
            internal OutputSummaryWriter(OutputSummaryOperation operation, string filePath)
                : base(operation, filePath, operation.UseElementMode)
            {
                XmlWriter.WriteStartElement(RootElementName);
            }

            #endregion Class Listeners

            #region Properties

            /// <summary>
            /// Properties for operation control.
            /// </summary>
            public OutputSummaryOperation Operation { get { return _operation as OutputSummaryOperation; } }


            /// <summary>
            /// The operation implements ITestOutputSummaryOptions, so this is the same object as
            /// Operation, seen through the interface.
            /// </summary>
            public ITestOutputSummaryOptions Options { get { return _operation as ITestOutputSummaryOptions; } }

            public string MakePageFilePath()
            {
                string fileName;
                // With dates, "Page_%d%_%c%.png" becomes "Page_" plus the writer's timestamp plus
                // the first free counter. Without dates, "Page_%c%.png" becomes "Page_0000.png",
                // then "Page_0001.png" once that file exists.
                if (Operation.IncludeDateInImageFileNames)
                {
                    fileName = string.Format("{0}{1}_{2}.png", PageFileNameRoot, DateTokenLower, CountTokenLower);
                }
                else
                {
                    fileName = string.Format("{0}{1}.png", PageFileNameRoot, CountTokenLower);
                }

                return MakeFilePath(fileName);
            }

            public string MakeCriFilePath(string criName)
            {
                string fileNameFormat;
                if (Operation.IncludeDateInImageFileNames)
                {
                    // Doubled braces survive this first Format as {0}, so the CRI name is inserted
                    // by the second Format: criName "Chart" gives "CRI_Chart_%c%.png", which then
                    // resolves to the first free counter, such as "CRI_Chart_0000.png".
                    fileNameFormat = string.Format("{0}{1}_{{0}}_{2}.png", CriFileNameRoot, DateTokenLower, CountTokenLower);
                }
                else
                {
                    fileNameFormat = string.Format("{0}{{0}}_{1}.png", CriFileNameRoot, CountTokenLower);
                }

                return MakeFilePath(string.Format(fileNameFormat, criName));
            }

            public string MakeRichTextFilePath(string richTextName)
            {
                string fileNameFormat;
                if (Operation.IncludeDateInImageFileNames)
                {
                    // Same two-step formatting as MakeCriFilePath, with the RichText_ prefix.
                    fileNameFormat = string.Format("{0}{1}_{{0}}_{2}.png", RichTextFileNameRoot, DateTokenLower, CountTokenLower);
                }
                else
                {
                    fileNameFormat = string.Format("{0}{{0}}_{1}.png", RichTextFileNameRoot, CountTokenLower);
                }

                return MakeFilePath(string.Format(fileNameFormat, richTextName));
            }

            /// <summary>
            /// Returns null when XML results are off; otherwise the configured name in the summary
            /// file's folder, with its tokens resolved.
            /// </summary>
            public string MakeXmlResultsFilePath()
            {
                if (Operation.WriteXmlResults)
                {
                    return MakeFilePath(Operation.XmlResultsFileName);
                }

                return null;
            }

            #endregion Properties

            /// <summary>
            /// Each pattern matches its prefix followed by any text and .png, so images named with
            /// or without a date are removed alike.
            /// </summary>
            internal static List<string> GetPurgePatterns()
            {
                return new List<string>(2) { "CRI_*.png", "Page_*.png", "RichText_*.png" };
            }

            #region Methods

            /// <summary>
            /// Dispose of managed resources by flushing out to the file.
            /// </summary>
            protected override void DisposeOfManagedResources()
            {
                // close open element
                XmlWriter.WriteEndElement();
                // Ends the root element before the base closes the file.
                base.DisposeOfManagedResources();
            }
            #endregion Methods
        }

        /// <summary>
        /// Class describing controls to use when creating an xml document that controls instrumentation summary operation.
        /// </summary>
        public class InstrumentationSummaryOperation : BaseSummaryOperation, ITestInstrumentationOptions
        {
            /// <summary>
            /// Element name under Operations for the instrumentation summary; the attribute names
            /// below are its own options.
            /// </summary>
            internal const string RootTag = "WriteInstrumentationSummary";
            internal const string IncludeTimeStampAttributeTag = "IncludeTimeStamp";
            internal const string IncludeElapsedAttributeTag = "IncludeElapsed";
            internal const string IncludeLowLevelAttributeTag = "IncludeLowLevel";
            internal const string IncludeReportEngineErrorsAttributeTag = "IncludeReportEngineErrors";

            private bool _purgeOutput;
            private bool _includeTimeStamp;
            private bool _includeElapsed;
            private bool _includeLowLevel;
            private bool _includeReportEngineErrors;

            #region Class Listeners

            internal static InstrumentationSummaryOperation CreateFromNode(XmlNode node, StringBuilder errorBuilder)
            {
                InstrumentationSummaryOperation result = new InstrumentationSummaryOperation();
                if (result.TryLoadFromNode(node, errorBuilder))
                    return result;

                return null;
            }

            #endregion Class Listeners

            #region Construction

            /// <summary>
            /// File-loaded defaults: no timestamps or elapsed times; low-level instrumentation and
            /// report engine errors included.
            /// </summary>
            private InstrumentationSummaryOperation()
                : base(RootTag, MakeFileName())
            {
                _purgeOutput = false;
                _includeTimeStamp = false;
                _includeElapsed = false;
                _includeLowLevel = true;
                _includeReportEngineErrors = true;
            }

            /// <summary>
            /// Used by the descriptor path. The operation is always enabled, and an empty file name
            /// falls back to "InstrumentationSummary.xml". includeElapsed comes before
            /// includeTimeStamp in the parameter list.
            /// </summary>
            public InstrumentationSummaryOperation(string fileName, bool purgeOutput, bool includeElapsed, bool includeTimeStamp,
                                                   bool includeLowLevel, bool includeReportEngineErrors)
                : base(RootTag, MakeFileName(fileName))
            {
                IsEnabled = true;
                _purgeOutput = purgeOutput;
                _includeTimeStamp = includeTimeStamp;
                _includeElapsed = includeElapsed;
                _includeLowLevel = includeLowLevel;
                _includeReportEngineErrors = includeReportEngineErrors;
            }
            #endregion Construction

            #region Properties

            /// <summary>
            /// Gets whether to purge output files.
            /// </summary>
            public bool PurgeOutput { get { return _purgeOutput; } }

            /// <summary>
            /// Gets whether to include time stamp event markers.
            /// </summary>
            public bool IncludeTimeStamp { get { return _includeTimeStamp; } }

            /// <summary>
            /// Gets whether to include start time for scheme interactions.
            /// </summary>
            public bool IncludeElapsed { get { return _includeElapsed; } }

            /// <summary>
            /// Gets whether to include low level instrumentation. 
            /// </summary>
            public bool IncludeLowLevel { get { return _includeLowLevel; } }

            /// <summary>
            /// Gets whether to include instrumentation from the report engine.
            /// </summary>
            public bool IncludeReportEngineErrors { get { return _includeReportEngineErrors; } }

            #endregion Properties

            #region Methods

            private bool TryLoadFromNode(XmlNode node, StringBuilder errorBuilder)
            {
                bool result = true;
                foreach (XmlAttribute attribute in node.Attributes)
                {
                    switch (attribute.LocalName)
                    {
                        case TestConfiguration.PurgeOutputAttributeTag:
                            // Each option is a boolean attribute; a bad value records an error and
                            // makes CreateFromNode return null.
                            result &= TestConfiguration.TryGetBooleanValue(attribute, errorBuilder, out _purgeOutput);
                            break;

                        case IncludeTimeStampAttributeTag:
                            result &= TestConfiguration.TryGetBooleanValue(attribute, errorBuilder, out _includeTimeStamp);
                            break;

                        case IncludeElapsedAttributeTag:
                            result &= TestConfiguration.TryGetBooleanValue(attribute, errorBuilder, out _includeElapsed);
                            break;

                        case IncludeLowLevelAttributeTag:
                            result &= TestConfiguration.TryGetBooleanValue(attribute, errorBuilder, out _includeLowLevel);
                            break;

                        case IncludeReportEngineErrorsAttributeTag:
                            result &= TestConfiguration.TryGetBooleanValue(attribute, errorBuilder, out _includeReportEngineErrors);
                            break;

                        default:
                            result &= ProcessBaseAttribute(attribute, errorBuilder);
                            break;
                    }
                }

                return result;
            }
            /// <summary>
            /// null or "" gives "InstrumentationSummary.xml"; other names may have invalid
            /// characters replaced.
            /// </summary>
            private static string MakeFileName(string baseFileName = null)
            {
                return MakeFileName(baseFileName, "InstrumentationSummary.xml");
            }

            #endregion Methods
        }

        /// <summary>
        /// A class that controls the writing of a Result XML file.
        /// </summary>
        public class InstrumentationSummaryWriter : ResultWriter, ITestInstrumentationWriter
        {
            /// <summary>
            /// Root element for instrumentation summary files.
            /// </summary>
            private const string RootElementName = "InstrumentationSummary";

            #region Class Listeners

            internal InstrumentationSummaryWriter(InstrumentationSummaryOperation operation, string filePath)
                : base(operation, filePath)
            {
                // Written at construction so the header and all instrumentation entries nest
                // inside it.
                XmlWriter.WriteStartElement(RootElementName);
            }

            #endregion Class Listeners

            #region Properties

            /// <summary>
            /// Properties for operation control.
            /// </summary>
            internal InstrumentationSummaryOperation Operation { get { return _operation as InstrumentationSummaryOperation; } }

            /// <summary>
            /// Gets the instrumentation options.
            /// </summary>
            public ITestInstrumentationOptions Options { get { return _operation as ITestInstrumentationOptions; } }

            #endregion Properties

            #region Methods

            /// <summary>
            /// Dispose of managed resources by flushing out to the file.
            /// </summary>
            protected override void DisposeOfManagedResources()
            {
                // close open element
                XmlWriter.WriteEndElement();

                // Ends the root element, then lets the base flush and close the file.
                base.DisposeOfManagedResources();
            }

            #endregion Methods
        }

        /// <summary>
        /// A base class for testing configuration particular to an output summary operation.
        /// </summary>
        public abstract class BaseSummaryOperation
        {
            /// <summary>
            /// Starts true in every operation. File parsing may set it from an Enabled attribute,
            /// and TestManager's ...Wanted properties read it.
            /// </summary>
            private bool _isEnabled;
            private string _rootTag;
            /// <summary>
            /// Starts as the subclass default; a FileName attribute replaces it with the raw value.
            /// </summary>
            private string _fileName;

            #region Construction

            protected BaseSummaryOperation(string rootTag, string defaultFileName)
            {
                _isEnabled = true;
                _rootTag = rootTag;
                _fileName = defaultFileName;
            }

            #endregion Construction

            #region Properties

            /// <summary>
            /// Is this operation enabled?
            /// </summary>
            /// <remarks>
            /// A flag to route control.  You can construct a valid operation, but still not used it.
            /// </remarks>
            public bool IsEnabled { get { return _isEnabled; } protected set { _isEnabled = value; } }

            /// <summary>
            /// Gets the output file to write instructions to.
            /// </summary>
            public string FileName { get { return _fileName; } }

            /// <summary>
            /// The element name this operation was matched on.
            /// </summary>
            internal string RootTagName { get { return _rootTag; } }

            #endregion Properties

            #region Methods

            /// <summary>
            /// Subclasses call this for attributes they do not handle themselves. Only Enabled and
            /// FileName are accepted here, and every other name is reported as unexpected, which is
            /// how unknown attributes on any operation element fail the load.
            /// </summary>
            protected bool ProcessBaseAttribute(XmlAttribute attribute, StringBuilder errorBuilder)
            {
                bool result = true;
                switch (attribute.LocalName)
                {
                    case TestConfiguration.EnabledAttributeTag:
                        result &= TestConfiguration.TryGetBooleanValue(attribute, errorBuilder, out _isEnabled);
                        break;

                    case TestConfiguration.FileNameAttributeTag:
                        // Stored as written, without MakeFileName; the writer path builder later
                        // adds .xml when there is no extension.
                        _fileName = attribute.Value;
                        break;

                    default:
                        TestConfiguration.AddUnexpectedAttributeLineToErrors(errorBuilder, attribute);
                        result = false;
                        break;
                }

                return result;
            }

            protected static string MakeFileName(string baseFileName, string defaultFileName)
            {
                // null or "" returns the default. When PathHelper.ReplaceInvalidFileNameCharacters
                // reports true, its cleaned name is used; otherwise the name is returned as given.
                if (string.IsNullOrEmpty(baseFileName))
                {
                    return defaultFileName;
                }

                if (PathHelper.ReplaceInvalidFileNameCharacters(baseFileName, out string validName))
                {
                    return validName;
                }

                return baseFileName;
            }

            #endregion Methods
        }
        /// <summary>
        /// Base class to write a test result XML file.
        /// </summary>
        public class ResultWriter : BaseDisposable, ITestResultWriter
        {
            #region class members

            /// <summary>
            /// Tokens understood in file names. The upper-case forms are folded to lower case
            /// before substitution, and both forms become * in wildcard patterns.
            /// </summary>
            protected const string DateTokenLower = "%d%";
            protected const string DateTokenUpper = "%D%";
            protected const string CountTokenLower = "%c%";
            protected const string CountTokenUpper = "%C%";

            // this is a reference to the operation, 
            protected BaseSummaryOperation _operation;

            // output file from test configuration.
            private string _outputFile;

            // Date and time of the output file
            private string _fileDate;

            // XmlText writer that actually generates the file...
            private XmlTextWriter _xmlWriter;

            // in element or attribute mode
            private bool _inElementMode;

            #endregion class members

            #region Properties

            /// <summary>
            /// Gets the xml writer for a results file.
            /// </summary>
            internal XmlTextWriter XmlWriter { get { return _xmlWriter; } }

            /// <summary>
            /// Fixed at construction; true only for an output summary writer whose operation asked
            /// for element mode.
            /// </summary>
            public bool InElementMode { get { return _inElementMode; } }

            #endregion Properties

            #region Construction

            /// <summary>
            /// Attribute mode by default; only OutputSummaryWriter uses the three-argument
            /// constructor.
            /// </summary>
            internal ResultWriter(BaseSummaryOperation operation, string filePath)
                : this(operation, filePath, false)
            {
            }
            internal ResultWriter(BaseSummaryOperation operation, string filePath, bool useElementMode)
            {
                _operation = operation;
                _outputFile = filePath;
                // Taken once per writer, so every %d% in files named through MakeFilePath during
                // one writer's life shows the same timestamp; the summary file's own name took its
                // time when BuildOutputFilePath ran.
                _fileDate = DateTime.Now.ToString("yyyyMMdd-HHmmss");
                _inElementMode = useElementMode;

                // XmlTextWriter creates or overwrites the file at filePath at once. Tokens in the
                // path were resolved beforehand, and a %c% counter has already picked a name that
                // did not exist.
                _xmlWriter = new XmlTextWriter(filePath, Encoding.UTF8);
                _xmlWriter.Formatting = Formatting.Indented;
                // Three spaces per nesting level.
                _xmlWriter.Indentation = 3;
            }

            #endregion Construction

            #region Methods

            internal static string DoFileNameSubstitutions(string outputFile, string fixedFileDate)
            {
                // Example: "Sum_%D%.xml" has its upper-case token folded to %d%, which is then
                // replaced by a "yyyyMMdd-HHmmss" timestamp, either the fixed one passed in or the
                // current time.
                if (outputFile.Contains(DateTokenLower) || outputFile.Contains(DateTokenUpper))
                {
                    string dateString;
                    if (string.IsNullOrEmpty(fixedFileDate))
                    {
                        dateString = DateTime.Now.ToString("yyyyMMdd-HHmmss");
                    }
                    else
                    {
                        dateString = fixedFileDate;
                    }

                    outputFile = outputFile.Replace(DateTokenUpper, DateTokenLower);
                    outputFile = outputFile.Replace(DateTokenLower, dateString);
                }

                if (outputFile.Contains(CountTokenLower) || outputFile.Contains(CountTokenUpper))
                {
                    outputFile = outputFile.Replace(CountTokenUpper, CountTokenLower);
                    // The count token becomes a placeholder so each loop pass can rebuild the name
                    // from baseResult.
                    outputFile = outputFile.Replace(CountTokenLower, "%%%%");

                    int counter = 0;
                    string baseResult = outputFile;
                    bool doneWithLoop = false;
                    while (!doneWithLoop)
                    {
                        // Format "0000" pads to four digits: 0 gives "0000" and 42 gives "0042";
                        // past 9999 the number grows to five digits. The loop stops at the first
                        // name with no existing file, so with "Sum_0000.xml" and "Sum_0001.xml"
                        // present the result is "Sum_0002.xml". Every placeholder in the name gets
                        // the same number.
                        outputFile = baseResult.Replace("%%%%", counter.ToString("0000"));
                        doneWithLoop = !(File.Exists(outputFile));
                        counter++;
                    }
                }

                return outputFile;
            }

            internal static string DoWildCardSubstitutions(string outputFile)
            {
                // Both cases of both tokens become *, so "Sum_%D%_%c%.xml" becomes "Sum_*_*.xml"
                // for use with Directory.GetFiles.
                outputFile = outputFile.Replace(DateTokenLower, "*").Replace(DateTokenUpper, "*");
                outputFile = outputFile.Replace(CountTokenLower, "*").Replace(CountTokenUpper, "*");
                return outputFile;
            }

            public IDisposable CreateContainerElement(string elementName)
            {
                // The returned object writes the start tag now and the end tag when disposed; used
                // in a using block, it closes elements in the right order.
                return new ContainerElement(_xmlWriter, elementName);
            }

            //  Attribute Methods

            public void AddAttribute(string attributeName, string value)
            {
                // Attribute methods write onto the most recently opened start tag, so they must
                // come before any child content of that element.
                _xmlWriter.WriteAttributeString(attributeName, value);
            }

            public void AddNonEmptyAttribute(string attributeName, string value)
            {
                // null and "" both skip the attribute.
                if (!string.IsNullOrEmpty(value))
                    _xmlWriter.WriteAttributeString(attributeName, value);
            }

            public void AddAttribute(string attributeName, bool value)
            {
                // bool.ToString writes "True" or "False".
                _xmlWriter.WriteAttributeString(attributeName, value.ToString());
            }

            public void AddTrueAttribute(string attributeName, bool value)
            {
                // Only a true value is written, as "True"; false leaves the attribute out.
                if (value)
                    _xmlWriter.WriteAttributeString(attributeName, value.ToString());
            }

            public void WriteAttributeOrElement(string attributeOrElementName, string value)
            {
                // In element mode the value becomes a child element holding the value; in
                // attribute mode it becomes an attribute on the open tag. Callers make the same
                // calls in both modes.
                if (InElementMode)
                {
                    _xmlWriter.WriteElementString(attributeOrElementName, value);
                    return;
                }

                _xmlWriter.WriteAttributeString(attributeOrElementName, value);
            }
            
            public void WriteNonEmptyAttributeOrElement(string attributeOrElementName, string value)
            {
                // null and "" both skip the value in either mode.
                if (!string.IsNullOrEmpty(value))
                    WriteAttributeOrElement(attributeOrElementName, value);
            }

            public void WriteAttributeOrElement(string attributeOrElementName, bool value)
            {
                WriteAttributeOrElement(attributeOrElementName, value.ToString());
            }

            public void WriteTrueAttributeOrElement(string attributeOrElementName, bool value)
            {
                // Only a true value is written, as "True", in either mode.
                if (value)
                    WriteAttributeOrElement(attributeOrElementName, value.ToString());
            }

            public void AddValue(string value)
            {
                // Writes the value as text content of the element currently open.
                _xmlWriter.WriteValue(value);
            }

            // Element Methods
            public void WriteStringElement(string elementName, string elementValue)
            {
                // Writes a complete element with the value as its text, in either mode.
                _xmlWriter.WriteElementString(elementName, elementValue);
            }

            public void WriteNonEmptyStringElement(string elementName, string elementValue)
            {
                // null and "" both skip the element; WriteFileHeader uses this for the optional
                // Name and Comment.
                if (!string.IsNullOrEmpty(elementValue))
                    _xmlWriter.WriteElementString(elementName, elementValue);
            }

            public void WriteStringElement(string elementName, bool elementValue)
            {
                _xmlWriter.WriteElementString(elementName, elementValue.ToString());
            }

            public string PointsToString(double points)
            {
                // Format "0.#" keeps at most one rounded decimal and drops a zero decimal: 12.34
                // gives "12.3", 12.06 gives "12.1" and 12.0 gives "12". The decimal separator
                // follows the current culture.
                return points.ToString("0.#");
            }

            protected string MakeFilePath(string nameRoot)
            {
                // Places nameRoot in the summary file's folder and resolves its tokens with the
                // writer's fixed timestamp; for example "Page_%c%.png" gives the first unused
                // Page_ name with a four-digit number beside the summary.
                string result = DoFileNameSubstitutions(Path.Combine(Path.GetDirectoryName(_outputFile), nameRoot), _fileDate);
                return result;
            }

            /// <summary>
            /// This object must be disposed to close the output file.
            /// </summary>
            protected override void DisposeOfManagedResources()
            {
                // Close flushes pending output to the file. Subclasses write their root end tag
                // before calling this.
                if (_xmlWriter != null)
                {
                    _xmlWriter.Close();
                    _xmlWriter.Dispose();
                }
            }
            #endregion Methods
        }

        /// <summary>
        /// Helper class to write a container element.
        /// </summary>
        /// <remarks>
        /// The start element is written when this class is constructed.  When this class is disposed,
        /// the end element is written.
        /// </remarks>
        public class ContainerElement : BaseDisposable
        {
            /// <summary>
            /// Shares the ResultWriter's XmlTextWriter without owning it; disposing only ends the
            /// element.
            /// </summary>
            private XmlTextWriter _xmlWriter;

            internal ContainerElement(XmlTextWriter xmlWriter, string elementName)
            {
                _xmlWriter = xmlWriter;
                // The start tag is written immediately, so attributes and children written
                // afterwards belong to this element.
                _xmlWriter.WriteStartElement(elementName);
            }

            protected override void DisposeOfManagedResources()
            {
                if (_xmlWriter != null)
                {
                    // Ends whichever element is open at that moment, so nested containers must be
                    // disposed innermost first.
                    _xmlWriter.WriteEndElement();
                }
            }
        }

        // This is an internal class to hold a field override.
        internal class FieldOverride
        {
            /// <summary>
            /// One override as stored in the configuration; an empty data set name makes it apply
            /// to every data set.
            /// </summary>
            private string _name;
            private string _value;
            private string _dataSetName;

            internal FieldOverride(string name, string value, string dataSetName)
            {
                _name = name;
                _value = value;
                _dataSetName = dataSetName;
            }

            internal string Name { get { return _name; } } 
            internal string Value { get { return _value; } }
            internal string DataSetName { get { return _dataSetName; } }

            /// <summary>
            /// Recomputed from the name and data set on every read; this is the dictionary key used
            /// both when storing and when looking up.
            /// </summary>
            public string Key { get { return MakeKey(_name, _dataSetName); } }

            internal static string MakeKey(string fieldName, string dataSetName)
            {
                // Without a data set the key is just the field name: "Total". With data set
                // "Orders" it is "Orders~Total".
                if (string.IsNullOrEmpty(dataSetName))
                    return fieldName;

                return (dataSetName + "~" + fieldName);
            }
        }

        /// <summary>
        /// Holds the contents from the Command/Parameter element.
        /// </summary>
        public class CommandParameter
        {
            /// <summary>
            /// Name and value exactly as read from the Parameter element or the descriptor; the
            /// value may be an empty string.
            /// </summary>
            private string _name;
            private string _value;

            internal CommandParameter(string name, string value)
            {
                _name = name;
                _value = value;
            }

            public string Name { get { return _name; } }
            public string Value { get { return _value; } }
        }
        #endregion class members
    }
}
