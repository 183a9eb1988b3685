/*
 * Base class for a conversion data control. Each Initialise overload reads configuration, from a
 * library location or from an XDocument, builds the display name from assembly attributes, and
 * sets the data and log paths. It then loads the conversion profiles through the derived
 * ReadXmlData. Derived classes supply reading, writing, format lists, profile checks and output
 * creation, and this class connects them into load, save and profile lookup. Errors collect in
 * LastErrorMessageList and LastExceptionMessage.
 */
using LormeNix.ProductionShared.Driver.Convert.ConversionData;
using LormeNix.ProductionShared.Driver.FileControlInterface;
using LormeNix.ProductionShared.Driver.Utilities.GeneralUtilities;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.PluginCommon;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Xml.Linq;

namespace LormeNix.Production.Output.d2mBTL.ConvertS4
{

    public abstract class ConversionDataControl : IConversionDataControl
    {
        /// <summary>
        /// Created in each Initialise call and handed to the resource lookup by GetString, so
        /// Initialise must run before any GetString call.
        /// </summary>
        private ResourceManager _resourceManager;

        #region Properties

        public MajorFileRequired MajorFile { get; set; }

        public MinorFileRequired MinorFile { get; set; }

        public MinorFileRequired AdditionalFile { get; set; }

        public string LogFileName { get; set; }

        public string Name { get; set; }

        public string ShortName { get; set; }

        /// <summary>
        /// Recomputed on every read by calling the derived GetAvailableFormats.
        /// </summary>
        public IEnumerable<string> AvailableFormats
        {
            get { return GetAvailableFormats(); }
        }

        public string LastExceptionMessage { get; set; }

        /// <summary>
        /// Starts as an empty list, so Initialise and SaveAllData can clear it straight away.
        /// </summary>
        public List<string> LastErrorMessageList { get; set; } = new List<string>();

        public bool LogReportDataToLogfile { get; set; }

        public string DataFilePath { get; set; }

        /// <summary>
        /// Initialise reads null here as "nothing loaded yet". AvailableConversions and
        /// FindConversionProfile enumerate it directly.
        /// </summary>
        public List<ConversionBaseData> ConversionDataList { get; set; }

        #endregion Properties

        #region Public Methods

        public abstract ConvertResult CreateOutput(object conversionData, string inputFileName, string outputFileName, string outputPath, string logPath);
        protected abstract IEnumerable<string> GetAvailableFormats();

        public virtual bool Initialise(string dataControlLibraryLocation, bool reloadData, bool logInternalData)
        {
            // The resource base name is fixed and looked up in the assembly that contains this
            // class.
            _resourceManager = new ResourceManager("LormeNix.Production.Output.HundeggerBVX.Properties.Resources", Assembly.GetExecutingAssembly());

            // Joins the title, file version and description with single spaces. A missing
            // attribute gives an empty part, but its spaces remain.
            Name = ProgramTitle() + " " + ProgramFileVersion() + " " + ProgramDescription();

            // Messages from an earlier call are cleared, so the list reflects only this
            // initialisation.
            LastErrorMessageList.Clear();
            LastExceptionMessage = string.Empty;
            LogReportDataToLogfile = logInternalData;

            //default log filename
            LogFileName = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + "\\" + GetString("LogFileName");

            // If DataFileControl reads the configuration, it supplies the data path and a log
            // folder that replace the default log location under common documents.
            var dataFileControl = new DataFileControl();

            if (dataFileControl.ReadConfigurationData(dataControlLibraryLocation))
            {
                // no error at all
                DataFilePath = dataFileControl.DataFilePath ?? "";
                // After the paths are set, data is loaded when reloadData is true or nothing has
                // been loaded yet. Otherwise the existing list is kept and true is returned.
                LogFileName = Path.Combine(dataFileControl.LogFilePath, GetString("LogFileName"));

                // only load conversions if necessary
                return (reloadData || (!reloadData && ConversionDataList == null)) ? LoadAllData() : true;
            }

            // A reported configuration error is written to the log, together with earlier
            // messages, only when logging is on. The method returns false on every failure path.
            if (dataFileControl.ErrorStringValid)
            {
                if (LogReportDataToLogfile)
                {
                    LormeNixUtilities.WriteLogText(LogFileName, dataFileControl.LastError, true);
                    //error in config data, use default log filename
                    foreach (var line in LastErrorMessageList)
                    {
                        LormeNixUtilities.WriteLogText(LogFileName, line, true);
                    }
                    LormeNixUtilities.WriteLogText(LogFileName, LastExceptionMessage, true);
                }

                return false; // Short name invalid or error with configuration xml
            }

            return false; // an error has already been throw from ReadData
        }

        /// <summary>
        /// Follows the same flow as the path overload, with two differences. It does not clear
        /// earlier messages. On a configuration error it adds messages to the list and writes the
        /// error to the log whether or not logging is on.
        /// </summary>
        public virtual bool Initialise(XDocument dataControlConfiguration, bool reloadData, bool logInternalData)
        {
            _resourceManager = new ResourceManager("LormeNix.Production.Output.HundeggerBVX.Properties.Resources", Assembly.GetExecutingAssembly());

            Name = ProgramTitle() + " " + ProgramFileVersion() + " " + ProgramDescription();

            //default log filename
            LogFileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), GetString("LogFileName"));

            LogReportDataToLogfile = logInternalData;

            var dataFileControl = new DataFileControl();

            if (dataFileControl.ReadConfigurationData(dataControlConfiguration))
            {
                // no error at all
                DataFilePath = dataFileControl.DataFilePath ?? "";
                LogFileName = Path.Combine(dataFileControl.LogFilePath, GetString("LogFileName"));

                // only load conversions if necessary
                return (reloadData || (!reloadData && ConversionDataList == null)) ? LoadAllData() : true;
            }

            if (dataFileControl.ErrorStringValid)
            {
                // read config data error
                var errorMessage = new StringBuilder();
                errorMessage.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "{0}", dataFileControl.LastError);
                var dataConfigErrMsg = new StringBuilder();
                // This appends the literal key text itself; it is not passed through GetString.
                dataConfigErrMsg.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "{0}", "DataConfigurationLocationError");

                LastErrorMessageList.Add(errorMessage.ToString());
                LastErrorMessageList.Add(dataConfigErrMsg.ToString());

                LormeNixUtilities.WriteLogText(LogFileName, errorMessage.ToString(), true);

                return false; // Short name invalid or error with configuration xml
            }

            return false; // an error has already been throw from ReadData
        }

        public abstract bool CheckProfiles(string profileName);

        public abstract bool EditProfile();

        /// <summary>
        /// Writes through the derived WriteXmlData into the data file under DataFilePath. If that
        /// fails, the collected messages are logged only when logging is on, and false is returned.
        /// </summary>
        public virtual bool SaveAllData(bool saveSchemaXml)
        {
            LastErrorMessageList.Clear();
            LastExceptionMessage = string.Empty;

            // The file name is appended to DataFilePath after a backslash, the same way
            // LoadAllData builds its paths.
            string sPath = DataFilePath + "\\" + DataFilename;

            if (WriteXmlData(sPath))
            {
                return true;
            }

            // error has already been throw from WriteData
            if (LogReportDataToLogfile)
            {
                foreach (var line in LastErrorMessageList)
                {
                    LormeNixUtilities.WriteLogText(LogFileName, line, true);
                }
                LormeNixUtilities.WriteLogText(LogFileName, LastExceptionMessage, true);
            }

            return false;
        }

        /// <summary>
        /// Throws if ConversionDataList is null.
        /// </summary>
        public IEnumerable<string> AvailableConversions()
        {
            // Names come back in list order, and repeated names are kept.
            var conversion = new Collection<string>();

            foreach (var conv in ConversionDataList)
            {
                conversion.Add(conv.Name);
            }

            return conversion;
        }

        public object FindConversionProfile(string profileName)
        {
            // Matching is ordinal and ignores case. When names repeat the first match wins, and
            // null is returned when nothing matches.
            var profile = ConversionDataList.FirstOrDefault(c => string.Compare(profileName, c.Name, StringComparison.OrdinalIgnoreCase) == 0);
            return profile;
        }

        #endregion // Public Methods

        #region Protected Methods

        protected abstract bool ReadXmlData(string dataFileFullPath, string dataFileSchemaFullPath);

        protected abstract bool WriteXmlData(string fileConfigurationFullName);

        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// The data file name is used by both load and save; the schema name is used only by load.
        /// </summary>
        private string DataFilename = "BTLData.xml";

        private string SchemaName = "BTL.xsd";

        /// <summary>
        /// Returns false when reading fails, so Initialise reports failure; failures also
        /// reach the log and error list.
        /// </summary>
        private bool LoadAllData()
        {
            // Both the data file and its schema are expected in the same folder, DataFilePath.
            string sPath = DataFilePath + "\\" + DataFilename;
            string sSchemaPath = DataFilePath + "\\" + SchemaName;

            // has data been read success fully
            bool loaded = SetDetailsAndDataStructure(sPath, sSchemaPath);
            if (!loaded && LogReportDataToLogfile)
            {
                foreach (var line in LastErrorMessageList)
                {
                    LormeNixUtilities.WriteLogText(LogFileName, line, true);
                }

                LormeNixUtilities.WriteLogText(LogFileName, LastExceptionMessage, true);
            }

            return loaded;
        }

        /// <summary>
        /// Passes straight through to the derived ReadXmlData and returns its result.
        /// </summary>
        private bool SetDetailsAndDataStructure(string dataFileFullPath, string dataFileSchemaFullPath)
        {
            if (ReadXmlData(dataFileFullPath, dataFileSchemaFullPath))
            {
                return true;
            }

            // error has already been throw from ReadData
            return false;
        }

        /// <summary>
        /// Looks up a resource string through the manager created in Initialise.
        /// </summary>
        protected string GetString(string key)
        {
            return LormeNixUtilities.GetResourceString(_resourceManager, key);
        }

        private string ProgramTitle()
        {
            // Reads the attribute from the assembly that contains this class, even when a derived
            // class lives elsewhere. An empty string is returned when the attribute is absent, and
            // the same holds for the description and file version below.
            var attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);

            if (attributes.Length == 0)
            {
                return "";
            }

            return ((AssemblyTitleAttribute)attributes[0]).Title;
        }

        private static string ProgramDescription()
        {
            var attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);

            if (attributes.Length == 0)
            {
                return "";
            }

            return ((AssemblyDescriptionAttribute)attributes[0]).Description;
        }

        private static string ProgramFileVersion()
        {
            var attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false);

            if (attributes.Length == 0)
            {
                return "";
            }

            return ((AssemblyFileVersionAttribute)attributes[0]).Version;
        }

        #endregion Private Methods
    }
}
