/*
 * Holds the settings for one test run of report output, built up either property by property or
 * through the Add methods. It covers the output path and header settings, a single command with
 * its context and named parameters, optional time and seat overrides, field overrides, and three
 * summaries that are each switched on separately. Both constructors apply the same output-summary
 * defaults, so five output-summary flags start true even though the output summary itself stays
 * disabled. The two collections are created only by their Add methods, so their properties return
 * null until the first item is added.
 */
using System.Collections.Generic;
using System;

namespace LormeNix.Reporting.BusinessEntities.Output
{
    public class TestConfigurationDescriptor
    {
        private string _name;
        private string _comment;
        private string _outputPath;
        private bool _purgeOutput;
        private bool _includeHeader;
        /// <summary>
        /// Nullable, and no code here assigns it, so it stays null unless a caller sets it.
        /// </summary>
        private DateTime? _executionTime;
        /// <summary>
        /// Null means no override has been given; nothing in this class fills it in.
        /// </summary>
        private DateTime? _nowOverride;
        private string _seatIdOverride;
        /// <summary>
        /// Each tuple holds the field name, the value and a data-set name, in that order; the third
        /// item is null when the entry came from the two-argument AddFieldOverride.
        /// </summary>
        private List<Tuple<string, string, string>> _fieldOverrides;
        private bool _instructionSummaryEnabled;
        private string _instructionSummaryFileName;
        private bool _instructionSummaryPurgeOutput;
        private bool _instrumentationSummaryEnabled;
        private string _instrumentationSummaryFileName;
        private bool _instrumentationSummaryPurgeOutput;
        private bool _instrumentationSummaryIncludeElapsed;
        private bool _instrumentationSummaryIncludeTimeStamp;
        private bool _instrumentationSummaryIncludeLowLevel;
        private bool _instrumentationSummaryIncludeReportEngineErrors;
        private bool _outputSummaryEnabled;
        private string _outputSummaryFileName;
        private bool _outputSummaryPurgeOutput;
        private bool _outputSummaryIncludeSource;
        private bool _outputSummaryIncludeImageBytes;
        private bool _outputSummaryWritePageImages;
        private bool _outputSummaryWriteCriImages;
        private bool _outputSummaryWriteRichTextImages;
        private bool _outputSummaryHiResPageImages;
        private bool _outputSummaryIncludeDateInImageFileNames;
        private bool _outputSummaryUseElementMode;
        private bool _outputSummaryWriteXmlResults;
        /// <summary>
        /// Kept alongside _outputSummaryWriteXmlResults, which AddOutputSummaryOperation derives
        /// from this name rather than taking as an argument.
        /// </summary>
        private string _outputSummaryXmlResultsFileName;
        private string _commandString;
        private bool _commandIsScheme;
        private string _contextString;
        private bool _exitAfterCommand;
        /// <summary>
        /// Maps parameter name to value; stays null until AddCommandParameter first runs.
        /// </summary>
        private Dictionary<string, string> _commandParameters;
        /// <summary>
        /// Name, comment, output path and every flag outside the five output-summary defaults keep
        /// their type defaults (null or false).
        /// </summary>
        public TestConfigurationDescriptor()
        {
            InitialiseOutputSummaryDefaults();
        }
        /// <summary>
        /// The basic settings and the output-summary defaults touch separate properties, so running
        /// InitialiseOutputSummaryDefaults last does not overwrite any argument.
        /// </summary>
        public TestConfigurationDescriptor(string name, string comment, string outputPath, bool purgeOutput, bool includeHeader)
        {
            Name = name;
            Comment = comment;
            OutputPath = outputPath;
            PurgeOutput = purgeOutput;
            IncludeHeader = includeHeader;
            InitialiseOutputSummaryDefaults();
        }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public string Comment
        {
            get { return _comment; }
            set { _comment = value; }
        }
        public string OutputPath
        {
            get { return _outputPath; }
            set { _outputPath = value; }
        }
        public bool PurgeOutput
        {
            get { return _purgeOutput; }
            set { _purgeOutput = value; }
        }
        public bool IncludeHeader
        {
            get { return _includeHeader; }
            set { _includeHeader = value; }
        }
        public DateTime? ExecutionTime
        {
            get { return _executionTime; }
            set { _executionTime = value; }
        }
        public DateTime? NowOverride
        {
            get { return _nowOverride; }
            set { _nowOverride = value; }
        }
        public string SeatIdOverride
        {
            get { return _seatIdOverride; }
            set { _seatIdOverride = value; }
        }
        /// <summary>
        /// No setter: entries are only added through AddFieldOverride, and callers must allow for
        /// null when no override was ever added.
        /// </summary>
        public List<Tuple<string, string, string>> FieldOverrides
        {
            get { return _fieldOverrides; }
        }
        public string CommandString
        {
            get { return _commandString; }
            set { _commandString = value; }
        }
        public bool CommandIsScheme
        {
            get { return _commandIsScheme; }
            set { _commandIsScheme = value; }
        }
        public string ContextString
        {
            get { return _contextString; }
            set { _contextString = value; }
        }
        public bool ExitAfterCommand
        {
            get { return _exitAfterCommand; }
            set { _exitAfterCommand = value; }
        }
        /// <summary>
        /// No setter: entries come only from AddCommandParameter, and the property is null until
        /// the first parameter is added.
        /// </summary>
        public Dictionary<string, string> CommandParameters
        {
            get { return _commandParameters; }
        }
        public bool InstructionSummaryEnabled
        {
            get { return _instructionSummaryEnabled; }
            set { _instructionSummaryEnabled = value; }
        }
        public string InstructionSummaryFileName
        {
            get { return _instructionSummaryFileName; }
            set { _instructionSummaryFileName = value; }
        }
        public bool InstructionSummaryPurgeOutput
        {
            get { return _instructionSummaryPurgeOutput; }
            set { _instructionSummaryPurgeOutput = value; }
        }
        public bool InstrumentationSummaryEnabled
        {
            get { return _instrumentationSummaryEnabled; }
            set { _instrumentationSummaryEnabled = value; }
        }
        public string InstrumentationSummaryFileName
        {
            get { return _instrumentationSummaryFileName; }
            set { _instrumentationSummaryFileName = value; }
        }
        public bool InstrumentationSummaryPurgeOutput
        {
            get { return _instrumentationSummaryPurgeOutput; }
            set { _instrumentationSummaryPurgeOutput = value; }
        }
        public bool InstrumentationSummaryIncludeElapsed
        {
            get { return _instrumentationSummaryIncludeElapsed; }
            set { _instrumentationSummaryIncludeElapsed = value; }
        }
        public bool InstrumentationSummaryIncludeTimeStamp
        {
            get { return _instrumentationSummaryIncludeTimeStamp; }
            set { _instrumentationSummaryIncludeTimeStamp = value; }
        }
        public bool InstrumentationSummaryIncludeLowLevel
        {
            get { return _instrumentationSummaryIncludeLowLevel; }
            set { _instrumentationSummaryIncludeLowLevel = value; }
        }
        public bool InstrumentationSummaryIncludeReportEngineErrors
        {
            get { return _instrumentationSummaryIncludeReportEngineErrors; }
            set { _instrumentationSummaryIncludeReportEngineErrors = value; }
        }
        public bool OutputSummaryEnabled
        {
            get { return _outputSummaryEnabled; }
            set { _outputSummaryEnabled = value; }
        }
        public string OutputSummaryFileName
        {
            get { return _outputSummaryFileName; }
            set { _outputSummaryFileName = value; }
        }
        public bool OutputSummaryPurgeOutput
        {
            get { return _outputSummaryPurgeOutput; }
            set { _outputSummaryPurgeOutput = value; }
        }

        public bool OutputSummaryIncludeSource
        {
            get { return _outputSummaryIncludeSource; }
            set { _outputSummaryIncludeSource = value; }
        }

        public bool OutputSummaryIncludeImageBytes
        {
            get { return _outputSummaryIncludeImageBytes; }
            set { _outputSummaryIncludeImageBytes = value; }
        }

        public bool OutputSummaryWritePageImages
        {
            get { return _outputSummaryWritePageImages; }
            set { _outputSummaryWritePageImages = value; }
        }

        public bool OutputSummaryWriteCriImages
        {
            get { return _outputSummaryWriteCriImages; }
            set { _outputSummaryWriteCriImages = value; }
        }

        public bool OutputSummaryWriteRichTextImages
        {
            get { return _outputSummaryWriteRichTextImages; }
            set { _outputSummaryWriteRichTextImages = value; }
        }

        public bool OutputSummaryHiResPageImages
        {
            get { return _outputSummaryHiResPageImages; }
            set { _outputSummaryHiResPageImages = value; }
        }

        public bool OutputSummaryIncludeDateInImageFileNames
        {
            get { return _outputSummaryIncludeDateInImageFileNames; }
            set { _outputSummaryIncludeDateInImageFileNames = value; }
        }

        public bool OutputSummaryUseElementMode
        {
            get { return _outputSummaryUseElementMode; }
            set { _outputSummaryUseElementMode = value; }
        }

        public bool OutputSummaryWriteXmlResults
        {
            get { return _outputSummaryWriteXmlResults; }
            set { _outputSummaryWriteXmlResults = value; }
        }

        public string OutputSummaryXmlResultsFileName
        {
            get { return _outputSummaryXmlResultsFileName; }
            set { _outputSummaryXmlResultsFileName = value; }
        }
        /// <summary>
        /// Holds one command only, so a second call replaces all four values from the first.
        /// Parameters already added through AddCommandParameter are kept, not cleared.
        /// </summary>
        public void AddCommand(string commandText, bool isScheme, string context, bool exitAtEnd)
        {
            CommandString = commandText;
            CommandIsScheme = isScheme;
            ContextString = context;
            ExitAfterCommand = exitAtEnd;
        }
        /// <summary>
        /// Creates the dictionary on first use.
        /// </summary>
        public void AddCommandParameter(string name, string value)
        {
            if (_commandParameters == null)
                _commandParameters = new Dictionary<string, string>();
            // Dictionary.Add throws ArgumentException on a repeated name and ArgumentNullException
            // on a null name. For example, adding "region" twice fails on the second call instead
            // of replacing the first value.
            _commandParameters.Add(name, value);
        }
        /// <summary>
        /// Turns the instrumentation summary on and overwrites all five of its other settings at
        /// once. No disable counterpart exists here; turning it off means setting
        /// InstrumentationSummaryEnabled to false directly.
        /// </summary>
        public void AddInstrumentationSummaryOperation(string fileName, bool purgeOutput, bool includeElapsed,
        bool includeTimeStamp, bool includeLowLevel, bool includeReportEngineErrors)
        {
            InstrumentationSummaryEnabled = true;
            InstrumentationSummaryFileName = fileName;
            InstrumentationSummaryPurgeOutput = purgeOutput;
            InstrumentationSummaryIncludeElapsed = includeElapsed;
            InstrumentationSummaryIncludeTimeStamp = includeTimeStamp;
            InstrumentationSummaryIncludeLowLevel = includeLowLevel;
            InstrumentationSummaryIncludeReportEngineErrors = includeReportEngineErrors;
        }
        /// <summary>
        /// Turns the instruction summary on and replaces its file name and purge setting, whatever
        /// they were before.
        /// </summary>
        public void AddInstructionSummaryOperation(string fileName, bool purgeOutput)
        {
            InstructionSummaryEnabled = true;
            InstructionSummaryFileName = fileName;
            InstructionSummaryPurgeOutput = purgeOutput;
        }
        /// <summary>
        /// Every argument overwrites its property, including the five flags that the constructors
        /// default to true. Passing false here therefore clears them: for example, includeSource
        /// false leaves OutputSummaryIncludeSource false even though it started true.
        /// </summary>
        public void AddOutputSummaryOperation(string fileName, bool purgeOutput, bool includeSource, bool includeImageBytes,
            bool writePageImages, bool writeCriImages, bool writeRichTextImages, bool hiResPageImages,
            bool includeDateInImageFileNames, bool useElementMode, string xmlResultsFileName)
        {
            OutputSummaryEnabled = true;
            OutputSummaryFileName = fileName;
            OutputSummaryPurgeOutput = purgeOutput;
            OutputSummaryIncludeSource = includeSource;
            OutputSummaryIncludeImageBytes = includeImageBytes;
            OutputSummaryWritePageImages = writePageImages;
            OutputSummaryWriteCriImages = writeCriImages;
            OutputSummaryWriteRichTextImages = writeRichTextImages;
            OutputSummaryHiResPageImages = hiResPageImages;
            OutputSummaryIncludeDateInImageFileNames = includeDateInImageFileNames;
            OutputSummaryUseElementMode = useElementMode;
            // The XML flag follows from the file name alone: null or "" gives false, while a name
            // such as "results.xml" gives true.
            OutputSummaryWriteXmlResults = !string.IsNullOrEmpty(xmlResultsFileName);
            // The name is stored even when it is null or empty, so OutputSummaryXmlResultsFileName
            // and OutputSummaryWriteXmlResults always agree after this call.
            OutputSummaryXmlResultsFileName = xmlResultsFileName;
        }

        /// <summary>
        /// Stores the override with a null data-set name.
        /// </summary>
        public void AddFieldOverride(string fieldName, string value)
        {
            AddFieldOverride(fieldName, value, null);
        }

        /// <summary>
        /// Creates the list on first use. Repeats are not checked, so the same field name added
        /// twice gives two entries, in the order they were added.
        /// </summary>
        public void AddFieldOverride(string fieldName, string value, string dataSetName)
        {
            if (_fieldOverrides == null)
                _fieldOverrides = new List<Tuple<string, string, string>>();
            _fieldOverrides.Add(new Tuple<string, string, string>(fieldName, value, dataSetName));
        }

        /// <summary>
        /// Sets only five flags to true. OutputSummaryEnabled, PurgeOutput, IncludeImageBytes,
        /// HiResPageImages, IncludeDateInImageFileNames and WriteXmlResults stay false, so the
        /// output summary remains off until enabled and these flags only matter once it is.
        /// </summary>
        private void InitialiseOutputSummaryDefaults()
        {
            OutputSummaryIncludeSource = true;
            OutputSummaryWritePageImages = true;
            OutputSummaryWriteCriImages = true;
            OutputSummaryWriteRichTextImages = true;
            OutputSummaryUseElementMode = true;
        }
    }
}
