/*
 * Keeps an installation's diagnostics settings, an identifying GUID and an NLog configuration, in
 * "configuration.xml" under a "Management.Diagnostics" subfolder of a data directory. LoadSettings
 * must run first: it fixes the path, then reads the file, or rewrites it when the file is missing
 * or lacks either setting. ConvertToXMLString writes one XML shape and
 * DeserializeSettingsFromXMLFile parses it: a "diagnostics" root holding "uuid" and "nlog". Most
 * failures are gathered as text in Errors rather than thrown.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using LormeNixLicensing;
using LormeNix.Foundation.Core;

namespace LormeNix.Management.Diagnostics
{
    class Configuration
    {
        #region Strings and constants

        /// <summary>
        /// Both names are spliced into the default configuration, where loggers whose names start
        /// with "log" send Debug and above to the file target and Info and above to Application
        /// Insights. The file target archives above 200,000,000 bytes and keeps two archives.
        /// </summary>
        public const string DiagnosticsTargetName = "asyncFile01";
        public const string TelemetryTargetName = "appInsightsTarget";

        /// <summary>
        /// Production is used only for non-LormeNix users whose licence holder name does not
        /// contain "lormenix"; every other case gets the QA key.
        /// </summary>
        private const string ProductionInstrumentationKey = "<production-instrumentation-key>";
        private const string QAInstrumentationKey = "<qa-instrumentation-key>";
        private const string LormenixNameLowered = @"lormenix";
        #endregion

        #region Instance variables and constructors

        // Default setting
        public readonly string NlogConfigurationDefault =
 @"<nlog throwConfigExceptions=""true"" parseMessageTemplates=""true"">
  <extensions>
    <add assembly=""Microsoft.ApplicationInsights.NLogTarget""/>
  </extensions>
  <time type=""AccurateLocal""/>
  <targets>
    <default-wrapper type=""AsyncWrapper"" overflowAction=""Discard""/>
    <target name=""" + Configuration.DiagnosticsTargetName + @"""
            type=""File""
            maxArchiveFiles=""2""
            archiveAboveSize=""200000000""
            keepFileOpen=""false""
            encoding=""UTF8""
            fileName=""${gdc:DiagnosticsDirectory:whenEmpty=${basedir}}/${processname}_log_${cached:${date:format=yyyy-MM}}.txt""
            header=""&#xD;&#xA;DateTime|Level|Thread|ClassName.MethodName|Description|Data""
            layout=""${longdate}|${level:uppercase=true:padding=-5}|${threadid:padCharacter=0:padding=4}|${message}""/>
    <target name=""" + Configuration.TelemetryTargetName + @"""
            type=""ApplicationInsightsTarget"">
      <instrumentationKey>" + System.Security.SecurityElement.Escape(GetInstrumentationKey()) + @"</instrumentationKey>
      <contextproperty name=""application"" layout=""${processname}"" />
      <contextproperty name=""fullVersion"" layout=""${gdc:CurrentProcessVersion}"" />
      <contextproperty name=""customerNumber"" layout=""${gdc:CustomerNumber}"" />
      <contextproperty name=""customerName"" layout=""${gdc:CustomerName}"" />
      <contextproperty name=""threadId"" layout=""${threadid}"" />
      <contextproperty name=""uuid"" layout=""${gdc:Uuid}"" />
    </target>
  </targets>
  <rules>
    <logger name=""log*"" minLevel=""Debug"" writeTo=""" + Configuration.DiagnosticsTargetName + @""" />
    <logger name=""log*"" minLevel=""Info"" writeTo=""" + Configuration.TelemetryTargetName + @""" />
  </rules>
</nlog>";

        /// <summary>
        /// Cleared only at the start of a LoadSettings call that got an existing directory, then
        /// appended to by reads and writes.
        /// </summary>
        private readonly StringBuilder _errors = new StringBuilder();
        private string _configurationFilePath = string.Empty;
        private string _diagnosticsDirectory = string.Empty;
        private string _loggerConfig = string.Empty;
        /// <summary>
        /// Guid.Empty means not yet assigned; the first save replaces it with a new GUID.
        /// </summary>
        private Guid _uuid = Guid.Empty;

        #endregion

        public Guid Uuid => _uuid;

        public string LoggerConfig => _loggerConfig;

        public string DiagnosticsDirectory => _diagnosticsDirectory;

        public string Errors => _errors.ToString();

        /// <summary>
        /// Returns false without touching Errors when the directory is missing or empty. It still
        /// returns true after writing, even when the write failed; that failure shows only in
        /// Errors.
        /// </summary>
        public bool LoadSettings(string dataDirectory)
        {
            if (string.IsNullOrEmpty(dataDirectory) || !Directory.Exists(dataDirectory))
            {
                return false;
            }

            _errors.Clear();
            // Runs outside the try, so a failure creating the folder reaches the caller.
            SetDiagnosticPaths(dataDirectory);

            try
            {
                if (!File.Exists(_configurationFilePath))
                {
                    SerializeSettingsToXMLFile();
                    return true;
                }

                if (DeserializeSettingsFromXMLFile())
                {
                    return true;
                }

                // Example: a file with a valid uuid but no nlog element keeps that uuid, and the
                // default NLog configuration (if none was loaded before) is written back with it.
                SerializeSettingsToXMLFile();
                return true;
            }
            catch (Exception ex) 
            {
                _errors.AppendLine("An unexpected error occured while loading diagnostic configuration settings.");
                _errors.AppendLine(@"Error message: " + ex.Message); 
            }
            
            return false;
        }

        /// <summary>
        /// Keeps the current uuid and overwrites the file at once.
        /// </summary>
        public void RevertLoggerConfigToDefault()
        {
            _loggerConfig = NlogConfigurationDefault;
            SerializeSettingsToXMLFile();
        }

        /// <summary>
        /// Returns an empty string when building the XML throws, for instance when LoggerConfig is
        /// not well-formed.
        /// </summary>
        public string ConvertToLinearXMLString()
        {
            string value = string.Empty;
            try
            {
                // A linear XML document in a single quoted string so it can be passed to the logger config when it is built.
                // Well-formed in XxE, ie <>, attr="", tag/, etc.
                var settings = new XmlWriterSettings { Indent = false, Encoding = new UTF8Encoding(false), NewLineOnAttributes = false, NewLineHandling = NewLineHandling.None, OmitXmlDeclaration = true };
                // The settings omit the declaration and indentation; the replacements then remove
                // any carriage returns or line feeds still in the output so it fits on one line.
                value = ConvertToXMLString(settings).Replace("\r", "").Replace("\n", "");  
            }
            catch { }

            return value;
        }

        public override string ToString()
        {
            StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(string.Format("Id={0},", _uuid));
            sb.Append("File=" + _configurationFilePath + ",");
            sb.Append("XML=" + ConvertToLinearXMLString());

            return sb.ToString();
        }

        #region Internal methods

        private void SetDiagnosticPaths(string directory)
        {
            _diagnosticsDirectory = Path.Combine(directory, "Management.Diagnostics");
            _configurationFilePath = Path.Combine(_diagnosticsDirectory, "configuration.xml");
            Directory.CreateDirectory(_diagnosticsDirectory);
        }

        private void SerializeSettingsToXMLFile()
        {
            // Guarantees that every saved file holds a GUID and an NLog configuration, even on the
            // first save.
            if (_uuid.Equals(Guid.Empty))
            {
                _uuid = Guid.NewGuid();
            }

            if (string.IsNullOrEmpty(_loggerConfig))
            {
                _loggerConfig = NlogConfigurationDefault;
            }

            try
            {
                // Produces the readable file form: indented, each attribute on its own line, CRLF
                // line ends, and UTF-8 without a byte order mark.
                var settings = new XmlWriterSettings { Indent = true, IndentChars = @"  ", Encoding = new UTF8Encoding(false), NewLineOnAttributes = true, NewLineChars = "\r\n", NewLineHandling = NewLineHandling.Replace };
                string xml = ConvertToXMLString(settings);
                File.WriteAllText(_configurationFilePath, xml);
            }
            catch (Exception ex) { _errors.AppendLine("An error occured writing diagnostic configuration settings. - Error: [" + ex.Message + "]"); }
        }

        private bool DeserializeSettingsFromXMLFile()
        {
            if (!File.Exists(_configurationFilePath))
            {
                return false;
            }

            bool uuidFound = false;
            bool nlogFound = false;

            try
            {
                string xml = File.ReadAllText(_configurationFilePath);
                var doc = new XmlDocument();
                // With no resolver, external resources the document refers to are not fetched
                // during loading.
                doc.XmlResolver = null;

                doc.LoadXml(xml);
                // Element lookups are case-sensitive, matching the lowercase names that
                // ConvertToXMLString writes.
                if (doc["diagnostics"] != null)
                {
                    if (doc["diagnostics"]["uuid"] != null)
                    {
                        if (Guid.TryParse(doc["diagnostics"]["uuid"].InnerText, out var guid))
                        {
                            _uuid = guid;
                            uuidFound = true;
                        }
                    }

                    if (doc["diagnostics"]["nlog"] != null)
                    {
                        // The whole nlog element, attributes included, replaces the in-memory
                        // configuration as text.
                        _loggerConfig = doc["diagnostics"]["nlog"].OuterXml;
                        nlogFound = true;
                    }
                }
            }
            catch (Exception ex) { _errors.AppendLine("An error occured reading diagnostic configuration settings. - Error: [" + ex.Message + "]"); }

            // Both settings are needed; after a parse error the flags stay as already set and the
            // message goes to Errors.
            return (uuidFound && nlogFound);
        }

        // Returns a string with a fully well-formed XML document that looks like:
        //<?xml version="1.0" encoding="utf-8"?>
        //<diagnostics>
        //  <uuid>93cf6fe8-9257-4566-af82-0f0e60bd3b1e</uuid>
        //  <nlog throwConfigExceptions="true" parseMessageTemplates="true">
        //    <targets>
        //      <target type="File" fileName="${basedir}/logfiles/LormeNixManagement_Log_${cached:${date:format=yyyy-MM}}.txt"/>
        //    </targets>
        //    <rules>
        //      <logger name="*" minlevel="Trace" writeTo="" />
        //    </rules>
        //  </nlog>
        //</diagnostics>

        public string ConvertToXMLString(XmlWriterSettings settings)
        {
            // LoadXml further down throws if LoggerConfig is empty or not well-formed, and this
            // method does not catch it.
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<diagnostics></diagnostics>");
            var root = doc.DocumentElement;
            var uuid = doc.CreateNode("element", @"Uuid".ToLower(), string.Empty);
            uuid.InnerText = this.Uuid.ToString();
            root.AppendChild(uuid);

            var loggerDoc = new XmlDocument();
            loggerDoc.LoadXml(this.LoggerConfig);
            // A deep ImportNode is required because a node owned by another XmlDocument cannot be
            // appended directly.
            root.AppendChild(doc.ImportNode(loggerDoc.DocumentElement, true));

            string xmlString = string.Empty;
            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(stream, settings))
                {
                    // The writer is disposed before the stream is read, so all of its buffered
                    // output is flushed.
                    doc.Save(writer);
                }
                xmlString = Encoding.UTF8.GetString(stream.ToArray());
            }

            return xmlString;
        }

        private static string GetInstrumentationKey()
        {
            // Runs each time a Configuration is built, because the default configuration embeds
            // the key. If no licence is found, a user who is not a LormeNix user gets the
            // production key.
            string key = Configuration.QAInstrumentationKey;

            // LormeNix users always get the QA key without a licence lookup.
            if (!RuntimeEnvironment.Instance.IsLormeNixUser)
            {
                var license = AlmedexLicensing.GetLicenseInfo();

                if ((license != null) && license.CustomerName.ToLower().Contains(Configuration.LormenixNameLowered))
                {
                    return QAInstrumentationKey;
                }

                key = Configuration.ProductionInstrumentationKey;
            }

            return key;
        }

        #endregion
    }
}
