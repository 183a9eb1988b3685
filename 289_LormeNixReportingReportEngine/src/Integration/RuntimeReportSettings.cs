using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.ReportEngine.Resources;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace LormeNix.Reporting.ReportEngine.Integration
{
    /// <summary>
    ///  A serializable (to xml) object that represents a collection of name-value pairs that are configured when
    ///  a report is executed at runtime.
    /// </summary>
    [Serializable]
    public class RuntimeReportSettings
    {
        /// <summary>
        /// Name of the root element that WriteXml emits around all settings.
        /// </summary>
        public static readonly string RootEntityName = "ReportSettings";
        /// <summary>
        /// Returned when there is nothing to sort, so this one instance is shared by every caller
        /// of SortReportSettings.
        /// </summary>
        public static readonly LabelledSettingsMap<RuntimeReportSettings> EmptyReportSettings =
            new LabelledSettingsMap<RuntimeReportSettings>(null);
        /// <summary>
        /// Shared by every caller that gets an empty result; adding to it would leak entries into
        /// all later empty results.
        /// </summary>
        public static readonly IDictionary<Guid, RuntimeReportSetting> EmptySharedSettings =
            new Dictionary<Guid, RuntimeReportSetting>();

        private List<RuntimeReportSetting> _settings;

        /// <summary>
        /// A null or empty definition gives an empty collection; anything else must be XML whose
        /// root's child nodes are each one setting.
        /// </summary>
        public RuntimeReportSettings(string settingsDefinition)
        {
            _settings = new List<RuntimeReportSetting>();
            if (string.IsNullOrEmpty(settingsDefinition) == false)
            {
                Parse(settingsDefinition);
            }
        }

        public bool HasSettings { get { return _settings.Count > 0; } }

        public IEnumerable<RuntimeReportSetting> Settings { get { return _settings; } }

        /// <summary>
        /// Returns the first setting whose name matches, whatever its subreport, or null if none
        /// does.
        /// </summary>
        public RuntimeReportSetting this[string name]
        {
            get
            {
                foreach (var setting in _settings)
                {
                    if (setting.Name.Equals(name))
                    {
                        return setting;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Both name and subreport must match ordinally, so a main-report setting is found only
        /// with a null subreport name, not an empty one.
        /// </summary>
        public RuntimeReportSetting this[string name, string subreportName]
        {
            get
            {
                foreach (var setting in _settings)
                {
                    if (string.Compare(setting.Name, name, StringComparison.Ordinal) == 0 && string.Compare(setting.AssociatedSubreport, subreportName, StringComparison.Ordinal) == 0)
                    {
                        return setting;
                    }
                }
                return null;
            }
        }

        public void Add(RuntimeReportSetting reportSetting)
        {
            _settings.Add(reportSetting);
        }

        public void Clear()
        {
            _settings.Clear();
        }

        /// <summary>
        /// Sorts report settings so that they are grouped for or linked to the appropriate 
        /// subreport (if required). Settings linked to the Report itself will not have any subreport association.
        /// Subreport settings are grouped under a key - the name of the subreport.
        /// </summary>
        /// <param name="settings">The report settings to sort.</param>
        /// <returns>A new LabelledSettingsMap with the grouped settings.</returns>
        public static LabelledSettingsMap<RuntimeReportSettings> SortReportSettings(RuntimeReportSettings settings, out IDictionary<Guid, RuntimeReportSetting> sharedSettings)
        {
            // Null or empty input returns the shared static empty instances rather than new ones.
            if (settings == null || settings.Settings.Any() == false)
            {
                sharedSettings = RuntimeReportSettings.EmptySharedSettings;
                return RuntimeReportSettings.EmptyReportSettings;
            }

            // Create a dictionary to hold the settings, grouped by the report to which they belong:
            SortedDictionary<string, RuntimeReportSettings> settingsByReport = new SortedDictionary<string, RuntimeReportSettings>();
            // A later shared setting with the same id replaces an earlier one.
            Dictionary<Guid, RuntimeReportSetting> groupedShared = new Dictionary<Guid, RuntimeReportSetting>();
            sharedSettings = groupedShared;
            foreach (var reportSetting in settings.Settings)
            {
                // If no association has been made then we will place the setting into an empty string group for the main report:
                string reportOwner = string.IsNullOrEmpty(reportSetting.AssociatedSubreport) ? string.Empty : reportSetting.AssociatedSubreport;

                // If the setting is a "shared" setting, then it does not need assigning to a report, instead we map it 
                // by its id for later retrieval.
                if (reportSetting.IsShared)
                {
                    // Shared settings are assumed to carry an id; a null SharedSettingId throws
                    // here.
                    groupedShared[reportSetting.SharedSettingId.Value] = reportSetting;
                }
                else
                {
                    RuntimeReportSettings reportingSettings;
                    if (!settingsByReport.TryGetValue(reportOwner, out reportingSettings))
                    {
                        // A null definition skips parsing, giving an empty group to fill.
                        reportingSettings = new RuntimeReportSettings(null);
                        settingsByReport.Add(reportOwner, reportingSettings);
                    }

                    // Cheeky look into the private field.
                    reportingSettings._settings.Add(reportSetting);
                }
            }

            // Keys are sorted ordinally by default, so the main report's empty-string key comes
            // first, then subreports by name.
            return new LabelledSettingsMap<RuntimeReportSettings>(settingsByReport);
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(RootEntityName);
            foreach (RuntimeReportSetting reportSetting in _settings)
            {
                reportSetting.WriteXml(writer);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Returns a summarized string representation of this instance.
        /// </summary>
        /// <returns>We just get the number of settings found.</returns>
        public override string ToString()
        {
            // Guards against a null list even though the constructors always create one.
            int settings = _settings?.Count ?? 0;
            string message = string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("ReportSettings_ToString_Format"), settings);
            return message;
        }

        private void Parse(string settingsDefinition)
        {
            XmlDocument doc = new XmlDocument();
            // No resolver, so external entities and DTDs in the settings text are not fetched.
            doc.XmlResolver = null;
            doc.LoadXml(settingsDefinition);
            // Every child node becomes a setting, including comments or whitespace nodes if the
            // document has them.
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                _settings.Add(new RuntimeReportSetting(node));
            }
        }
    }
}
